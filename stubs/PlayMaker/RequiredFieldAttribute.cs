// Stand-in for PlayMaker's RequiredFieldAttribute: the editor's mark on a field that must be filled in.
using System;

namespace HutongGames.PlayMaker
{
	public class RequiredFieldAttribute : Attribute
	{
	}
}

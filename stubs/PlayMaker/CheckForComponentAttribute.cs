// Stand-in for PlayMaker's CheckForComponentAttribute: the editor's check that a target has a component of a type.
using System;

namespace HutongGames.PlayMaker
{
	public class CheckForComponentAttribute : Attribute
	{
		public CheckForComponentAttribute(Type type)
		{
		}
	}
}

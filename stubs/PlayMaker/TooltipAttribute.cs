// Stand-in for PlayMaker's TooltipAttribute: the editor's help text on an action or a field.
using System;

namespace HutongGames.PlayMaker
{
	public class TooltipAttribute : Attribute
	{
		/// <summary>
		/// Dropped here; PlayMaker keeps the text.
		/// </summary>
		public TooltipAttribute(string text)
		{
		}
	}
}

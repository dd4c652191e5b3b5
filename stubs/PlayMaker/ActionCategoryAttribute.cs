// Stand-in for PlayMaker's ActionCategoryAttribute: an action's group in the editor, by ActionCategory or by name.
using System;

namespace HutongGames.PlayMaker
{
	public class ActionCategoryAttribute : Attribute
	{
		/// <summary>
		/// Dropped here; PlayMaker keeps the category.
		/// </summary>
		public ActionCategoryAttribute(ActionCategory category)
		{
		}

		public ActionCategoryAttribute(string category)
		{
		}
	}
}

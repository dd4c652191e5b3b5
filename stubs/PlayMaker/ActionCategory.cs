// Stand-in for PlayMaker's ActionCategory: the editor's groups of actions.
namespace HutongGames.PlayMaker
{
	public enum ActionCategory
	{
		/// <summary>
		/// PlayMaker defines many more categories.
		/// </summary>
		StateMachine,
		Character,
		AI,
		Animation
	}
}

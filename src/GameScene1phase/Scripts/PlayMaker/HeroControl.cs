using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	public class HeroControl : FsmStateAction
	{
		public Character.Direction HeroMoveDirection { get; set; }

		public void Move()
		{
			throw new System.NotImplementedException();
		}
	}
}

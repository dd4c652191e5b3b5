/*
 * Lets arrow buttons steer the summoned hero: OnEnter finds the owner's UnitManager and registers
 * itself with each button, then Move applies HeroMoveDirection to the hero directly, or, on a PVP
 * client, sends it to the host.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Game Logic - Main Game")]
	[Tooltip("Move the hero from the arrow buttons")]
	public class HeroControl : FsmStateAction
	{
		[Tooltip("Find Unit Manager to move its hero")]
		public FsmOwnerDefault UnitManagerObject;

		public HeroControlButton[] controlButtons;

		private UnitManager unitManager;

		public Character.Direction HeroMoveDirection { get; set; }

		// From now on the arrow buttons move the hero.
		public override void OnEnter()
		{
			unitManager = Fsm.GetOwnerDefaultTarget(UnitManagerObject).GetComponent<UnitManager>();
			foreach (HeroControlButton button in controlButtons)
			{
				button.HeroController = this;
			}
		}

		// A PVP client asks the host.
		public void Move()
		{
			// The client's hero doesn't turn here; it turns when the host's answer reaches
			// Hero.HandleResponse.
			if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVP && !Manager.PhotonNetworkManager.IsHost())
			{
				Manager.RequestManager.SendRequestHeroMove(Utils.Hash(ParamKeyHeroMove.Direction, HeroMoveDirection));
			}
			else
			{
				unitManager.SummonedHero.MoveDirection = HeroMoveDirection;
			}
		}
	}
}

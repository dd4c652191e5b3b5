using UnityEngine;
using Xunit;

// Each kind of ammo (Bullet, Bomb, Blast, Combustion, Blowout; DropMissle: AttackTest's special attack), fired by a unit of the game's prefabs at two enemies in a line, flies towards them on the player's
// layer, hits (single-target ammo only the first) and explodes; the enemy side's bomb and missile blast hurt the player's side, not their own.
public class AmmoTest : GameTest
{
	[Theory]
	[InlineData("G02", "Arrow", false)]
	[InlineData("G04", "Bomb", false)]
	[InlineData("B01", "Blast", true)]
	[InlineData("B03", "Combustion", true)]
	[InlineData("Hero3", "Blowout", false)]
	public void EachAmmoFliesHitsAndExplodes(string shooter, string prefab, bool hitsBoth)
	{
		StartGame();
		BattleScene.Build();
		Spawn(shooter, 14, UnitOwner.Player);
		// The second M04 stands 0.6 behind the first, so only ammo that hits both lowers its life.
		Character[] enemies = { Spawn("M04", 18, UnitOwner.Enemy), Spawn("M04", 18.6f, UnitOwner.Enemy) };

		Ammo ammo = null;
		// Stops once the first enemy's life falls below 900, so the ammo caught is the shot that
		// flew before the hit; 100 steps bound the wait.
		for (int i = 0; i < 100 && enemies[0].Hp == 900; i++) {
			Engine.Step();
			GameObject shot = GameObject.Find(prefab + "(Clone)");
			// Keeps the first clone found: later shots with the same name don't replace it.
			ammo = ammo ?? (shot == null ? null : shot.GetComponent<Ammo>());
		}
		Assert.Equal(new object[] { Character.Direction.Right, 9 }, new object[] { ammo.FlyingDirection, ammo.gameObject.layer });
		Engine.Run(30);

		// A destroyed Unity object compares false, so this holds only once the ammo has exploded
		// and gone.
		Assert.False(ammo);
		Assert.True(enemies[0].Hp < 900);
		Assert.Equal(hitsBoth, enemies[1].Hp < 900);
	}

	// PVP, the host's copies of the client's G04 and Hero2: the bomb flies left onto the player's hero, SP22's missile lands
	// in front of the enemy hero and its blast kills the player's unit there, not the G04 it sweeps over.
	[Fact]
	public void TheEnemySidesBombAndMissileBlastHurtThePlayersSide()
	{
		StartGame();
		Manager.UserProfileManager.SetSelectedHero("Hero2");
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		profile.SelectedSP.Add("SP22");
		profile.GameMode = GamePlayMode.PVP;
		Manager.UserProfileManager.EnemyProfile = new PVPProfile(true);
		Manager.UserProfileManager.EnemyProfile.SelectedSummonArmyLevel["G04"] = 1;
		Manager.PhotonNetworkManager.JoinRoom();
		BattleScene.Build();
		Hero hero = Units().SummonedEnemyHero;
		Units().SummonedHero.transform.parent.position = new Vector3(14.5f, 0, 0);
		Character ally = Spawn("G01", 19.5f, UnitOwner.Player), bomber = Spawn("G04", 18.5f, UnitOwner.Enemy);

		hero.Fsm.SendEvent("SP22");
		Engine.Run(110);
		Manager.PhotonNetworkManager.LeaveRoom();
		Assert.True(Units().SummonedHero.Hp < 650);
		Assert.Equal(new[] { 0f, 150f, 650f }, new[] { ally.Hp, bomber.Hp, hero.Hp });
	}
}

using UnityEngine;
using Xunit;

// J29: each kind of ammo (Bullet, Bomb, Blast, Combustion, Blowout; DropMissle: AttackTest's special attack), fired by a unit of the game's prefabs at two enemies in a line, flies towards them on the player's
// layer, hits (single-target ammo only the first) and explodes.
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
		Character[] enemies = { Spawn("M04", 18, UnitOwner.Enemy), Spawn("M04", 18.6f, UnitOwner.Enemy) };

		Ammo ammo = null;
		for (int i = 0; i < 100 && enemies[0].Hp == 900; i++) {
			Engine.Step();
			GameObject shot = GameObject.Find(prefab + "(Clone)");
			ammo = ammo ?? (shot == null ? null : shot.GetComponent<Ammo>());
		}
		Assert.Equal(new object[] { Character.Direction.Right, 9 }, new object[] { ammo.FlyingDirection, ammo.gameObject.layer });
		Engine.Run(30);

		Assert.False(ammo);
		Assert.True(enemies[0].Hp < 900);
		Assert.Equal(hitsBoth, enemies[1].Hp < 900);
	}
}

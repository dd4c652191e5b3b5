using UnityEngine;
using Xunit;

// J29: each kind of ammo flies (iTween, physics or in place), hits a unit through its trigger and explodes; then the rule
// that single-target ammo stops at its first hit.
public class AmmoTest : GameTest
{
	const string Body = "\n\t+Rigidbody\n\t+BoxCollider isTrigger=true size=0.2,0.2,1";

	static Ammo Launch(string text, string explosionField)
	{
		Ammo ammo = Engine.Build(text).GetComponent<Ammo>();
		if (explosionField != null) {
			Set(ammo, explosionField, Fighters.Prefab("Boom\n\t+exSprite\n\t+Rigidbody\n\t+Blast distance=0,0 time=10"));
		}
		ammo.AttackPower = 10;
		ammo.FlyingDirection = Character.Direction.Left;
		return ammo;
	}

	[Theory]
	[InlineData("Bullet" + Body + "\n\t+Bullet speed=10", "explosion")]
	[InlineData("Bomb" + Body + "\n\t+Bomb initialVelocity=-6,3", "explosionPrefab")]
	[InlineData("Blast" + Body + "\n\t+exSprite\n\t+Blast fadeOut=true scale=2", null)]
	[InlineData("Blowout" + Body + "\n\t+exSpriteAnimation defaultAnimation=blow:0.5\n\t+Blowout", null)]
	[InlineData("Combustion\n\t+Rigidbody\n\t+BoxCollider isTrigger=true size=4,2,1\n\t+Animation clip=burn:0.5:0.2=DoCombustionDamage\n\t+Combustion distance=0,0", null)]
	[InlineData("Missile pos=0,3,0" + Body + "\n\t+DropMissle targetLocation=-2,0 dropDuration=0.5", "explosion")]
	public void EachAmmoFliesHitsAUnitAndExplodes(string text, string explosionField)
	{
		Character enemy = Fighters.Unit("Enemy", "-2,0,0", UnitOwner.Enemy, "");
		Ammo ammo = Launch(text, explosionField);

		Engine.Run(40);

		Assert.Equal(90, enemy.Hp);
		Assert.False(ammo);
		GameObject boom = GameObject.Find("Boom(Clone)");
		Assert.Equal(explosionField != null, boom != null);
		if (text.StartsWith("Missile")) {
			Assert.Equal(10, boom.GetComponent<Ammo>().AttackPower);
		}
	}

	[Fact]
	public void SingleTargetAmmoStopsAtItsFirstHitAndOtherAmmoGoesThrough()
	{
		Character[] lane = { Fighters.Unit("A", "-2,0,0", UnitOwner.Enemy, ""), Fighters.Unit("B", "-4,0,0", UnitOwner.Enemy, "") };
		Character[] other = { Fighters.Unit("C", "-2,5,0", UnitOwner.Enemy, ""), Fighters.Unit("D", "-4,5,0", UnitOwner.Enemy, "") };
		Launch("Bullet" + Body + "\n\t+Bullet speed=10", null);
		Launch("Piercing pos=0,5,0" + Body + "\n\t+Bullet speed=10 singleTarget=false", null);

		Engine.Run(40);

		Assert.Equal(new float[] { 90, 100, 90, 90 }, new[] { lane[0].Hp, lane[1].Hp, other[0].Hp, other[1].Hp });
	}
}

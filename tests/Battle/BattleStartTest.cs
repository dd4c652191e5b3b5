/*
 * Builds the PVE battle scene and checks what UnitManager and EnvManager set up from the data. The
 * second test runs the same start under a culture whose decimal separator is a comma, so any
 * number parsed with the current culture would come out wrong.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

// UnitManager and EnvManager start a battle: units, stage background and music, the map's bounds.
public class BattleStartTest : GameTest
{
	[Fact]
	public void PveBattleStartsWithPortalsHeroAndEnvUnits()
	{
		StartGame();
		GameObject battle = BattleScene.Build();
		UnitManager units = battle.GetComponentInChildren<UnitManager>();

		Assert.Equal(1.75f, units.HomePortal.transform.parent.position.x);
		Assert.Equal("Hero_Hero1", units.SummonedHero.SummonName);
		Assert.Equal(500f, units.SummonedHero.Hp);
		// The order of the keys is checked too: portal, hero, then the two environment summons.
		Assert.Equal(new[] { "PortalA", "Hero_Hero1", "Summon_02_W01", "Summon_03_W01" }, new List<string>(units.UnitCounter.PlayerSpawnList.Keys));
		Assert.Equal(1200f, units.EnemyPortal.MaxHp);
		Assert.Equal("Enemy", units.EnemyPortal.transform.parent.parent.name);
		Assert.Equal("BG01(Clone)", GameObject.Find("StageBG").transform.GetChild(0).name);
		Assert.Equal("Battle01", Get<AudioSource>(Manager.Audio, "music").clip.name);
		// A unit spawned at x 40 is placed at 30, the map's bound.
		Assert.Equal(30f, units.UnitSpawn("M01", new Vector3(40, 0, 0), UnitOwner.Enemy).transform.position.x);
	}

	[Fact]
	public void ADeviceWithCommaDecimalsReadsTheDataAsWritten()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The invariant culture is cloned so that only the separators change. The original culture
		// is saved first and set back in finally, so later tests keep it.
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			StartGame();
			UnitManager units = BattleScene.Build().GetComponentInChildren<UnitManager>();
			Assert.Equal(4.5f, GameObject.Find("Summon_03_W01").transform.position.x);
			Assert.Equal(1.5f, units.UnitSpawn("G01", Vector3.zero, UnitOwner.Player).GetComponentInChildren<Character>().MoveSpeed);
			Assert.Equal(1.5f, new PVPProfile(true).SummonInterval);
			// "0,40.5" is read as x and y split at the comma, with 40.5 parsed using a dot.
			PopupController pause = ShowPopup(((int)PopupType.Pause).ToString(), r => { }, "PopupPosition", "0,40.5");
			Assert.Equal(40.5f, pause.transform.Find("Win").localPosition.y);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}

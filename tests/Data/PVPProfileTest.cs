/*
 * Builds the player's own PVP profile and a random opponent's, then checks the opponent's army,
 * its hero level and a serialize and deserialize round trip.
 */
using Xunit;

// The PVP profile: the player's own, a random opponent, and the profile as the other player reads it.
public class PVPProfileTest : GameTest
{
	[Fact]
	public void PVPProfileIsThePlayersOwnOrARandomOpponentOfTheSameLevel()
	{
		StartGame();
		PVPProfile own = new PVPProfile(true);
		Assert.Equal("Hero1", own.HeroKey);
		Assert.Equal("Player", own.PlayerName);
		Assert.Equal(1, own.SelectedSummonArmyLevel["Hero1"]);
		Assert.Equal(Manager.UserProfileManager.GetSelectedProfile().SelectedSP, own.SelectedSP);
		// The own profile carries six cooldown timers.
		Assert.Equal(6, own.CoolDownTimer.Count);

		PVPProfile rival = new PVPProfile(true, true);
		Assert.Equal("G04", rival.SelectedSummonArmy[5]);
		// The opponent's hero has the same level as the player's Hero1.
		Assert.Equal(own.SelectedSummonArmyLevel["Hero1"], rival.SelectedSummonArmyLevel[rival.HeroKey]);

		// The serialized form must give back the same selected specials and army levels.
		PVPProfile sent = (PVPProfile)PVPProfile.DeserializePvpFile(PVPProfile.SerializePvpFile(rival));
		Assert.Equal(rival.SelectedSP, sent.SelectedSP);
		Assert.Equal(rival.SelectedSummonArmyLevel, sent.SelectedSummonArmyLevel);
	}
}

/*
 * Opens the map scene on a started game with dungeon 1 reached up to a chosen stage. It checks the
 * map's messages, dungeon buttons and stage list, and the scenes its buttons load. OpenMap writes
 * the progress, loads MapSelection, builds MapScene and runs 30 steps, after which the tests close
 * or answer the popups that appeared. The PVP tests also use MapScene to reach the arena.
 */
using UnityEngine;
using Xunit;

// The map: the new-dungeon message (the PVP arena first), the dungeon buttons by unlock state, a dungeon's stages,
// choosing a stage, back, continue, the PVP arena (its lobby's Cancel leads back), Escape and the daily reward; the rating
// prompt; a dungeon bought opens on the map.
public class MapPanelTest : GameTest
{
	/// <summary>
	/// Scene description for the map: the panel, its back, continue and reward buttons, two dungeon
	/// buttons, and a PVP button with a hidden arrow. It also has a hidden popup, the stage name,
	/// the new marker, and a five-column stage table at -220,160 with 110 cells.
	/// </summary>
	internal const string MapScene = "Map\n\t+MapPanel backButton=@Back continueButton=@Continue rewardButton=@Reward mapButtons=@D1;@D2 popup=@Popup " +
		"stageButtonPrefab=$Prefabs/UI/StageButton stageButtonParent=@Stages stageName=@Name stageArrow=@Arrow newLabel=@New pvpAlert=@PVP pvpArrow=@PVP\n" +
		"\tBack\n" + Tappable + "\tContinue\n" + Tappable + "\tReward\n" + Tappable + "\tD1\n\t\t+UISprite\n\t\t+UIImageButton target=@D1\n" + Tappable +
		"\tD2\n\t\t+UISprite\n\t\t+UIImageButton target=@D2\n" + Tappable + "\tArrow\n\tPVP\n\t\t+UISprite enabled=false\n\t\t+PVPAlert arrow=@PVP/Arrow\n" +
		Tappable + "\t\tArrow active=false\n\tPopup active=false\n\tName\n\t\t+UILabel\n\tStages pos=-220,160\n\t\t+UITable columns=5 cellWidth=110 cellHeight=110\n\tNew";

	UserProfile profile;

	GameObject OpenMap(int reached)
	{
		profile = Manager.UserProfileManager.GetSelectedProfile();
		// The progress is written before the scene loads so the map reads it when built.
		profile.LevelProgress[1] = reached;
		Manager.SceneManager.LoadScene(Scene.MapSelection);
		GameObject map = Engine.Build(MapScene);
		Engine.Run(30);
		return map;
	}

	[Fact]
	public void TheMapWelcomesToThePVPArenaThenListsADungeonsStagesAndAStageLeadsToTheUpgradeMenu()
	{
		StartGame();
		GameObject map = OpenMap(5);
		// At progress 5 the first message is the PVP arena's, with its banner and the PVP arrow
		// lit, and dungeon 1 is marked as notified. Escape then destroys the message.
		MessagePopup message = Object.FindObjectOfType<MessagePopup>();
		Assert.Equal("btn_PVP", Part(message.gameObject, "Win/Image").GetComponent<UISprite>().spriteName);
		Assert.True(Part(message.gameObject, "Win/Banner").active);
		Assert.True(Part(map, "PVP/Arrow").active);
		Assert.Equal(1, profile.UnlockNotificationDungeon);
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(12);
		Assert.False(message);

		// Dungeon 1 is white, while dungeon 2 is hidden and grey while locked.
		Assert.Equal(Color.white, Part(map, "D1").GetComponent<UISprite>().color);
		Assert.False(Part(map, "D2").active);
		Assert.Equal(Color.grey, Part(map, "D2").GetComponent<UISprite>().color);

		Click(Part(map, "D1"));
		Transform stages = map.transform.Find("Stages");
		// Clicking D1 lists its 20 stages. Child 005 (stage 6) has no active collider at progress
		// 5. The new marker sits on child 004 in column 4: x -220 + 4 × 110 + 30 = 250, y 160 - 20
		// = 140.
		Assert.Equal(20, stages.childCount);
		Assert.Equal("Lasagna Cellar", Text(map.transform, "Name"));
		Assert.Equal("20", Text(stages, "019/Label"));
		Assert.False(stages.Find("005").collider.enabled);
		Assert.True(Part(map, "New").active);
		Assert.Equal(new Vector3(-220 + 4 * 110 + 30, 160 - 20, -2), map.transform.Find("New").localPosition);

		// Child 004 is stage 5, so the profile's current stage becomes 5 before the upgrade menu
		// loads.
		Click(stages.Find("004").gameObject);
		Assert.Equal(1, profile.CurrentDungeon);
		Assert.Equal(5, profile.CurrentStage);
		Engine.Run(2);
		Assert.Equal("UpgradeMenu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("Back", "UserProfile")]
	[InlineData("Continue", "UpgradeMenu")]
	[InlineData("PVP", "Lobby")]
	public void BackClosesTheStageListFirstAndTheRewardButtonOpensTheDailyReward(string button, string level)
	{
		StartGame();
		GameObject map = OpenMap(1);
		// The opening message is hidden first. The reward button then opens the daily reward and
		// hides itself until Escape closes it.
		Manager.PopupManager.HideLastPopup();
		Engine.Run(12);
		Click(Part(map, "Reward"));
		Assert.Equal(PopupType.DailyReward, Object.FindObjectOfType<PopupController>().GetPopupType());
		Assert.False(Part(map, "Reward").active);
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(12);
		Assert.False(Manager.PopupManager.IsShowing);

		Click(Part(map, "D1"));
		// With the stage list open, Back only closes it and empties the table. The next click on
		// the case's button loads that case's scene.
		Click(Part(map, "Back"));
		Engine.Step();
		Assert.False(Part(map, "Popup").active);
		Assert.Equal(0, map.transform.Find("Stages").childCount);

		Click(Part(map, button));
		Engine.Run(2);
		Assert.Equal(level, Application.loadedLevelName);
		// The PVP arena loads the lobby, and its cancel (Win/No) returns to the map.
		if (level == "Lobby") {
			Engine.Build("Lobby\n\t+LobbyPanel");
			Engine.Run(12);
			Click(GameObject.Find("Win/No"));
			Assert.Equal("MapSelection", Application.loadedLevelName);
		}
	}

	[Theory]
	[InlineData(9, "Win/OK", 1f, 0f, "market://details?id=com.galrelix.google.garfieldDefense2")]
	[InlineData(20, "Win/No", 1f, 0.5f, null)]
	[InlineData(29, "Win/No", 0.4f, 0f, null)]
	[InlineData(3, null, 1f, 1f, null)]
	public void TheRatingPromptComesAtLevels5And10And15AndItsAnswersLowerItsChance(int stage, string answer, float chance, float after, string url)
	{
		StartGame();
		// Stages past 20 count into dungeon 2, so 29 becomes dungeon 2, stage 9. The profile is
		// saved before the map opens.
		UserProfile p = Manager.UserProfileManager.GetSelectedProfile();
		p.UnlockNotificationDungeon = 1;
		p.CurrentDungeon = stage > 20 ? 2 : 1;
		p.CurrentStage = stage > 20 ? stage - 20 : stage;
		p.SaveUserProfile();
		OpenMap(1);

		MessagePopup prompt = Object.FindObjectOfType<MessagePopup>();
		// Stages 9, 20 and 29 bring the prompt and stage 3 does not. The chance is set before
		// answering. OK takes it from 1 to 0 and opens the case's URL. Later takes 1 to 0.5 and
		// 0.4 to 0. With no prompt it stays at 1 and no URL opens.
		Assert.Equal(answer != null, prompt != null);
		if (answer != null)
		{
			Assert.Equal("Later", Text(prompt, "Win/No/L"));
			Manager.UserProfileManager.RatingPopupPercentage = chance;
			Click(Part(prompt.gameObject, answer));
		}
		Assert.Equal(after, Manager.UserProfileManager.RatingPopupPercentage);
		Assert.Equal(url, Application.lastOpenedURL);
	}

	[Fact]
	public void ADungeonBoughtInTheDungeonPopupOpensOnTheMapWithItsMessage()
	{
		StartGame();
		MapPanel map = OpenMap(21).GetComponent<MapPanel>();
		Manager.PopupManager.HideLastPopup();
		// 1500 coins buy dungeon 2 and leave 500. Reopening the map shows D2 active and the
		// new-dungeon message with that dungeon's image, with no PVP arrow.
		profile.Coins = 1500;
		Manager.PopupManager.ShowPopup(PopupType.Dungeon, map.ConfirmUnlockDungeon, null, Manager.DungeonConfig.getDungeonSetting(2));
		Engine.Run(12);
		Click(GameObject.Find("Buy"));
		Assert.Equal(500, profile.Coins);
		Assert.True(profile.IsDungeonUnlocked(2));

		Manager.SceneManager.LoadScene(Scene.MapSelection);
		GameObject again = Engine.Build(MapScene);
		Engine.Run(30);
		Assert.True(Part(again, "D2").active);
		MessagePopup message = Object.FindObjectOfType<MessagePopup>();
		Assert.Equal("img_dungeon2", Part(message.gameObject, "Win/Image").GetComponent<UISprite>().spriteName);
		Assert.Equal("A new dungeon is open!", Text(message, "Win/Message"));
		Assert.False(Part(again, "PVP/Arrow").active);
	}
}

using UnityEngine;
using System.Collections;

// The course of a battle, on GameCore: the level played (from the selected profile's dungeon and stage), the start (the
// in-game panel's stage message; a PVP battle waits for its peer), and the end. The end comes from UnitManager's
// win/lose checks, from the match clock running out (a draw) or from ProcessGameEnd: the units hear VICTORY/DEFEAT, a
// win saves its award and what was picked and advances the profile's stage progress, and the Result popup shows it all.
// Escape (the device's back key) pauses the battle: the Pause popup shows and game time stands still until it answers.
public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Indexed by the PlayerWinLose value cast to int.
	/// </summary>
	private static readonly string[] RESULT_TITLES = { null, "Victory", "Draw", "Fail" };

	public static int CurrentLevel { get; set; }

	public PlayerWinLose playerWinLose;

	[SerializeField]
	private GameObject inGamePanel;

	private UserProfile userProfile;
	private UnitManager unitManager;
	private GameTimer gameTimer;
	private PopupController pausePopup;

	public bool PendingStartGame { get; set; }

	private void Awake()
	{
		userProfile = Manager.UserProfileManager.GetSelectedProfile();
		CurrentLevel = Manager.DungeonConfig.GetStageLevel(userProfile.CurrentDungeon, userProfile.CurrentStage);
		// Only PVP waits for its peer; FakePVP starts at once.
		PendingStartGame = userProfile.GameMode == GamePlayMode.PVP;
	}

	private void Start()
	{
		unitManager = GetComponent<UnitManager>();
		unitManager.winLoseHandler += WinLoseChanged;
		if (userProfile.GameMode != GamePlayMode.PVE)
		{
			gameTimer = GameObject.Find("Timer").GetComponent<GameTimer>();
		}
		if (!PendingStartGame)
		{
			StartCoroutine(StartGame());
		}
		else
		{
			// Listening starts before the ready word is sent, so that an answer to it is heard.
			Manager.PhotonNetworkManager.CustomEventHandler += HandleStartGame;
			SendStartGame();
		}
	}

	private void OnDestroy()
	{
		Manager.PhotonNetworkManager.CustomEventHandler -= HandleStartGame;
	}

	// PVP: each side says it is ready (the client with SendStartGame, the host with StartGame); the first word heard from
	// the other side starts the battle and is answered, so that the other side starts too if it still waits.
	private void HandleStartGame(byte eventCode, Hashtable evData)
	{
		if (Manager.RequestManager.CheckCustomRequestCode(CustomRequest.SendStartGame, evData) || Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.StartGame, evData))
		{
			// Unsubscribing first means a later word from the peer cannot start the battle a
			// second time.
			Manager.PhotonNetworkManager.CustomEventHandler -= HandleStartGame;
			PendingStartGame = false;
			SendStartGame();
			StartCoroutine(StartGame());
		}
	}

	private void SendStartGame()
	{
		if (Manager.PhotonNetworkManager.IsHost())
		{
			Manager.ResponseManager.SendResponseStartGame(new Hashtable());
		}
		else
		{
			Manager.RequestManager.SendRequestStartGame(new Hashtable());
		}
	}

	// A frame later, when every scene script has started.
	private IEnumerator StartGame()
	{
		yield return null;
		if (inGamePanel != null)
		{
			inGamePanel.SendMessage("StartInGameEffect");
		}
	}

	private void Update()
	{
		// At most one Pause popup, only while the battle is undecided and no other popup shows.
		if (playerWinLose == PlayerWinLose.Normal && !pausePopup && !Manager.PopupManager.IsShowing && Input.GetKeyDown(KeyCode.Escape))
		{
			Time.timeScale = 0;
			pausePopup = Manager.PopupManager.ShowPopup(PopupType.Pause, PauseResponse);
		}
		if (gameTimer != null && playerWinLose == PlayerWinLose.Normal && gameTimer.GetTimeBaseOnSecond() >= gameTimer.TimeLimit)
		{
			unitManager.ProcessTimeUp();
			// ProcessTimeUp runs before CheckWinLose so the result reflects the time-up.
			ProcessGameEnd(unitManager.CheckWinLose());
		}
	}

	// Continue, Restart and Exit all go on with time running.
	private void PauseResponse(PopupResponse response)
	{
		if (response != PopupResponse.FinishShow)
		{
			Time.timeScale = 1;
		}
	}

	private void WinLoseChanged(object sender)
	{
		PlayerWinLose result = unitManager.CheckWinLose();
		if (result != PlayerWinLose.Normal)
		{
			ProcessGameEnd(result);
		}
	}

	public void ProcessGameEnd(PlayerWinLose winLose)
	{
		// The first end wins. Later calls from the clock or the win/lose checks are ignored.
		if (playerWinLose != PlayerWinLose.Normal)
		{
			return;
		}
		playerWinLose = winLose;
		unitManager.BroadcastWinLoseEvent(UnitOwner.Player, winLose);
		// The enemy side hears the opposite result; any other result is passed as is.
		unitManager.BroadcastWinLoseEvent(UnitOwner.Enemy, winLose == PlayerWinLose.Win ? PlayerWinLose.Lose : winLose == PlayerWinLose.Lose ? PlayerWinLose.Win : winLose);
		unitManager.GameFinish();
		if (gameTimer != null)
		{
			gameTimer.enabled = false;
		}

		DropItemsManager dropItems = GetComponent<DropItemsManager>();
		// Picked coins reach ItemManager at every end, not only on a win.
		GetComponent<ItemManager>().CollectedCoin = dropItems.CollectedCoins;
		Hashtable result = Utils.Hash(ResultPopup.KEY_RESULT_TITLE, RESULT_TITLES[(int)winLose], ResultPopup.KEY_BATTLE_RESULT, (int)winLose);
		if (winLose == PlayerWinLose.Win)
		{
			int award = 0;
			if (userProfile.GameMode == GamePlayMode.PVE)
			{
				// Only PVE pays a level award. A PVP win awards 0 but still keeps what was picked.
				award = int.Parse(Manager.LevelConfig.GetLevelSetting(CurrentLevel).GetAttributeValue("award"));
				if (!userProfile.IsReplay())
				{
					userProfile.LevelProgress[userProfile.CurrentDungeon]++;
					int nextDungeon = userProfile.CurrentDungeon + 1;
					// Finishing the last stage unlocks the next dungeon at stage 1 if it is still
					// 0. With 5 stages, progress going from 5 to 6 unlocks it.
					if (userProfile.LevelProgress[userProfile.CurrentDungeon] > Manager.DungeonConfig.GetTotalStages(userProfile.CurrentDungeon) && nextDungeon < userProfile.LevelProgress.Count && userProfile.LevelProgress[nextDungeon] == 0)
					{
						userProfile.LevelProgress[nextDungeon] = 1;
					}
				}
			}
			userProfile.Coins += award;
			dropItems.SavePickedCoins();
			dropItems.SavePickedItem();
			// One save after the award, coins and items have all been added.
			userProfile.SaveUserProfile();
			result[ResultPopup.KEY_AWARD_COIN_NUM] = award.ToString();
			result[ResultPopup.KEY_PICKED_COIN_NUM] = dropItems.CollectedCoins.ToString();
			result[ResultPopup.KEY_PICKED_GEM_NUM] = dropItems.CollectedGems.ToString();
			if (dropItems.PickedList.Count > 0)
			{
				result[ResultPopup.KEY_PICKED_ITEM_ICONS] = dropItems.GetPickedItemIcons(false);
			}
		}
		// The popup definition's key is the Result popup type's number.
		Definition def = new Definition(((int)PopupType.Result).ToString());
		def.AttributeMap = result;
		Manager.PopupManager.ShowPopup(ResultResponse, def);
	}

	private void ResultResponse(PopupResponse response)
	{
		if (response == PopupResponse.Confirm)
		{
			Manager.SceneManager.LoadScene(Scene.MapSelection);
		}
	}
}

using UnityEngine;

using P31RestKit;


/// <summary>
/// Fills the end-of-match panel. Start caches the level and item managers from the "GameCore"
/// object and sets the award text by game mode. PVE reads it from the "award" attribute of the
/// current dungeon stage's level definition; PvP uses a fixed value and hides the collected-coin
/// row. SetupResult reads the win/lose result and fills resultInfo: award in [0], collected coins
/// in [1] and total in [2]. It also swaps the title sprite and shifts rows to fit the fields still
/// shown. It relies on Start having run first.
/// </summary>
public class ResultPanel : MonoBehaviour {
	
	public UISprite resultTitle;
	public UILabel[] resultInfo;

	public GameObject result; 
	public UISprite award, awardGoldIcon, collected, collectedGoldIcon;

	private UserProfile userProfile;
	private LevelManager levelMgr;
	private ItemManager itemMgr;
	
	private string awardValue;


	// Use this for initialization
	public void Start () {

		levelMgr = GameObject.Find("GameCore").GetComponent<LevelManager>();
		itemMgr = GameObject.Find("GameCore").GetComponent<ItemManager>();
		
		userProfile = Manager.UserProfileManager.GetSelectedProfile();
		switch (userProfile.GameMode) {
			case GamePlayMode.PVE:
				Definition levelDef = Manager.LevelConfig.GetLevelSetting(
					Manager.DungeonConfig.GetStageLevel(
						userProfile.CurrentDungeon, 
						userProfile.CurrentStage));
				// The cast requires the attribute to hold a string.
				this.awardValue = (string)levelDef.AttributeMap["award"];
				break;
			case GamePlayMode.PVP:
			case GamePlayMode.FakePVP:
				collected.enabled = false;
				collectedGoldIcon.enabled = false;
				resultInfo[1].enabled = false;
				resultInfo[1].text = 0.ToString();
				this.awardValue = 999.ToString();
				break;
		}
	}

	public void SetupResult() {
		if(levelMgr.playerWinLose == PlayerWinLose.Win) {
			resultTitle.spriteName = "result_title_victory";
			resultInfo[0].text = this.awardValue;
			switch (userProfile.GameMode) {
				case GamePlayMode.PVE:
					resultInfo[1].text = itemMgr.CollectedCoin.ToString();
					// The total parses both labels back. For example, award "50" and 12 coins give
					// "62", so the award text must be numeric.
					resultInfo[2].text = (int.Parse(resultInfo[0].text) + int.Parse(resultInfo[1].text)).ToString();

					break;
				case GamePlayMode.PVP:
				case GamePlayMode.FakePVP:

					// The collected row is hidden in PvP, so the block moves up 60 and the award
					// row moves down 45 to close the gap.
					result.transform.localPosition += new Vector3(0, 60, 0);

					award.transform.localPosition += new Vector3(0, -45, 0);
					awardGoldIcon.transform.localPosition += new Vector3(0, -45, 0);
					resultInfo[0].transform.localPosition += new Vector3(0, - 45, 0);

					resultInfo[2].text = int.Parse(resultInfo[0].text).ToString();
					
					break;
			}
		} else if(levelMgr.playerWinLose == PlayerWinLose.Lose) {
			switch (userProfile.GameMode) {
				case GamePlayMode.PVE:
					award.enabled = false;
					awardGoldIcon.enabled = false;
					resultInfo[0].enabled = false;
					
					resultInfo[1].text = itemMgr.CollectedCoin.ToString();
					break;
				case GamePlayMode.PVP:
				case GamePlayMode.FakePVP:
					resultInfo[0].text = 0.ToString();

					award.transform.localPosition += new Vector3(0, -45, 0);
					awardGoldIcon.transform.localPosition += new Vector3(0, -45, 0);
					resultInfo[0].transform.localPosition += new Vector3(0, - 45, 0);

					break;
			}
			// A loss always shows a zero total and raises the block by 60 in every mode.
			resultInfo[2].text = 0.ToString();
			Vector3 resultPos = result.transform.localPosition;
			resultPos.y += 60;
			result.transform.localPosition = resultPos;

			resultTitle.spriteName = "result_title_fail";
		} else {
			resultInfo[0].enabled = false;
			award.enabled = false;
			awardGoldIcon.enabled = false;
			collected.enabled = false;
			collectedGoldIcon.enabled = false;
			resultInfo[1].enabled = false;
			resultInfo[2].enabled = false;
			resultTitle.spriteName = "result_title_fail";
		}
		
		// Resizes the title to the pixel size of the sprite just assigned.
		resultTitle.MakePixelPerfect();
	}
}

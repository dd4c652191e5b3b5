/*
 * Loads the stage background and music for the current game mode and keeps the stage's horizontal
 * bounds for clamping positions. Start chooses the level, music and background parent by mode,
 * loads them, marks loading done, and then reads the parent's BoxCollider into bgBound. The
 * BoundInMap overloads and BoundVectorInMap clamp x against that rectangle, so they give correct
 * results only after Start has run. ConvertPositionToOtherSide mirrors an x position between the
 * two spawn points.
 */
using UnityEngine;

public class EnvManager : MonoBehaviour
{
	public const int STAGE_BOUNDARY_OFFSET = -1;
	public const float FLOOR_HEIGHT = 0.11f;
        
    private const string KEY_STAGE_BG = "stageBackground";
	private const string RESOURCE_STAGE_BG_DIR = "Prefabs/BG/";
	private const string KEY_STAGE_BGM = "stageBGM";
	private const string RESOURCE_STAGE_BGM_DIR = "Sound/BGM/battle/";
	private const string RESOURCE_PVP_STAGE_BGM = "GarfieldDefense2_gameplayPVP_v1";
	
	private GameObject bgParent;
	private LevelConfiguration levelConfig;
	private int currentLevel;
	private string stageBGM;
	private bool isFinishLoad;
	
	private Rect bgBound;
	
	/// <summary>
	/// Each entry is a suffix added to the stage background name, and one prefab is instantiated
	/// per entry.
	/// </summary>
	private string[] bgComponent= new string[] { string.Empty };
	
	public void Start(){
	
		levelConfig=Manager.LevelConfig;
		switch( Manager.UserProfileManager.GetSelectedProfile().GameMode ) {
			case GamePlayMode.PVE:
				currentLevel = LevelManager.CurrentLevel;
				Definition levelSetting=levelConfig.GetLevelSetting(currentLevel);
				stageBGM = levelSetting.GetAttributeValue(KEY_STAGE_BGM);
				bgParent=GameObject.Find("StageBG");
				break;
			case GamePlayMode.PVP: case GamePlayMode.FakePVP:
				// PvP modes always use the level 1 settings for the background.
				currentLevel = 1;
				stageBGM = RESOURCE_PVP_STAGE_BGM;
				bgParent = GameObject.Find("StageBGPVP");
				break;
		}
		
		LoadStageBG();
		LoadStageBGM();
		
		isFinishLoad=true;
		
		BoxCollider collider=bgParent.GetComponent<BoxCollider>();
		
		bgBound.width=collider.size.x;
		bgBound.height=collider.size.y;
		// Width and height are set before the center, so placing the center moves the rectangle. A
		// 20-wide collider centered at x 5 spans -5 to 15.
		bgBound.center=collider.center;
	}

	public bool IsFinishLoad{
		get {return isFinishLoad;}
		set {isFinishLoad = value;}
	}
	
	public Rect BgBound{
		get{return bgBound;}
		set{bgBound=value;}
	}
			
	private void LoadStageBG()
	{
		Definition levelSetting=levelConfig.GetLevelSetting(currentLevel);
		
		string bgPath=null;
		string stageBG=levelSetting.GetAttributeValue(KEY_STAGE_BG);
		try 
		{
			for(int i=0;i<bgComponent.Length;i++)
			{
				bgPath=RESOURCE_STAGE_BG_DIR;
				bgPath=bgPath+stageBG+bgComponent[i];
								
				// If the prefab is missing, Resources.Load returns null and Instantiate throws
				// ArgumentException; the catch below logs it together with the path.
				GameObject newBG=(GameObject)GameObject.Instantiate( Resources.Load(bgPath, typeof(GameObject)) );
				newBG.transform.parent=bgParent.transform;
				
				Vector3 localPos=newBG.transform.localPosition;
				localPos.z=0;
				newBG.transform.localPosition=localPos;
			}
			
			// On a PvP client that isn't the host, the background parent is moved to a fixed x and
			// given an x scale of -1, which mirrors it horizontally.
			if( Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVP && !Manager.PhotonNetworkManager.IsHost() ) {
				Vector3 pos=bgParent.transform.position;
				pos.x = 28.7f;
				bgParent.transform.position=pos;
				pos=bgParent.transform.localScale;
				pos.x=-1;
				bgParent.transform.localScale=pos;
			}
		}
		catch (System.ArgumentException e)
		{
			Debug.LogWarning("** EXCEPTION "+e.Message+" "+bgPath);
		}
	}
	
	public void BoundInMap(GameObject gameObject)
	{
        BoundInMap(gameObject, 0);
	}
    
    public void BoundInMap(GameObject gameObject, float xOffset)
    {
        BoundInMap(gameObject, xOffset, xOffset);
    }

    public void BoundInMap(GameObject gameObject, float xLeftOffset, float xRightOffset)
    {
        Vector3 pos = gameObject.transform.position;
        // Only x is clamped. With bounds -5 to 15, a left offset of 1 and a right offset of 2, x
        // ends up within -4 to 13.
        pos.x = Mathf.Clamp(pos.x, bgBound.x + xLeftOffset, bgBound.xMax - xRightOffset);
        gameObject.transform.position = pos;
    }
	
	public Vector3 BoundVectorInMap(Vector3 position, float xOffset)
	{
		Vector3 pos = position;
		pos.x = Mathf.Clamp(position.x, bgBound.x + xOffset, bgBound.xMax - xOffset);
		return pos;
	}
	
	// mirrors the position to the other side of the world, depending on the owner
	public Vector3 ConvertPositionToOtherSide(UnitOwner owner, Vector3 position) {
	
		Vector3 converted = position;
		if( owner==UnitOwner.Player ) {
			converted.x = UnitManager.ENEMY_SPAWN_X_POINT - ( position.x - UnitManager.ARMY_SPAWN_X_POINT);
		}
		else {
			converted.x = UnitManager.ARMY_SPAWN_X_POINT + ( UnitManager.ENEMY_SPAWN_X_POINT - position.x);
		}
		
		return converted;
	}
	
	private void LoadStageBGM()
	{
		string currSoundPath = null;
		try 
		{
			currSoundPath = RESOURCE_STAGE_BGM_DIR + stageBGM;
			// A failure to load or play the clip is logged along with the current level instead of
			// stopping Start.
			AudioClip clip = (AudioClip)Resources.Load(currSoundPath);
			Manager.Audio.PlayBackgroundMusic( clip );
			
		}
		catch (System.Exception e)
		{
			Debug.LogError("** EXCEPTION "+e.Message);
			Debug.Log("Fail to play BGM, current level : "+currentLevel);
		}

	}
	
	/// <summary>
	/// Recomputes bgBound from the collider in the same way Start does. It runs only when called.
	/// </summary>
	public void OnGUI2(){
		BoxCollider collider=bgParent.GetComponent<BoxCollider>();

		bgBound.width=collider.size.x;
		bgBound.height=collider.size.y;
		bgBound.center=collider.center;
	}
}

using UnityEngine;
using System.Collections;

// The PVP lobby (Scene.Lobby): joins the Photon room and shows the Lobby popup with its countdown. The client sends its
// PVPProfile on joining and the host answers with its own: each then plays PVP against the other's profile. When the
// countdown runs out, FakePVP against a random opponent; Cancel or Close goes back to the map.
public class LobbyPanel : MonoBehaviour
{
	private void Start()
	{
		Manager.PhotonNetworkManager.CustomEventHandler += HandlePVPProfile;
		Manager.PhotonNetworkManager.JoinRoom();

		Localization loc = Localization.instance;
		Definition def = new Definition(((int)PopupType.Lobby).ToString());
		def.AttributeMap = Utils.Hash("Title", loc.Get("txt_PVPArena"), "Message", loc.Get("txt_Waiting"), "CountDownSecond", "60",
			"CancelButtonLabel", loc.Get("txt_Cancel"), "OKButtonVisible", "false");
		Manager.PopupManager.ShowPopup(LobbyResponse, def);

		if (!Manager.PhotonNetworkManager.IsHost())
		{
			Manager.RequestManager.SendRequestPVPProfile(ProfileData());
		}
	}

	private void OnDestroy()
	{
		Manager.PhotonNetworkManager.CustomEventHandler -= HandlePVPProfile;
	}

	private static Hashtable ProfileData()
	{
		return Utils.Hash(ParamKeyLobby.PVPProfile, PVPProfile.SerializePvpFile(new PVPProfile(true)));
	}

	private void HandlePVPProfile(byte eventCode, Hashtable evData)
	{
		bool request = Manager.RequestManager.CheckCustomRequestCode(CustomRequest.PVPProfile, evData);
		if (!request && !Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.PVPProfile, evData))
		{
			return;
		}
		if (request)
		{
			Manager.ResponseManager.SendResponsePVPProfile(ProfileData());
		}
		StartBattle((PVPProfile)PVPProfile.DeserializePvpFile((byte[])evData[(int)ParamKeyLobby.PVPProfile]), GamePlayMode.PVP);
	}

	private void LobbyResponse(PopupResponse response)
	{
		if (response == PopupResponse.Timesup)
		{
			Manager.PhotonNetworkManager.LeaveRoom();
			StartBattle(new PVPProfile(true, true), GamePlayMode.FakePVP);
		}
		else if (response == PopupResponse.Cancel || response == PopupResponse.Close)
		{
			Manager.PhotonNetworkManager.LeaveRoom();
			Manager.SceneManager.LoadScene(Scene.MapSelection);
		}
	}

	private static void StartBattle(PVPProfile enemyProfile, GamePlayMode mode)
	{
		Manager.UserProfileManager.EnemyProfile = enemyProfile;
		Manager.UserProfileManager.GetSelectedProfile().GameMode = mode;
		Manager.SceneManager.LoadScene(Scene.PlayGame);
	}
}

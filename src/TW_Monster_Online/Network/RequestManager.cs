/*
 * Sends client requests as Photon events. Each method adds one CustomRequest code to the caller's
 * Hashtable under ParamKeyBasic.EventCode. It then raises the table with
 * Manager.PhotonNetworkManager, always with EventCode.CustomEvent as the event code. So all
 * requests share one Photon event code, and the receiver tells them apart only by the entry added
 * here.
 */
using UnityEngine;
using System.Collections;

public class RequestManager : NetworkManager{

    private HutongGames.PlayMaker.Actions.SummonControl summonControl;
    private UnitManager unitManager;

    public RequestManager(){

    }
    
    // ------------------------- SEND CUSTOM REQUEST ------------------------
    public void SendCustomRequest(CustomRequest customRequest, Hashtable evData){
        Debug.Log("Send" + customRequest);
        // Hashtable.Add throws ArgumentException if EventCode is already a key. The caller's table
        // is changed in place, so it cannot be passed to a second send unless that key is removed
        // first. A null table throws before anything is raised.
        evData.Add(ParamKeyBasic.EventCode, customRequest);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    // ------------------------- SPECIAL ------------------------
    public void SendRequestPVPAlert(Hashtable evData){
        Debug.Log("SendRequestPVPAlert");
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.SendRejectPVP);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendRequestClientReady(Hashtable evData){
        Debug.Log("SendRequestClientReady");
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.SendReady);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendRequestStartSetup(Hashtable evData){
        Debug.Log("SendRequestStartSetup");
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.SendStartSetup);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendRequestStartGame(Hashtable evData){
        Debug.Log("SendRequestStartGame");
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.SendStartGame);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    // ------------------------- BASIC ------------------------

    public void SendRequestDataSync(Hashtable evData){
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.DataSync);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendRequestHeroMove(Hashtable evData){
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.HeroMove);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendRequestSummon(Hashtable evData)
    {
        Debug.Log("SendRequestSummon");
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.SummonUnit);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendRequestSpecialAttack(Hashtable evData)
    {
        Debug.Log("SendRequestSpecialAttack");
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.SpecialAttack);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendRequestUseItem(Hashtable evData)
    {
        Debug.Log("SendRequestUseItem");
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.UseItem);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendRequestUpgradeMP(Hashtable evData)
    {
        Debug.Log("SendRequestUpgradeMP");
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.UpgradeMP);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    /// <summary>
    /// The profile data itself, such as bytes from PVPProfile.SerializePvpFile, is expected to be
    /// in evData already; only the code is added here.
    /// </summary>
    public void SendRequestPVPProfile(Hashtable evData)
    {
        Debug.Log("SendRequestPVPProfile");
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.PVPProfile);

        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    /// <summary>
    /// Adds StartGameReady, though its log text reads "SendRequestStartGame".
    /// </summary>
    public void SendStartGameReady(Hashtable evData)
    {
        Debug.Log("SendRequestStartGame");
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.StartGameReady);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendRequestGameEnd(Hashtable evData)
    {
        Debug.Log("SendRequestGameEnd");
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.GameEnd);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    /// <summary>
    /// Sends the Retry code.
    /// </summary>
    public void SendRequestRetryResult(Hashtable evData){
        Debug.Log("SendRequestRetryResult");
        evData.Add(ParamKeyBasic.EventCode, CustomRequest.Retry);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }
}

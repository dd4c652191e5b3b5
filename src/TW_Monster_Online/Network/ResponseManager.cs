/*
 * Sends replies as Photon events, with the same pattern as RequestManager but using CustomResponse
 * codes. Each method adds its code to the caller's Hashtable under ParamKeyBasic.EventCode. It
 * then raises the table under the shared EventCode.CustomEvent code, so only that entry separates
 * one response from another.
 */
using UnityEngine;
using System.Collections;

public class ResponseManager : NetworkManager{
	public ResponseManager(){
	}
    
    // ------------------------- SEND CUSTOM RESPONSE ------------------------
    public void SendCustomResponse(CustomResponse customResponse, Hashtable evData)
    {
        Debug.Log("Send" + customResponse);
        // Add changes the caller's table and throws ArgumentException if EventCode is already
        // present. A table that already carried a request code cannot be reused as a response
        // without removing that key.
        evData.Add(ParamKeyBasic.EventCode, customResponse);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    // ------------------------- SPECIAL ------------------------
    public void SendResponseClientReady(Hashtable evData)
    {
        Debug.Log("SendResponseClientReady");
        evData.Add(ParamKeyBasic.EventCode, CustomResponse.ClientReady);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendResponseStartSetup(Hashtable evData)
    {
        Debug.Log("SendResponseStartSetup");
        evData.Add(ParamKeyBasic.EventCode, CustomResponse.StartSetup);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendResponseStartGame(Hashtable evData)
    {
        Debug.Log("SendResponseStartGame");
        evData.Add(ParamKeyBasic.EventCode, CustomResponse.StartGame);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    // ------------------------- BASIC ------------------------
    
    public void SendResponseHeroMove(Hashtable evData)
    {
        Debug.Log(Time.realtimeSinceStartup + " SendResponseHeroMove");
        evData.Add(ParamKeyBasic.EventCode, CustomResponse.HeroMove);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendResponseSpecialAttack(Hashtable evData)
    {
        Debug.Log("SendResponseSpecialAttack");
        evData.Add(ParamKeyBasic.EventCode, CustomResponse.SpecialAttack);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendResponseSummon(Hashtable evData)
    {
        Debug.Log("SendResponseSummon");
        evData.Add(ParamKeyBasic.EventCode, CustomResponse.SummonUnit);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendResponseUseItem(Hashtable evData)
    {
        Debug.Log("SendResponseUseItem");
        evData.Add(ParamKeyBasic.EventCode, CustomResponse.UseItem);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendResponseUpgradeMP(Hashtable evData)
    {
        Debug.Log("SendResponseUpgradeMP");
        evData.Add(ParamKeyBasic.EventCode, CustomResponse.UpgradeMP);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    public void SendResponsePVPProfile(Hashtable evData)
    {
        Debug.Log("SendResponsePVPProfile");
        evData.Add(ParamKeyBasic.EventCode, CustomResponse.PVPProfile);

        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    /// <summary>
    /// Sends the StartGameReady code.
    /// </summary>
    public void SendResponseGameReady(Hashtable evData)
    {
        Debug.Log("SendResponseGameReady");
        evData.Add(ParamKeyBasic.EventCode, CustomResponse.StartGameReady);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }

    /// <summary>
    /// Replies to a Retry request with the Retry response code.
    /// </summary>
    public void SendResponseRetry(Hashtable evData){
        Debug.Log("SendResponseRetry");
        evData.Add(ParamKeyBasic.EventCode, CustomResponse.Retry);
        Manager.PhotonNetworkManager.RaiseEvent((byte)EventCode.CustomEvent, evData);
    }
}

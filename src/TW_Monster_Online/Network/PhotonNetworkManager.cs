using UnityEngine;
using System.Collections;

public class PhotonNetworkManager : MonoBehaviour
{
	public delegate void CustomEventDelegate(byte eventCode, Hashtable evData);

	public event CustomEventDelegate CustomEventHandler;

	public bool IsHost()
	{
		throw new System.NotImplementedException();
	}

	public void RaiseEvent(byte eventCode, Hashtable evData)
	{
		throw new System.NotImplementedException();
	}
}

using UnityEngine;
using System.Collections;

// The base of RequestManager and ResponseManager: tells which request or response a received event is
// (its code under ParamKeyBasic.EventCode, delivered as an int).
public class NetworkManager
{
	public bool CheckCustomRequestCode(CustomRequest code, Hashtable evData)
	{
		return object.Equals(evData[(int)ParamKeyBasic.EventCode], (int)code);
	}

	public bool CheckCustomResponseCode(CustomResponse code, Hashtable evData)
	{
		return object.Equals(evData[(int)ParamKeyBasic.EventCode], (int)code);
	}
}

using UnityEngine;
using System.Collections;

public class NetworkManager
{
	public bool CheckCustomRequestCode(CustomRequest code, Hashtable evData)
	{
		throw new System.NotImplementedException();
	}

	public bool CheckCustomResponseCode(CustomResponse code, Hashtable evData)
	{
		throw new System.NotImplementedException();
	}
}

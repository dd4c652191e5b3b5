using UnityEngine;

public class DataSyncManager : MonoBehaviour
{
	public void SyncSingleUnit(UnitOwner owner, Character character)
	{
		throw new System.NotImplementedException();
	}
}

using UnityEngine;

public class DataSyncManagerClient : MonoBehaviour
{
}

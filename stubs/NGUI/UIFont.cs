// Stand-in for NGUI 2.x UIFont: a font prefab that labels use.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}

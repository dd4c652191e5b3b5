// Stand-in for NGUI 2.x UIPanel: the panel that draws its widgets while it is enabled.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

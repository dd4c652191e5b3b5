/*
 * Holds an inspector-assigned list of popup controllers and has no logic of its own.
 */
using UnityEngine;

public class PopupRoot : MonoBehaviour
{
	public PopupController[] preloadPopupList;
}

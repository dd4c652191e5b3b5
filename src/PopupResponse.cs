/*
 * Popup responses, numbered in declaration order from Confirm 0 through Timesup 5.
 */
using UnityEngine;

public enum PopupResponse{
	Confirm,
	Cancel,
	Close,
	FinishShow,
	FinishHide,
	Timesup
}

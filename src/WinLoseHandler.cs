/*
 * Callback type that takes an object sender, with the same shape as UnitEventHandler.
 */
using UnityEngine;

public delegate void WinLoseHandler(object sender);

/*
 * Callback type that takes only an object sender and returns nothing.
 */
using UnityEngine;

public delegate void UnitEventHandler (object sender);

/*
 * Callback type that takes a UnitOwner and a float rate and returns nothing.
 */
using UnityEngine;

public delegate void GenMPRateChangeHandler(UnitOwner unitOwner, float genMPRate);

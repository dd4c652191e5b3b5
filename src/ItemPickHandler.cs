/*
 * Callback type that takes the Item as its sender and returns nothing.
 */
using UnityEngine;

public delegate void ItemPickHandler(Item sender);

/*
 * Callback type that receives a GameEventType, the sender, and a Hashtable of arguments.
 */
using UnityEngine;
using System.Collections;

public delegate void ItemEventHandler (GameEventType eventType, object sender, Hashtable args);

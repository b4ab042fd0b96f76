/*
 * Declares EventNotification, a callback that receives only its sender as an object.
 */
using UnityEngine;

public delegate void EventNotification( object sender);

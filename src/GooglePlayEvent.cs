/*
 * A serializable UnityEvent with no arguments, so listeners can be wired in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

[Serializable]
public class GooglePlayEvent : UnityEngine.Events.UnityEvent { }

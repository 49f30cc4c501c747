/*
 * A parameterless UnityEvent subclass, marked serializable so the Unity Inspector can show and
 * wire it.
 */
using UnityEngine;
using System;

[Serializable]
public class OreEmitEvent : UnityEngine.Events.UnityEvent
{

}

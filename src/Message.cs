using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message identifiers for the interface.
/// </summary>
public enum Message {
    TUTORIAL_NOT_COMPLETE
}

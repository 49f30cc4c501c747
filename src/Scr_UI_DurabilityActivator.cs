/*
 * Shows this object for a real tool and hides it for a fist, calling SetActive only when the state
 * actually changes.
 */
using UnityEngine;

public class Scr_UI_DurabilityActivator : MonoBehaviour
{
    public void FistingCheck(Scr_Tool tool)
    {
        if (!tool.IsFist && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        } else if (tool.IsFist && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}

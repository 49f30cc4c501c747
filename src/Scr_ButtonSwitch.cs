/*
 * A two-state toggle button: setting ButtonState shows the matching on or off image, hides the
 * other and raises the matching event, and a click inverts the state through that same setter.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class ButtonSwitchEvent : UnityEngine.Events.UnityEvent { }

public class Scr_ButtonSwitch : MonoBehaviour {

    public ButtonSwitchEvent m_buttonOn;
    public ButtonSwitchEvent m_buttonOff;
    public Image m_buttonImageOn;
    public Image m_buttonImageOff;

    private bool m_buttonState = true;

    public bool ButtonState
    {
        get { return m_buttonState; }
        // The side effects run even when the value does not change, so assigning the current state
        // raises its event again.
        set
        {
            m_buttonState = value;
            // if on
            if (m_buttonState)
            {
                m_buttonImageOn.gameObject.SetActive(true);
                m_buttonImageOff.gameObject.SetActive(false);
                m_buttonOn.Invoke();
            }
            // if off
            else
            {
                m_buttonImageOn.gameObject.SetActive(false);
                m_buttonImageOff.gameObject.SetActive(true);
                m_buttonOff.Invoke();
            }
        }
    }

    public void OnButtonClick()
    {
        ButtonState = !m_buttonState;
    }

}

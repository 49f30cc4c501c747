/*
 * Keyboard shortcuts: F1 raises the run event, and F2 starts the handle pull directly and raises
 * the pull event.
 */
using UnityEngine;

public class Scr_Win32OreMachineControl : MonoBehaviour
{
    public MoveHandle m_slotHandle;
    public AdvertEvent m_runSlotMachine;
    public AdvertEvent m_handlePullEvent;

	
	void Update ()
    {
        if(Input.GetKeyDown(KeyCode.F1))
        {
            m_runSlotMachine.Invoke();
        }
        if(Input.GetKeyDown(KeyCode.F2))
        {
            m_slotHandle.DebugPullHandle();
            m_handlePullEvent.Invoke();
        }
	
	}
}

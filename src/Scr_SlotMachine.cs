/*
 * Coordinates the slot machine. Finishing the slide-down animation activates the handle, and
 * StartSlotMachine spins the ore and quantity reel controllers. When both report done, the backing
 * track stops and the ore emitter receives both result lists. Finishing the slide-up raises the
 * finished event, resets both controllers and deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class SlotMachineEvent : UnityEvent
{
}


public class Scr_SlotMachine : MonoBehaviour
{
    /// <summary>
    /// The completion count that triggers the emitter; it matches the ore and quantity controllers.
    /// </summary>
    private const int NumberOfReelControllers = 2;

    public Scr_OreSlotMachineEmitter m_oreEmitter;
    public ReelController m_oreReelController;
    public ReelController m_quantityReelController;
    public HandleMovementAnimation m_handleAnimation;
    public MoveHandle m_handleMovement;
    public SlotMachineEvent m_slotMachineFinshedEvent;
    public SlotMachineEvent m_slotMachineInPositionEvent;
    public SlotMachineEvent m_slotMachineStartSlideDownEvent;
    public SlotMachineEvent m_slotMachineStartSlideUpEvent;

    Scr_SlotMachineAudio m_slotMachineAudio;
    int m_completedReelControllers;
    Animator m_animator;

    public void Awake()
    {
        m_slotMachineAudio = GetComponent<Scr_SlotMachineAudio>();
        m_animator = GetComponent<Animator>();
    }

    public void OnEnable()
    {
        // Enabling the machine also activates the ore emitter's object.
        m_oreEmitter.gameObject.SetActive(true);
    }

    public void StartSlotMachine()
    {
        m_oreReelController.StartReels();
        m_quantityReelController.StartReels();
    }

    public void OnReelControllerComplete()
    {
        if (++m_completedReelControllers >= NumberOfReelControllers)
        {
            m_slotMachineAudio.StopSlotMachineBackingTrack();
            m_oreEmitter.StartEmitter(m_oreReelController.GetReelResults(), m_quantityReelController.GetReelResults());
            m_slotMachineAudio.PlaySucessSound();
        }
    }

    public void ResetSlotMachine()
    {
        m_completedReelControllers = 0;
        m_oreReelController.ResetReelController();
        m_quantityReelController.ResetReelController();
    }

    public void StartSlideDownAnimation()
    {
        m_slotMachineStartSlideDownEvent.Invoke();
        m_animator.SetTrigger("Slide Down");
    }

    public void StartSlideUpAnimation()
    {
        m_handleAnimation.DeactivateHandleAnimation();
        m_animator.SetTrigger("Slide Down");
        m_slotMachineStartSlideUpEvent.Invoke();
    }

    /// <summary>
    /// Called when the slide-down finishes; it arms the lever and starts the handle sprite
    /// animation from the handle's current position.
    /// </summary>
    public void SlideDownComplete()
    {
        m_slotMachineInPositionEvent.Invoke();
        m_handleMovement.ActivateHandle(true);
        m_handleAnimation.ActivateHandleAnimation();
    }

   public void SlideUpComplete()
    {
        m_slotMachineFinshedEvent.Invoke();
        // Resetting before deactivation clears the completion count and reel results, so the next
        // run starts from zero.
        ResetSlotMachine();
        gameObject.SetActive(false);
    }
}

/*
 * Drives a background sunbeam effect: an Animator on this object gets Grow and Shrink triggers and
 * a Rotate bool, while Show and Hide switch the sprite renderers of this object and the static
 * sunbeam. Hiding also puts both sunbeams back to the static sunbeam's scale captured in Start and
 * then raises the finished event, so Start must have run before HideSunbeams is called.
 */
using System;
using UnityEngine;

[Serializable]
public class BackgroundFinishedEvent : UnityEngine.Events.UnityEvent { }

public class Scr_BackgroundSunbeam : MonoBehaviour {

    private Animator m_animator;
    private Vector3 m_sunbeamScale;

    public GameObject m_Staticsunbeam;
    public GameObject m_Rotatingsunbeam;

    public BackgroundFinishedEvent m_sunbeamsFinished;

    // Use this for initialization
    void Start () {
        m_animator = GetComponent<Animator>();
        m_sunbeamScale = m_Staticsunbeam.transform.localScale;
	}

    public void Grow()
    {
        m_animator.SetTrigger("Grow");
    }

    public void Shrink()
    {
        m_animator.SetTrigger("Shrink");
    }

    public void ShowSunbeams()
    {
        GetComponent<SpriteRenderer>().enabled = true;
        m_Staticsunbeam.GetComponent<SpriteRenderer>().enabled = true;
    }

    public void HideSunbeams()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        m_Staticsunbeam.GetComponent<SpriteRenderer>().enabled = false;
        m_Staticsunbeam.transform.localScale = m_sunbeamScale;
        // The rotating sunbeam is reset to the static sunbeam's starting scale, not to a scale of
        // its own.
        m_Rotatingsunbeam.transform.localScale = m_sunbeamScale;
        m_sunbeamsFinished.Invoke();
    }

    public void Rotate(bool rotate)
    {
        m_animator.SetBool("Rotate", rotate);
    }
}

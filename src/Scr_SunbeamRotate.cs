using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rotates the rectfield it's attached to by a specific amount every
/// x steps
/// </summary>
public class Scr_SunbeamRotate : MonoBehaviour
{
    public float m_rotAmount;
    public float m_steps;
    public Vector3 m_axis;

    private RectTransform m_transform;

    // Use this for initialization
    void Awake()
    {
       m_transform = gameObject.GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        // rotation.z is a quaternion component, not an angle. Every enable adds to m_rotAmount
        // again, so the speed can drift after repeated enables.
        m_rotAmount += (m_transform.rotation.z * m_axis.z);
        StartCoroutine("RotateImage");
    }

    private void OnDisable()
    {
        StopCoroutine("RotateImage");
    }

    IEnumerator RotateImage()
    {
        while(true)
        {
            // The rotation per step uses the frame deltaTime while the step period is m_steps, so
            // the real angular speed depends on the frame rate.
            m_transform.Rotate(m_axis, m_rotAmount * Time.deltaTime);
            yield return new WaitForSeconds(m_steps);
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks the lever sprite from how far the lever has moved, measured in squared distance.
/// </summary>
public class HandleMovementAnimation : MonoBehaviour {
    public Transform m_handleCollider;
    public Transform m_handleStop;
    public Sprite[] m_handleSprites;


    Image m_image;
    Vector3 m_handleStartPos;
    float m_handleMovementDistanceSqr;
    float m_handleMovementEp;
    bool m_enabled;

    void Start()
    {
        m_image = GetComponent<Image>();
    }

    void Update()
    {
        if(m_enabled)
        {
            // With 4 sprites and a squared travel of 400, each sprite covers 100; a squared
            // distance of 250 gives index 2. Reaching or overshooting the stop keeps the last sprite.
            int spriteIndex = Mathf.Min((int) Mathf.Floor((m_handleStartPos - m_handleCollider.position).sqrMagnitude / m_handleMovementEp), m_handleSprites.Length - 1);
            m_image.sprite = m_handleSprites[spriteIndex];
        }
    }

    public void ActivateHandleAnimation()
    {
        m_handleStartPos = m_handleCollider.position;
        m_handleMovementDistanceSqr = (m_handleStartPos - m_handleStop.position).sqrMagnitude;
        // Dividing by zero sprites leaves this infinite.
        m_handleMovementEp = m_handleMovementDistanceSqr / m_handleSprites.Length;

        m_enabled = true;
    }

    public void DeactivateHandleAnimation()
    {
        m_enabled = false;
    }
}

/*
 * Scrolls one reel icon down on each fixed step. Near the swap point it jumps back to the start
 * point and takes the next sprite from its Reel. Reel calls MoveStart and Stop, and Stop eases the
 * icon onto the center collider only if the two overlap.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class IconMove : MonoBehaviour
{
    #region variables
    public Sprite m_defaultSprite;
    public Reel m_reel;
    public BoxCollider2D m_centerCollider;
    public Transform m_startTransform;
    public Transform m_swapTransform;
    public float m_speed = 5;
    public float m_centeringSpeed = 1;
    BoxCollider2D m_boxCollider;
    Transform m_transform;
    Image m_image;

    float time;
    bool m_started;
    #endregion

    #region abilities
    void Awake()
    {
        m_transform = transform;
        m_image = GetComponent<Image>();
        m_boxCollider = GetComponent<BoxCollider2D>();
    }

    public void MoveStart()
    {
        m_started = true;
        StartCoroutine(Move());
    }


    public void Stop()
    {
        m_started = false;
        if(m_boxCollider.bounds.Intersects(m_centerCollider.bounds))
        {
            StartCoroutine(Center());
        }
    }

    #endregion

    #region coroutines


    public IEnumerator Center()
    {
        while((m_transform.position - m_centerCollider.transform.position).magnitude > m_centeringSpeed * Time.fixedDeltaTime)
        {
            transform.position = Vector3.Lerp(transform.position, m_centerCollider.transform.position, m_centeringSpeed * Time.fixedDeltaTime);
            yield return new WaitForFixedUpdate();
        }
    }

    public IEnumerator Move()
    {
        while (m_started)
        {
            Vector3 oldPos = m_transform.position;
            // Movement scales with screen height over 600 pixels, capped at 1.8; a 900 pixel
            // screen gives 1.5, and a 1200 pixel screen gives 1.8.
            float scale = Screen.height / 600f;

     
            if(scale >= 1.8f)
            {
                scale = 1.8f;
            }

            m_transform.position = oldPos + Vector3.down * (m_reel.m_reelSpeed + m_speed) * Time.fixedDeltaTime * scale;


            // The wrap threshold is one unscaled step, so the icon jumps back to the start once it
            // is within a step of the swap point. The NextSprite call here may slow the reel or
            // stop it.
            if((m_transform.position - m_swapTransform.position).magnitude < (m_reel.m_reelSpeed + m_speed) * Time.fixedDeltaTime)
            {
                m_transform.position = m_startTransform.position;
                m_image.sprite = m_reel.NextSprite();
            }


            yield return new WaitForFixedUpdate();

        }
    }

    public void ResetIcon()
    {
        m_image.sprite = m_defaultSprite;
    }

    #endregion
}

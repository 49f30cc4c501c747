/*
 * Staggers a drop animation for blocks laid out in rows. Each block's target height is its parent
 * row's sibling index, and its start delay is the block count of every earlier row plus its own
 * index in the row, times m_dropTimeSeconds. A static counter, shared by all instances, tracks the
 * drops still running, and the event fires when it reaches zero.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class Src_BlockDropEvent : UnityEngine.Events.UnityEvent { }

public class Scr_BlockDrop : MonoBehaviour {

    public float m_speed;
    public float m_dropTimeSeconds;
    public Src_BlockDropEvent m_blockDropEvent;

    private float m_yTarget;

    private void OnEnable()
    {
        int myIndex = transform.parent.GetSiblingIndex();
        m_yTarget = myIndex;
        float waitTime = 0.0f;

        for (int i = 0; i < myIndex; ++i)
        {
            // For example, with earlier rows holding 3 and 4 blocks and m_dropTimeSeconds of 0.1,
            // waitTime is 0.7 before this block's own index is added.
            waitTime += transform.parent.parent.GetChild(i).childCount * m_dropTimeSeconds;
        }

        m_yTarget = transform.parent.GetSiblingIndex();

        StartCoroutine(Drop(waitTime + transform.GetSiblingIndex() * m_dropTimeSeconds));
        ++CoroutineCount;

    }

    private static uint CoroutineCount = 0;

    IEnumerator Drop(float waitTime)
    {

        yield return new WaitForSeconds(waitTime);

        // Lerp moves a fixed fraction of the remaining gap each frame, and the loop stops once the
        // gap is within one step, so the block can end slightly short of the exact target.
        while (Mathf.Abs(transform.position.y - m_yTarget) > Time.fixedDeltaTime * m_speed)
        {

            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, m_yTarget, transform.position.z), Time.fixedDeltaTime * m_speed);

            yield return null;
        }

        --CoroutineCount;

        if (CoroutineCount <= 0)
        {
            m_blockDropEvent.Invoke();
        }

        yield break;
    }
}

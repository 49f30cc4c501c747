/*
 * Runs a lever as a state machine that starts disabled. ActivateHandle records the rest position
 * and makes the lever idle. A touch that begins on the handle's layer and then moves downward
 * switches it to pull, and it slides to the stop transform. It then eases back to the rest
 * position and disables itself. Pull and pulled events fire as the pull starts and as it reaches
 * the stop.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class HandleEvent: UnityEvent
{
}

public class MoveHandle : MonoBehaviour
{

    public Transform m_stopTransform;
    public HandleEvent m_handlePullEvent;
    public HandleEvent m_handlePulledEvent;
    enum HandleStates
    {
        HANDLE_GRAB, HANDLE_PULL, HANDLE_IDLE, HANDLE_RELEASE, HANDLE_DISABLED
    }
    int m_colLayer;
    Vector3 m_startPos;
    Vector3 m_curPos;
    Vector3 m_curVel;
    Collider2D m_collider;
    Transform m_rectTransform;
    HandleStates m_curState;
    float debugTimer;

    // Use this for initialization
    void Start()
    {
        m_curState = HandleStates.HANDLE_DISABLED;
        m_colLayer = gameObject.layer;
        m_rectTransform = transform;
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {
        if(m_curState == HandleStates.HANDLE_IDLE && Input.touchCount > 0)
        {
        
            Touch touch = Input.GetTouch(0);
            
            if (touch.phase == TouchPhase.Began)
            {

                // The overlap test masks to the handle's own layer only; m_curPos keeps the touch
                // start for judging drag direction.
                if ((m_collider = Physics2D.OverlapPoint(Input.GetTouch(0).position, 1 << m_colLayer)) != null)
                {
                    m_curPos = Input.GetTouch(0).position;
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {

                if ((m_collider = Physics2D.OverlapPoint(Input.GetTouch(0).position, 1 << m_colLayer)) != null)
                {
                    Vector3 vel = (Vector3)Input.GetTouch(0).position - m_curPos;
                    // Any downward component in the move, measured from where the touch began,
                    // starts the pull; an upward move leaves the handle idle.
                    if (Mathf.Sign(vel.y) == -1 )
                    {
                        m_curState = HandleStates.HANDLE_PULL;
                        m_handlePullEvent.Invoke();
                        vel.x = 0;
                        m_curVel = Vector3.down;
                    }
                }
            }
        }
        if(m_curState == HandleStates.HANDLE_PULL)
        {
            float scale = Screen.height / 600f;
            // Moves 500 units per second scaled by height/600; with a 0.02 s frame on a 1200 pixel
            // screen that is 20 units per frame.
            m_rectTransform.position = m_rectTransform.position + m_curVel * Time.deltaTime * 500 * scale;

            if((m_rectTransform.position - m_stopTransform.position).magnitude < Time.deltaTime * 500 * scale)
            {
                m_curState = HandleStates.HANDLE_RELEASE;
                m_handlePulledEvent.Invoke();
            }
        }
        if(m_curState == HandleStates.HANDLE_RELEASE)
        {
            m_rectTransform.position = Vector3.Lerp(m_rectTransform.position, m_startPos, Time.fixedDeltaTime * 5);
            // The release ends once within one lerp step, since a lerp alone only approaches the
            // rest position.
            if((m_rectTransform.position - m_startPos).magnitude <= Time.fixedDeltaTime * 5)
            {
                m_curState = HandleStates.HANDLE_DISABLED;
            }
        }

    }

    public void ActivateHandle(bool active)
    {
        // The current position becomes the rest position the release eases back to, so call this
        // while the handle is at rest.
        m_startPos = m_rectTransform.position;
        m_curState = active ? HandleStates.HANDLE_IDLE: HandleStates.HANDLE_DISABLED;
    }


    /// <summary>
    /// Skips the touch check and starts the pull directly; the pull event is not invoked here.
    /// </summary>
    public void DebugPullHandle()
    {
        m_curState = HandleStates.HANDLE_PULL;
        m_curVel = Vector3.down;
    }

}

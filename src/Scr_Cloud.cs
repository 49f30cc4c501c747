/*
 * Moves a cloud along a fixed, normalized direction at constant speed on each physics step. When
 * its box collider bounds leave the main camera's view, it jumps back to the spawn object's
 * position and reactivates every grandchild under its own transform.
 */
using UnityEngine;
using System;
using System.Collections;

public class Scr_Cloud : MonoBehaviour {

    public float m_speed;
    public Vector3 m_moveDirectionNorm;
    public GameObject m_spawnPos;

    private Vector3 m_startPos;
    private Plane[] m_frustumPlane;
    private BoxCollider m_boxCollider;

    // Use this for initialization
    void Awake () {
        m_startPos = m_spawnPos.transform.position;
        m_moveDirectionNorm.Normalize();
        m_boxCollider = GetComponent<BoxCollider>();
        // The frustum planes are computed once here, so later camera movement does not change the
        // visibility test.
        m_frustumPlane = GeometryUtility.CalculateFrustumPlanes(Camera.main);
    }

    void Start()
    {
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        while(true)
        {
            Vector3 newPos = transform.position + m_moveDirectionNorm * m_speed * Time.fixedDeltaTime;
            transform.position = newPos;
            
            if (!GeometryUtility.TestPlanesAABB(m_frustumPlane, m_boxCollider.bounds))
            {
                transform.position = m_spawnPos.transform.position;

                // GetComponentInChildren checks this object first, so this is the cloud's own
                // transform; the loop walks its children and then their children.
                Transform cloudPositionRoot = transform.GetComponentInChildren<Transform>();

                foreach(Transform t in cloudPositionRoot)
                {
                    for (int i = 0; i < t.childCount; ++i)
                    {
                        t.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }

            yield return new WaitForFixedUpdate();
        }
    }

}

/*
 * At start, places the left and right clouds along the directions from the world origin toward the
 * camera's top-left and top-right viewport points, at half the distance between the left anchor
 * and that corner point.
 */
using UnityEngine;

public class Scr_CloudManager : MonoBehaviour {

    public GameObject m_leftCloud;
    public GameObject m_rightCloud;

    public GameObject m_leftPos;
    public Camera m_camera;

    // Use this for initialization
    void Start () {

        // calculate left
        Vector3 normDir = m_camera.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, 0.0f));
        normDir = normDir.normalized;
        Vector3 finalPos = normDir * (m_leftPos.transform.position - m_camera.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, 0.0f))).magnitude * 0.5f;
        m_leftCloud.transform.position = finalPos;

        // calculate right
        normDir = m_camera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0.0f));
        normDir = normDir.normalized;
        // The right cloud's distance is also measured from m_leftPos.
        finalPos = normDir * (m_leftPos.transform.position - m_camera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0.0f))).magnitude * 0.5f;
        m_rightCloud.transform.position = finalPos;
    }

    // Update is called once per frame
    void Update () {
		
	}
}

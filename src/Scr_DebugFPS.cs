/*
 * Caps the frame rate at 60 and, about every half second, writes the rate of the current frame
 * alone (not an average) into the Text on the third child.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_DebugFPS : MonoBehaviour {

    private Text m_fpsTestBox;
    private float m_currentTime;

    void Awake()
    {
        m_fpsTestBox = GetComponent<RectTransform>().GetChild(2).GetComponent<Text>();
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update () {
        m_currentTime += Time.deltaTime;
        if (m_currentTime > 0.5f)
        {
            m_fpsTestBox.text = (1.0f / Time.deltaTime).ToString();
            m_currentTime = 0.0f;
        }
    }
}

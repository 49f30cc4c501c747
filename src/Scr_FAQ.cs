/*
 * Shows or hides all tooltip objects as a group and records that state, which IsFAQActive reports.
 */
using UnityEngine;

public class Scr_FAQ : MonoBehaviour {

    public GameObject[] m_tooltips;

    private bool m_isActive;

    public bool IsFAQActive()
    {
        return m_isActive;
    }

    public void HideFAQ()
    {
        m_isActive = false;
        for (int i = 0; i < m_tooltips.Length; ++i)
            m_tooltips[i].SetActive(false);
    }

    public void ShowFAQ()
    {
        m_isActive = true;
        for (int i = 0; i < m_tooltips.Length; ++i)
            m_tooltips[i].SetActive(true);
    }

}

/*
 * Drives the block tap animation and icon. Hit fires the Animator trigger Fist for a fist and Fire
 * for any other tool, and ToolChange shows the new tool's icon.
 */
using UnityEngine;
using UnityEngine.UI;
public class Scr_UI_BlockTap : MonoBehaviour
{
    public GameObject m_toolIcon;
    public GameObject m_fistIcon;

    Animator m_animator;

    private void Awake()
    {
        m_animator = GetComponent<Animator>();
    }
    
    public void Hit(Scr_Tool tool)
    {
        if(tool.IsFist)
            m_animator.SetTrigger("Fist");
        else
            m_animator.SetTrigger("Fire");
    }

    public void ToolChange(Scr_Tool tool)
    {
        m_toolIcon.GetComponent<Image>().sprite = tool.IconSprite;
    }
}

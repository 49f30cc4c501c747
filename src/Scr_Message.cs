/*
 * Fills a message panel's title and body text, then activates the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_Message : MonoBehaviour
{
    public Text m_title;
    public Text m_message;

    /// <summary>
    /// Only TUTORIAL_NOT_COMPLETE has text; any other message does nothing.
    /// </summary>
    public void ShowMessage(Message m)
    {
        if(m == Message.TUTORIAL_NOT_COMPLETE)
        {
            m_title.text = "No Tools Crafted!";
            m_message.text = "You have to craft your first tool before unlucking the Free Ore ability.";
            gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Shows the tutorial notice without needing a Message value; its body text contains a line
    /// break.
    /// </summary>
    public void ShowTutorialMessage()
    {
        m_title.text = "No Tools Crafted!";
        m_message.text = "You have to craft your first tool \n before unlocking the Free Ore ability.";
        gameObject.SetActive(true);
    }
}

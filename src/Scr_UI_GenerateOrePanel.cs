/*
 * Rewrites each active ore icon's count from Scr_OreInventory whenever the panel is enabled. Each
 * icon needs a Text on its third child.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_UI_GenerateOrePanel : MonoBehaviour
{
    public Scr_OreInventory m_oreInventory;

    private void OnEnable()
    {
        Scr_UI_OreIconType[] allIcons = GetComponentsInChildren<Scr_UI_OreIconType>();
        foreach (Scr_UI_OreIconType icon in allIcons)
        {
            int quantity = m_oreInventory.GetOreQuantity(icon.m_oreType);
            icon.GetComponent<RectTransform>().GetChild(2).GetComponent<Text>().text = quantity.ToString();
        }
    }
}

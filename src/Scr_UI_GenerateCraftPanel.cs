/*
 * Fills the crafting panel for a selected blueprint and carries out crafts. ToolIconSelected shows
 * ingredient sprites, have/need counts and stat letters, and stores how many copies the ore stock
 * allows. The craft buttons spend ore through Scr_OreInventory, add tools through
 * Scr_ToolInventory, then call ToolIconSelected again to refresh the panel. The first craft of a
 * blueprint raises m_newToolCrafted, and IsCraftable runs the same stock check without touching
 * the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Marked Serializable so the event can be wired up in the Unity inspector. It carries the crafted
/// blueprint.
/// </summary>
[System.Serializable]
public class Src_NewToolEvent : UnityEvent<Scr_ToolCraftBlueprint>
{

}

public class Scr_UI_GenerateCraftPanel : MonoBehaviour
{
    public Scr_OreInventory m_oreInventory;
    public Scr_ToolInventory m_toolInventory;
    public Text m_toolTitle;
    public Image m_ingredientImage1;
    public Image m_ingredientImage2;
    public Image m_ingredientImage3;
    public Text m_ingredientAmount1;
    public Text m_ingredientAmount2;
    public Text m_ingredientAmount3;
    public Text m_statLetterPower;
    public Text m_statLetterGather;
    public Text m_statLetterDurability;
    public Button m_craftButton;
    public Button m_craftAllButton;
    public Text m_craftAllButtonText;
    public Sprite[] m_ingredientSprites;

    public Src_NewToolEvent m_newToolCrafted;

    Scr_ToolCraftBlueprint m_currentBlueprint;
    /// <summary>
    /// Number of copies of the current blueprint the stock covers. Each ToolIconSelected recomputes
    /// it, and craft all uses it as its repeat count.
    /// </summary>
    int m_lowestCraftAmount;

    public void ToolIconSelected(Scr_ToolCraftBlueprint toolblueprint)
    {
        // The title's parent holds the detail view, so selecting any icon makes it visible.
        m_toolTitle.transform.parent.gameObject.SetActive(true);
        m_currentBlueprint = toolblueprint;
        m_toolTitle.text = m_currentBlueprint.m_toolName;
        // The stat letters are stored as numbers and cast to char for display.
        m_statLetterPower.text = "" + (char)m_currentBlueprint.m_powerLetter;
        m_statLetterGather.text = "" + (char)m_currentBlueprint.m_gatherLetter;
        m_statLetterDurability.text = "" + (char)m_currentBlueprint.m_durabilityLetter;
        // Sprites are indexed by the ingredient value minus one, so value 1 uses element 0. The
        // first ingredient is shown without a None check.
        m_ingredientImage1.sprite = m_ingredientSprites[(int)m_currentBlueprint.m_FirstIngrediant - 1];
        int amount = m_oreInventory.GetOreQuantity(m_currentBlueprint.m_FirstIngrediant);
        // Example: 7 ore with 3 needed gives 2 crafts.
        int maxCraft = (int)Mathf.Floor(amount / m_currentBlueprint.FirstIngrediantAmount);
        m_lowestCraftAmount = maxCraft;
        // The shown amount is capped at the need, so 7 ore needing 3 reads 3/3 while 2 ore reads
        // 2/3.
        if(amount > m_currentBlueprint.FirstIngrediantAmount)
        {
            amount = m_currentBlueprint.FirstIngrediantAmount;
        }
        string sText = amount + "/" + m_currentBlueprint.FirstIngrediantAmount.ToString();
        m_ingredientAmount1.text = sText;
        
        if (m_currentBlueprint.m_SecondIngrediant != BlockLoot.None)
        {
            m_ingredientImage2.gameObject.SetActive(true);
            m_ingredientAmount2.gameObject.SetActive(true);
            m_ingredientImage2.sprite = m_ingredientSprites[(int)m_currentBlueprint.m_SecondIngrediant - 1];
            amount = m_oreInventory.GetOreQuantity(m_currentBlueprint.m_SecondIngrediant);
            maxCraft = (int)Mathf.Floor(amount / m_currentBlueprint.SecondIngrediantAmount);
            // The lowest count over all shown ingredients wins: 2 from the first ingredient and 1
            // from the second leaves 1.
            if (maxCraft < m_lowestCraftAmount)
            {
                m_lowestCraftAmount = maxCraft;
            }
            if(amount > m_currentBlueprint.SecondIngrediantAmount)
            {
                amount = m_currentBlueprint.SecondIngrediantAmount;
            }
            sText = amount + "/" + m_currentBlueprint.SecondIngrediantAmount.ToString();
            m_ingredientAmount2.text = sText;
        }
        else
        {
            m_ingredientImage2.gameObject.SetActive(false);
            m_ingredientAmount2.gameObject.SetActive(false);
        }

        if (m_currentBlueprint.m_ThirdIngrediant != BlockLoot.None)
        {
            m_ingredientImage3.gameObject.SetActive(true);
            m_ingredientAmount3.gameObject.SetActive(true);
            m_ingredientImage3.sprite = m_ingredientSprites[(int)m_currentBlueprint.m_ThirdIngrediant - 1];
            amount = m_oreInventory.GetOreQuantity(m_currentBlueprint.m_ThirdIngrediant);
            maxCraft = (int)Mathf.Floor(amount / m_currentBlueprint.ThirdIngrediantAmount);
            if (maxCraft < m_lowestCraftAmount)
            {
                m_lowestCraftAmount = maxCraft;
            }
            if (amount > m_currentBlueprint.ThirdIngrediantAmount)
            {
                amount = m_currentBlueprint.ThirdIngrediantAmount;
            }
            sText = amount + "/" + m_currentBlueprint.ThirdIngrediantAmount.ToString();
            m_ingredientAmount3.text = sText;
        }
        else
        {
            m_ingredientAmount3.gameObject.SetActive(false);
            m_ingredientImage3.gameObject.SetActive(false);
        }

        // Craft needs one copy covered. Craft all needs at least two, so with a total of 1 it
        // stays disabled under its default label.
        if (m_lowestCraftAmount > 0)
        {
            m_craftButton.interactable = true;
        }
        else
        {
            m_craftButton.interactable = false;
        }
        if (m_lowestCraftAmount > 1)
        {
            m_craftAllButton.interactable = true;
            // Example: a total of 3 labels the button "Craft 3".
            m_craftAllButtonText.text = "Craft " + m_lowestCraftAmount;
        }
        else
        {
            m_craftAllButton.interactable = false;
            m_craftAllButtonText.text = "Craft All";
        }
    }

    public void OnCraftButtonPressed()
    {
        // Read before AddTools sets the crafted flag, otherwise the first craft would look like a
        // repeat.
        bool firstTimeCraft = false;
        if (!m_toolInventory.HasCraftBefore(m_currentBlueprint))
        {
            firstTimeCraft = true;
        }

        // No stock check happens here; the button's interactable state from ToolIconSelected is
        // what stops crafting without ore. All three ingredients are removed, even one that is
        // None.
        m_oreInventory.RemoveOreQuantity(m_currentBlueprint.m_FirstIngrediant, m_currentBlueprint.FirstIngrediantAmount);
        m_oreInventory.RemoveOreQuantity(m_currentBlueprint.m_SecondIngrediant, m_currentBlueprint.SecondIngrediantAmount);
        m_oreInventory.RemoveOreQuantity(m_currentBlueprint.m_ThirdIngrediant, m_currentBlueprint.ThirdIngrediantAmount);
        m_toolInventory.AddTools(m_currentBlueprint, 1);
        // Recomputes the counts and buttons from the reduced stock.
        ToolIconSelected(m_currentBlueprint);

        if (firstTimeCraft)
        {
            m_newToolCrafted.Invoke(m_currentBlueprint);
        }
    }

    public void OnCraftAllButtonPressed()
    {
        bool firstTimeCraft = false;
        if (!m_toolInventory.HasCraftBefore(m_currentBlueprint))
        {
            firstTimeCraft = true;
        }

        // Example: a total of 3 removes each ingredient's amount three times, then adds three
        // tools in one AddTools call.
        for (int a = 0; a < m_lowestCraftAmount; a++)
        {
            m_oreInventory.RemoveOreQuantity(m_currentBlueprint.m_FirstIngrediant, m_currentBlueprint.FirstIngrediantAmount);
            m_oreInventory.RemoveOreQuantity(m_currentBlueprint.m_SecondIngrediant, m_currentBlueprint.SecondIngrediantAmount);
            m_oreInventory.RemoveOreQuantity(m_currentBlueprint.m_ThirdIngrediant, m_currentBlueprint.ThirdIngrediantAmount);
        }
        m_toolInventory.AddTools(m_currentBlueprint, m_lowestCraftAmount);
        ToolIconSelected(m_currentBlueprint);

        if (firstTimeCraft)
        {
            m_newToolCrafted.Invoke(m_currentBlueprint);
        }
    }

    /// <summary>
    /// Uses the same stock rule as ToolIconSelected, without the UI. Stock equal to the need counts
    /// as enough, and the second and third ingredients are skipped when None.
    /// </summary>
    public bool IsCraftable(Scr_ToolCraftBlueprint blueprint)
    {
        int amount = m_oreInventory.GetOreQuantity(blueprint.m_FirstIngrediant);
        if (amount < blueprint.FirstIngrediantAmount)
            return false;
        if (blueprint.m_SecondIngrediant != BlockLoot.None)
        {
            amount = m_oreInventory.GetOreQuantity(blueprint.m_SecondIngrediant);
            if (amount < blueprint.SecondIngrediantAmount)
                return false;
        }
        if (blueprint.m_ThirdIngrediant != BlockLoot.None)
        {
            amount = m_oreInventory.GetOreQuantity(blueprint.m_ThirdIngrediant);
            if (amount < blueprint.ThirdIngrediantAmount)
                return false;
        }
        return true;
    }

}

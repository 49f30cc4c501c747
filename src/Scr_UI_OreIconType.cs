/*
 * Attaches one BlockLoot value to a UI game object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_UI_OreIconType : MonoBehaviour {
    public BlockLoot m_oreType;
}

/*
 * Keeps one of several crafting grids visible and forwards refresh and clear requests to that
 * grid's Scr_UI_CraftGridRefresh. Show switches grids and stores the choice in m_default, which
 * OnEnable restores whenever the object is enabled again.
 */
using UnityEngine;
using UnityEngine.UI;


public class Scr_GridSwapper : MonoBehaviour
{
    // default index!
    public int m_default;
    public GridLayoutGroup[] m_grids;
    Scr_UI_CraftGridRefresh[] m_gridRefreshComponent;
    
    /// <summary>
    /// Calls Init on each grid's refresh component once and caches the components by grid index, so
    /// m_gridRefreshComponent[i] matches m_grids[i].
    /// </summary>
    void Awake()
    {
        m_gridRefreshComponent = new Scr_UI_CraftGridRefresh[m_grids.Length];

        for(int i = 0; i < m_grids.Length; ++i)
        {
            m_grids[i].gameObject.GetComponent<Scr_UI_CraftGridRefresh>().Init();
            m_gridRefreshComponent[i] = m_grids[i].gameObject.GetComponent<Scr_UI_CraftGridRefresh>();
        }
    }

    void OnEnable()
    {
       // initialize them all to off
       for(int i = 0; i < m_grids.Length; ++i)
       {
           m_grids[i].gameObject.SetActive(false);
       } 

        // set the default one to on
        m_grids[m_default].gameObject.SetActive(true);
    }

    public void Show(int index)
    {
        for(int i = 0; i < m_grids.Length; ++i)
        {
            m_grids[i].gameObject.SetActive(false);
        }

        m_grids[index].gameObject.SetActive(true);
        m_default = index;
    }

    /// <summary>
    /// Only records the index; the visible grid changes at the next OnEnable or RefreshGrids, where
    /// an index outside m_grids throws.
    /// </summary>
    public void SetDefault(int index)
    {
        m_default = index;
    }

    public void RefreshGrids()
    {
        for(int i = 0; i < m_grids.Length; ++i)
        {
            m_grids[i].gameObject.SetActive(i == m_default);
        }
        m_gridRefreshComponent[m_default].RefreshAvailableCraftIcons();
    }

    public void ClearGrids()
    {
        m_gridRefreshComponent[m_default].DisableCraftSlots();
    }
}

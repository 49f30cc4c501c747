/*
 * Builds a random level by walking the layers in array order and restyling or switching off each
 * child block. GenerateLevel picks a soil depth and a cut-off layer; layers before the soil depth
 * get minerals, stone or a soil look, the layer at that depth gets the chosen soil, and later
 * layers get only wood or are emptied. BlockSwap copies a prefab's look and stats onto a block,
 * and MineralRoller picks a mineral prefab from weighted ranges. Removed blocks and layers are
 * reported to their Scr_Layer and to m_level before being deactivated.
 */
using UnityEngine;

public class Scr_RandomLevel : MonoBehaviour
{
    [Range(0f, 100f)]
    public float m_woodChance = 50f;
    [Range(0f, 100f)]
    public float m_blockStayOnChance = 50f;
    [Range(0f, 100f)]
    public float m_mineralChance = 50f;
    [Range(0f, 100f)]
    public float m_stoneChance = 50f;

    public int m_lessBlockPerLayerChance = 5;

    public int m_minSoilLayer = 1;
    public int m_maxSoilLayer = 3;

    public int m_maxMineralCount = 2;
    public int m_maxStoneCount = 6;
    public int m_maxWoodPerLayerCount = 2;

    public bool m_sameMineral;

    public Scr_Block[] m_prefabBlocks;

    public Scr_Layer[] m_layers;

    public Scr_Level m_level;
    public bool m_switchOffBlocks = true;

    /// <summary>
    /// Holds the inspector value of m_maxStoneCount because GenerateLevel overwrites that field on
    /// every call; restoring from here keeps the mineral bonus from piling up, so 6 stone and 2
    /// minerals give 8 on each run rather than 8, then 10. If GenerateLevel runs before Start, this
    /// is still 0.
    /// </summary>
    int m_stoneCount;

    void Start()
    {
        m_stoneCount = m_maxStoneCount;
    }

    public void GenerateLevel()
    {
        int layerCount = 0;
        // The int overload of Random.Range excludes its upper bound, hence the +1: with 1 and 3,
        // soilLayer is 1, 2 or 3. layerBreakPoint likewise falls between soilLayer and
        // m_layers.Length inclusive.
        int soilLayer = Random.Range(m_minSoilLayer, m_maxSoilLayer + 1);
        int layerBreakPoint = Random.Range(soilLayer, m_layers.Length + 1);

        m_maxStoneCount = m_stoneCount;
        // Minerals and stone share currentStoneNumber, so the stone cap is raised by the mineral
        // cap; the defaults give a combined limit of 8.
        m_maxStoneCount += m_maxMineralCount;

        int currentStoneNumber = 0;
        int currentWoodPerLayerNumber = 0;
        bool firstBlock = true;

        // Only prefabs 0 to 3 can be the soil; its BlockLoot is later compared with Mud and Sand.
        Scr_Block soilBlock = m_prefabBlocks[Random.Range(0, 4)];
        Scr_Block tempBlock = MineralRoller();

        foreach (Scr_Layer l in m_layers)
        {
            currentWoodPerLayerNumber = 0;
            foreach (Scr_Block b in l.GetComponentsInChildren<Scr_Block>())
            {
                // ranNum lowers the stay-on threshold by up to m_lessBlockPerLayerChance; with
                // defaults 50 and 5, a ranNum of 3 removes the block when the 0..100 roll is above
                // 47, which is 53 of 101 outcomes.
                int ranNum = Random.Range(0, m_lessBlockPerLayerChance + 1);

                // The first block visited is never removed by this roll; once one block is kept,
                // firstBlock stays false for all later layers.
                if (Random.Range(0, 101) > m_blockStayOnChance - ranNum && m_switchOffBlocks && !firstBlock)
                {
                    l.OnBlockDestroy(b, 0);
                    b.gameObject.SetActive(false);
                    continue;
                }
                firstBlock = false;
                // Mineral is tried first, then stone, then the soil look: Mud soil uses prefab 2,
                // Sand uses the soil prefab itself, and any other soil leaves the block as it was.
                if (layerCount < soilLayer)
                {
                    if (currentStoneNumber < m_maxMineralCount && Random.Range(0, 101) <= m_mineralChance)
                    {
                        // tempBlock is rolled once before the loop; with m_sameMineral every
                        // mineral uses that prefab, otherwise a new one is rolled after each
                        // placement.
                        BlockSwap(b, tempBlock);
                        if (!m_sameMineral)
                        {
                            tempBlock = MineralRoller();
                        }                                
                        currentStoneNumber++;
                    }
                    else if (currentStoneNumber < m_maxStoneCount && Random.Range(0, 101) <= m_stoneChance)
                    {
                        BlockSwap(b, m_prefabBlocks[5]);
                        currentStoneNumber++;
                    }
                    else if (soilBlock.BlockLoot == BlockLoot.Mud)
                    {
                        BlockSwap(b, m_prefabBlocks[2]);
                    }
                    else if (soilBlock.BlockLoot == BlockLoot.Sand)
                    {
                        BlockSwap(b, soilBlock);
                    }
                }
                else if (layerCount == soilLayer)
                {
                    BlockSwap(b, soilBlock);
                }
                else
                {
                    // The wood counter starts again for each layer, so m_maxWoodPerLayerCount caps
                    // wood per layer. It also grows for switched-off blocks.
                    if (Random.Range(0, 101) <= m_woodChance && currentWoodPerLayerNumber < m_maxWoodPerLayerCount)
                    {
                        BlockSwap(b, m_prefabBlocks[4]);
                    }
                    else if (!m_switchOffBlocks)
                    {
                        BlockSwap(b, m_prefabBlocks[4]);
                    }
                    else
                    {
                        l.OnBlockDestroy(b, 0);
                        b.gameObject.SetActive(false);
                    }
                    currentWoodPerLayerNumber++;
                }
            }

            layerCount++;
            // layerCount has already been incremented, so the loop starts at the next layer; if
            // this layer ended with no active blocks, every later layer is reported and
            // deactivated and generation stops.
            if (l.ActiveBlocks <= 0)
            {
                for (int i = layerCount; i < m_layers.Length; i++)
                {
                    m_level.OnLayerDestroyed(m_layers[i]);
                    m_layers[i].gameObject.SetActive(false);
                }
                return;
            }
            // With 5 layers and a break point of 3, layers 3 and 4 are removed; if layerBreakPoint
            // equals m_layers.Length the loop removes nothing.
            if (layerCount >= layerBreakPoint && m_switchOffBlocks)
            {
                for (int i = layerCount; i < m_layers.Length; i++)
                {
                    m_level.OnLayerDestroyed(m_layers[i]);
                    m_layers[i].gameObject.SetActive(false);
                }
                break;
            }
        }
    }

    void BlockSwap(Scr_Block b, Scr_Block swap)
    {       
        //mesh renderer
        b.gameObject.GetComponent<MeshRenderer>().material = swap.gameObject.GetComponent<MeshRenderer>().sharedMaterial;
        //mesh filter
        b.gameObject.GetComponent<MeshFilter>().mesh = swap.gameObject.gameObject.GetComponent<MeshFilter>().sharedMesh;
        //rotation
        b.transform.rotation = new Quaternion();
        b.transform.Rotate(-90,0,0,Space.World);
        //block Loot
        b.BlockLoot = swap.BlockLoot;
        //block type
        b.BlockType = swap.BlockType;
        //block particle color
        b.m_particleColor = swap.m_particleColor;
        //swap bH
        b.m_startingHitPoints = swap.m_startingHitPoints;
        b.ResetHitPoints();
        //swap decals
        b.m_decals = swap.m_decals;

        //sound swap
        b.GetComponent<Scr_BlockAudio>().m_hitSoundClip = swap.GetComponent<Scr_BlockAudio>().m_hitSoundClip;
        b.GetComponent<Scr_BlockAudio>().m_destorySoundClip = swap.GetComponent<Scr_BlockAudio>().m_destorySoundClip;      
    }

    Scr_Block MineralRoller()
    {
        // Same cumulative ranges as the block roller but mapped to prefabs 13 down to 6, with the
        // bands widening from 7.04 for index 13 to 17.16 for index 6; a draw of 50.0 lands between
        // 47.60 and 61.64 and returns index 8.
        float ranRange = Random.Range(0.00f, 94.40f);
        if (ranRange <= 7.04f)
            return m_prefabBlocks[13];
        else if (ranRange <= 14.84f)
            return m_prefabBlocks[12];
        else if (ranRange <= 24.20f)
            return m_prefabBlocks[11];
        else if (ranRange <= 35.12f)
            return m_prefabBlocks[10];
        else if (ranRange <= 47.60f)
            return m_prefabBlocks[9];
        else if (ranRange <= 61.64f)
            return m_prefabBlocks[8];
        else if (ranRange <= 77.24f)
            return m_prefabBlocks[7];
        else if(ranRange <= 94.40f)
            return m_prefabBlocks[6];
        else
            return m_prefabBlocks[5];
    }
}

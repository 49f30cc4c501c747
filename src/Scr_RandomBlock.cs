/*
 * Gives its block a random look and stats each time the object is enabled. OnEnable draws a prefab
 * with MineralRoller, and BlockSwap copies that prefab's material, mesh, particle colour, loot,
 * type, hit points, decals and hit and destroy sounds onto the local Scr_Block, so both objects
 * need a MeshRenderer, MeshFilter and Scr_BlockAudio.
 */
using UnityEngine;

public class Scr_RandomBlock : MonoBehaviour
{
    public Scr_Block[] m_prefabBlocks;
    Scr_Block m_block;

    void OnEnable()
    {
        Scr_Block tempBlock = MineralRoller();
        Debug.Log(tempBlock.name);
        BlockSwap(gameObject.GetComponent<Scr_Block>(), tempBlock);
    }

    void BlockSwap(Scr_Block b, Scr_Block swap)
    {
        //mesh renderer
        b.gameObject.GetComponent<MeshRenderer>().material = swap.gameObject.GetComponent<MeshRenderer>().sharedMaterial;
        //mesh filter
        b.gameObject.GetComponent<MeshFilter>().mesh = swap.gameObject.gameObject.GetComponent<MeshFilter>().sharedMesh;
        //Particle color
        b.m_particleColor = swap.m_particleColor;
        //rotation
        b.transform.rotation = new Quaternion();
        // The old rotation is discarded before the world-space -90 degree turn about X, so earlier
        // rotations don't carry over.
        b.transform.Rotate(-90, 0, 0, Space.World);
        //block loot
        b.BlockLoot = swap.BlockLoot;
        //block type
        b.BlockType = swap.BlockType;
        //swap bH
        b.m_startingHitPoints = swap.m_startingHitPoints;
        // Called only after m_startingHitPoints is copied, so it sees the new prefab's value.
        b.ResetHitPoints();
        //swap decals
        b.m_decals = swap.m_decals;

        //sound swap
        b.GetComponent<Scr_BlockAudio>().m_hitSoundClip = swap.GetComponent<Scr_BlockAudio>().m_hitSoundClip;
        b.GetComponent<Scr_BlockAudio>().m_destorySoundClip = swap.GetComponent<Scr_BlockAudio>().m_destorySoundClip;
    }

    Scr_Block MineralRoller()
    {
        // The thresholds are cumulative over 0 to 94.40; a draw of 30.0 passes 7.04, 14.84 and
        // 24.20 and stops at 35.12, returning index 3. Indices 0 to 7 can be returned, so
        // m_prefabBlocks needs at least eight entries.
        float ranRange = Random.Range(0.00f, 94.40f);
        if (ranRange <= 7.04f)
            return m_prefabBlocks[0];
        else if (ranRange <= 14.84f)
            return m_prefabBlocks[4];
        else if (ranRange <= 24.20f)
            return m_prefabBlocks[7];
        else if (ranRange <= 35.12f)
            return m_prefabBlocks[3];
        else if (ranRange <= 47.60f)
            return m_prefabBlocks[5];
        else if (ranRange <= 61.64f)
            return m_prefabBlocks[6];
        else if (ranRange <= 77.24f)
            return m_prefabBlocks[2];
        else
            return m_prefabBlocks[1];
    }
}

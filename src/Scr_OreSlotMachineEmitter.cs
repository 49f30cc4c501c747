/// <summary>
/// Scr_OreSlotMachineEmitter
/// 
/// This script is used to spawn loot particles at the screen, targeting the 
/// OreInventory UI. The screen is in 3D, it's an plane facing the camera.
/// </summary>

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Scr_OreSlotMachineEmitter : MonoBehaviour {
    #region public variables
    public Scr_OreInventory m_oreInv;                   // pointer to the player OreInventory
    public Scr_Block[] m_blockTemplates;                // block templates -> pipes
    public float m_spawnTime;                           // time to spawn each particle

    public Vector3 m_spawnDirection;                    //direction which the particles will be spawned

    /// <summary>
    /// Event for when the player completed the minigame and the emittion is started events
    /// </summary>
    //OreEmittion
    public OreEmitEvent m_oreEmitStarted;
    public OreEmitEvent m_oreEmitFinished;
    public OreEmitEvent m_oreEmitSingleStarted;
    #endregion

    #region private variables
	private int[] m_quantitys;
    private Scr_LootParticlePool m_pool;                        // pointer the the loot pool
    private MeshFilter[] m_meshFilters;                         // mesh filters of the block templates
    private MeshRenderer[] m_meshRenderers;                     // mesh renderers of the block templates
    private Vector3 m_target;                                   // pix position of the OreTab Button
    private int m_emitFinishedCount;                    // holds the count that a lootParticle have ended UI moviment -> needs to be 0 before we unlock the player
    #endregion

    #region Setup functions
    // Use this for initialization
    void Awake () {
		// One slot per Quantity enum value, so the table grows with the enum; slots not assigned
		// below stay 0 and spawn nothing.
		m_quantitys = new int[Enum.GetValues (typeof(Quantity)).Length];

		// The values are particle counts and ore amounts, indexed by Quantity. A slot for a new
		// enum member must be filled here or it yields zero ore.
		m_quantitys [(int)Quantity.Five] = 5;
		m_quantitys [(int)Quantity.Ten] = 10;
		m_quantitys [(int)Quantity.Fithteen] = 15;
		m_quantitys [(int)Quantity.TwentyFive] = 25;
		m_quantitys [(int)Quantity.Fifty] = 50;
		m_quantitys [(int)Quantity.OneHundred] = 100;                                  // try to find the loot pool

        // The pool is looked up by object name, so the scene must hold an object called
        // "LootParticlePool" with a Scr_LootParticlePool on it before Awake runs.
        m_pool = GameObject.Find("LootParticlePool").GetComponent<Scr_LootParticlePool>(); 
        
        // cache all block templates///
        m_meshFilters = new MeshFilter[m_blockTemplates.Length];                                                // alloc an array for the mesh filters
        // Templates are cached by index, and SpawnSingleLoot indexes these arrays by BlockLoot
        // value. So m_blockTemplates must be ordered to match that enum.
        for( int i = 0; i < m_meshFilters.Length; i ++)  m_meshFilters[i] = m_blockTemplates[i].GetComponent<MeshFilter>();     // each mesh filter

        m_meshRenderers = new MeshRenderer[m_blockTemplates.Length];                                            // alloc an array for the mesh renderers
        for (int i = 0; i < m_meshRenderers.Length; i++) m_meshRenderers[i] = m_blockTemplates[i].GetComponent<MeshRenderer>();       // each mesh renderer
    }
    #endregion

    #region Running
    /// <summary>
    /// Start the particle emittor, starts the particles using the types given
    /// Each point on the arrays are an particle to spawn
    /// </summary>
    /// <param name="lootTypes">Types of the particles to spawn</param>
    /// <param name="quantitys">Qunatity of each type to spawn</param>
	public void StartEmitter(List<int> lootTypes, List<int> quantitys)                // start spawing the filters
    {
        // fetch pos of the OreTab
        m_target = Camera.main.ScreenToWorldPoint(GameObject.Find("OreTab").gameObject.GetComponent<RectTransform>().position);

		// Raised before any ore is added or any particle is spawned, so listeners see the start
		// before the first single-emit event.
		m_oreEmitStarted.Invoke ();			// near the end of the minigame

        // The counter is reset per call. Starting a second emitter while one runs would mix both
        // counts and could end the wait early.
        m_emitFinishedCount = 0;
        for (int i = 0; i < lootTypes.Count; i++)
        {
            // Loot type and quantity index are both shifted by one here. For example, a loot type
            // of 0 with quantity index 1 adds BlockLoot 1 using m_quantitys[2] (15 if Fithteen sits
            // at 2). The ore is credited at once, before any particle arrives.
            m_oreInv.AddOre((BlockLoot)(lootTypes[i] + 1), m_quantitys[quantitys[i] + 1]);                                                //add the ores to the player
            // The mesh uses the unshifted loot type, while the count uses the same shifted
            // quantity as the inventory. Each stream starts 0.2 s after the previous one, so with
            // 3 types they start at 0, 0.2 and 0.4 s.
            StartCoroutine(SpawnSingleLoot((BlockLoot)lootTypes[i], m_quantitys[quantitys[i] + 1], 0.2f * i));       //start the emittion
        }

        // Pass the number of streams, not particles. Each SpawnSingleLoot adds one to the counter
        // when its loop ends.
        StartCoroutine(WaitingForEmittions(lootTypes.Count));     //wait fot all the emittions
    }

	/// <summary>
	/// Spawns the single loot.
	/// will spawn "quanity" amount of loot type "blockType".
	/// </summary>
	/// <returns>waits for the loot to be initiated</returns>
	/// <param name="blockType">Block type.</param>
	/// <param name="quanity">Quanity.</param>
	/// <param name="startTime">Start time of this spawn event</param>
    public IEnumerator SpawnSingleLoot(BlockLoot blockType, int quanity, float startTime)                                    // spawn a single loot particle coroutine
    {
        // A startTime of 0 still waits at least until the next frame.
        yield return new WaitForSeconds(startTime);                                                         // wait a while before starting the emittion

        for (int i = 0; i < quanity; i++)                                                                   // spawn "quanity" particles
        {
            Scr_LootParticleGather lp = m_pool.AllocateParticle();                                          // alloc one particle
            // A failed allocation is skipped, not retried. That particle is lost, but the loop
            // still counts toward quanity and the stream still finishes.
            if (!lp)                                                                                        // if there's no particle
            {
                yield return null;                                                                          // wait a frame and skip this particle
                continue;
            }

            // Every particle gets the same mass and speed; only the launch angle varies.
            lp.m_particleMass = 3.5f;
            lp.m_speed = 61f;
            // set the particle mesh
            lp.Meshfliter.sharedMesh = m_meshFilters[(int)blockType].sharedMesh;

            // set the particle material
            lp.MeshRenderer.material = m_meshRenderers[(int)blockType].sharedMaterial;

            GameObject lootParticle = lp.gameObject;                                                        // get the particle game object
            lootParticle.SetActive(true);                                                                   // activate it

            // from center of the main camera:
			Ray ray = Camera.main.ScreenPointToRay(GetComponent<RectTransform>().position);                           // ray from the center of the camera
            /// spawn the particle
            lootParticle.transform.position = ray.origin + ray.direction.normalized * 50f;

			// the particles will be spawned going a little down to the ore btn
			float randAngle = UnityEngine.Random.Range(95, 110);		// choosen angle the particle will be spawned in
			// 95–110° points just past straight up, slightly to the left. Cos is small and
			// negative, so the particle rises and drifts left before heading to the target.
			Vector3 v = new Vector3(Mathf.Cos(randAngle * Mathf.Deg2Rad), Mathf.Sin(randAngle * Mathf.Deg2Rad), 0);// unity vector reperesenting the angle

			lp.Velocity = v;		// set random velocity
            // The OreTab point worked out in StartEmitter.
            lp.TargetPosition = m_target;
            lp.Play();                                                                                      // play it!

			m_oreEmitSingleStarted.Invoke ();												// particle game started
			// The gap between particles is between m_spawnTime and twice that. A stream of 10 with
			// m_spawnTime 0.1 therefore lasts roughly 1 to 2 s.
			yield return new WaitForSeconds (UnityEngine.Random.Range (m_spawnTime, m_spawnTime*2));    // wait for spawn the next loop particle
        }

        // Counted only when spawning ends, not when the particles land. A quanity of 0 or less
        // finishes right after the start delay.
        m_emitFinishedCount++;                                                          // one more emittion finished
    }

    /// <summary>
    /// Waits until all emittions are finished and finish the emittions event
    /// </summary>
    /// <returns>Empty cooroutine</returns>
    /// <param name="emittions">Number of emittions to finish before ending this method and calling the end emittions event</param>
    public IEnumerator WaitingForEmittions(int emittions)                                   // wait for all emittions
    {
        // Polled once per frame. If no loot types were given, emittions is 0 and the finished
        // event fires on the first frame.
        while(m_emitFinishedCount < emittions)                  // while there are emittions running
        {
            yield return null;                                  // wait
        }

        m_oreEmitFinished.Invoke();                             // invoke event method: all the emittions have finished
    }
    #endregion
}

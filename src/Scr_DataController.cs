using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;

/// <summary>
/// Everything written to GameData.dat by BinaryFormatter; renaming or retyping fields can make
/// older save files fail to deserialize.
/// </summary>
[Serializable]
public class GameData
{
    //////////////////////////////
    //      SOUND SETTINGS      //
    //////////////////////////////
    public bool sound_soundFX;
    public bool sound_musicFx;

    //////////////////////////////
    //       GAME VALUES        //
    //////////////////////////////
    // game level
    public int game_level;
    // tool inventory for crafted tools with there current durability
    public Dictionary<int, int> game_toolInventory;
    // Dictionary with tool ids for tools that can still be crafted
    public Dictionary<int, bool> game_uncraftedTools;
    // unviewed crafted tools
    public Dictionary<int, bool> game_unviewedTools;
    // each tool ID holes the value off the current durability for than tool
    public Dictionary<int, int> game_toolDurability;
    // amout of ore gather
    public Dictionary<int, int> game_oreInventory;

    //////////////////////////////
    //      PLAYER VALUES       //
    //////////////////////////////

    // tools curently equiped
    public int player_currentPickaxe;
    public int player_currentPickaxe_TapDurabilty;
    public int player_currentSpade;
    public int player_currentSpade_TapDurabilty;
    public int player_currentAxe;
    public int player_currentAxe_TapDurabilty;
    // blocks destoryed
    public int player_runningDestoryedBlockCount;
    // fist hits on blocks
    public int player_blocks_punched;

    //////////////////////////////
    //        DATA TIME         //
    //////////////////////////////

    public System.DateTime date;

    //////////////////////////////
    // TUTORIAL (TUTORIAL STATE)//
    //////////////////////////////

    public bool play_tutorial;
    public int tutorial_craft_step;

    //////////////////////////////
    // GOOGLE PLAY (LOGIN STATE)//
    //////////////////////////////

    public bool google_play_login_canceled;
}

/// <summary>
/// Saves and loads game state in one binary file under persistentDataPath, and starts the game once
/// loading has finished.
/// </summary>
public class Scr_DataController : MonoBehaviour {

    // delete the saved game state on start
    public bool m_DeleteState;

    // page controllers
    [SerializeField]
    private Scr_ToolInventory m_toolInventory;
    [SerializeField]
    private Scr_OreInventory m_oreInventory;

    [SerializeField]
    private Scr_LevelController m_levelController;
    [SerializeField]
    private Scr_PlayerController m_playerController;
    [SerializeField]
    private Scr_ButtonSwitch m_musicState;
    [SerializeField]
    private Scr_ButtonSwitch m_fxState;
    [SerializeField]
    private Scr_GooglePlayService m_googlePlayServices;
    [SerializeField]
    private Scr_Tutorial m_tutorial;
    [SerializeField]
    private Scr_SoundController m_music;

    // how long since last save time
    private TimeSpan m_TimeSinceLastPlay;

    public bool m_saveState = true;
    private bool m_gameLoaded;

    public TimeSpan TimeSinceLastPlay
    {
        get
        {
            return m_TimeSinceLastPlay;
        }
    }

    void Awake()
    {
    }

    void Start()
    {
        // With m_DeleteState set, the save is removed before Load, so the game starts fresh.
        if(m_DeleteState)
        {
            if (File.Exists(Application.persistentDataPath + "/GameData.dat"))
            {
                File.Delete(Application.persistentDataPath + "/GameData.dat");
            }
        }

        Load();
    }

    void OnApplicationPause(bool pause)
    {
        // Saves only on pause and only after Load has finished, so pausing during startup cannot
        // write half-initialised state.
        if(m_gameLoaded && pause == true && m_saveState)
            Save();
    }

    void OnApplicationQuit()
    {
        if(m_saveState)
        {
        }
    }


    // Saving the game state
    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        if (File.Exists(Application.persistentDataPath + "/GameData.dat") == false)
        {
            file = File.Create(Application.persistentDataPath + "/GameData.dat");
        }
        else
        {
            file = File.Open(Application.persistentDataPath + "/GameData.dat", FileMode.Open);
        }

        GameData data = new GameData();

        // sound setting
        data.sound_soundFX = m_fxState.ButtonState;
        data.sound_musicFx = m_musicState.ButtonState;

        // level
        data.game_level = m_levelController.Level;

        // inventory
        data.game_toolInventory = m_toolInventory.CraftedTools;
        data.game_uncraftedTools = m_toolInventory.UncraftedTools;
        data.game_unviewedTools = m_toolInventory.UnviewedTools;

        // tool durability
        data.game_toolDurability = new Dictionary<int, int>();
        foreach (StoredTool stool in m_toolInventory.GetStoredTools())
        {
            data.game_toolDurability.Add(stool.tool.m_toolID, stool.tool.CurrentDurability);
        }

        // ore inventory
        data.game_oreInventory = m_oreInventory.OreQuantitys;

        // player settings
        data.player_currentPickaxe = m_playerController.m_pickaxe.m_toolID;
        data.player_currentPickaxe_TapDurabilty = m_playerController.m_pickaxe.CurrentDurability;
        data.player_currentAxe = m_playerController.m_axe.m_toolID;
        data.player_currentAxe_TapDurabilty = m_playerController.m_axe.CurrentDurability;
        data.player_currentSpade = m_playerController.m_spade.m_toolID;
        data.player_currentSpade_TapDurabilty = m_playerController.m_spade.CurrentDurability;

        // date
        data.date = DateTime.UtcNow;

        // player running count, fist hits
        data.player_runningDestoryedBlockCount = m_googlePlayServices.RunningBlockDestoryedCount;
        data.player_blocks_punched = m_googlePlayServices.FistHitCount;

        // check if play tutorial is on
        data.play_tutorial = m_tutorial.PlayTutorial;
        data.tutorial_craft_step = m_tutorial.CurrentCraftTutorialStep;

        // logout check
        data.google_play_login_canceled = m_googlePlayServices.CanceledLogin;

        bf.Serialize(file, data);
        file.Close();
    }

    // loading in gamestate, by default the game will start as a fresh game
    public void Load()
    {
        // default vals
        Scr_Tool axe = null;
        Scr_Tool pick = null;
        Scr_Tool spade = null;

        // loading game
        if (File.Exists(Application.persistentDataPath + "/GameData.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/GameData.dat", FileMode.Open);

            try
            {
                GameData data = (GameData)bf.Deserialize(file);

                // sound setting
                m_musicState.ButtonState = data.sound_musicFx;
                m_fxState.ButtonState = data.sound_soundFX;

                // level
                m_levelController.Level = data.game_level;

                // Ore Inventory
                m_oreInventory.OreQuantitys = data.game_oreInventory;

                // tool inventory tools
                m_toolInventory.LoadCraftedTools(data.game_toolInventory);

                // pass in uncraftedtools
                m_toolInventory.LoadUncraftedTools(data.game_uncraftedTools);

                // unviewedTools
                m_toolInventory.LoadUnviewedTools(data.game_unviewedTools);

                // Restores each stored tool's durability and finds the equipped tools by their
                // saved IDs. With else-if, a tool that matches the axe ID is not checked against
                // the pickaxe or spade.
                foreach (StoredTool stool in m_toolInventory.GetStoredTools())
                {
                    if (stool.tool.m_toolID == data.player_currentAxe)
                    {
                        axe = stool.tool;
                    }
                    else if (stool.tool.m_toolID == data.player_currentPickaxe)
                    {
                        pick = stool.tool;
                    }
                    else if (stool.tool.m_toolID == data.player_currentSpade)
                    {
                        spade = stool.tool;
                    }
                    // all the same objects, just updating there durabilitys
                    stool.tool.CurrentDurability = data.game_toolDurability[stool.tool.m_toolID];
                }

                // Applied after the loop so the tap durability overrides the value just set from
                // game_toolDurability.
                if(axe != null)
                    axe.CurrentDurability = data.player_currentAxe_TapDurabilty;
                if(pick != null)
                    pick.CurrentDurability = data.player_currentPickaxe_TapDurabilty;
                if (spade != null)
                    spade.CurrentDurability = data.player_currentSpade_TapDurabilty;

                // blocks destoryed
                m_googlePlayServices.RunningBlockDestoryedCount = data.player_runningDestoryedBlockCount;
                m_googlePlayServices.FistHitCount = data.player_blocks_punched;

                // load tutorial
                m_tutorial.PlayTutorial = data.play_tutorial;
                m_tutorial.CurrentCraftTutorialStep = data.tutorial_craft_step;

                // time since last play
                m_TimeSinceLastPlay = DateTime.UtcNow - data.date;

                // google play check
                m_googlePlayServices.CanceledLogin = data.google_play_login_canceled;
            }
            catch (SerializationException)
            {
                // A corrupt or cut-short save is skipped, and a fresh game starts.
            }
            finally
            {
                // Closed whether or not the read succeeded.
                file.Close();
            }
        }

        // attaching default saved tools
        m_playerController.AttachAxe(axe);
        m_playerController.AttachPickAxe(pick);
        m_playerController.AttachSpade(spade);

        // configure user data page
        m_toolInventory.OnAxeToolLoad(m_playerController.m_axe);
        m_toolInventory.OnPickAxeToolLoad(m_playerController.m_pickaxe);
        m_toolInventory.OnSpadeToolLoad(m_playerController.m_spade);

        // resume tutorial if in tutorial part of crafting
        if (m_tutorial.CurrentCraftTutorialStep > 0 && m_tutorial.CurrentCraftTutorialStep < 4 && m_tutorial.PlayTutorial)
        {
            m_tutorial.ResumeFromload();
        }

        // Sign-in, game start and music come after all state is restored. m_gameLoaded is set
        // last, so pause-saves wait for it.
        m_googlePlayServices.StartupSignIn();
        m_levelController.StartGame();
        m_music.PlayMusic();
        m_gameLoaded = true;
    }

    // run by quiting for my test value (quite button);
    public void DeleteState()
    {
        if (File.Exists(Application.persistentDataPath + "/GameData.dat"))
        {
            File.Delete(Application.persistentDataPath + "/GameData.dat");
        }

        Application.Quit();
    }
}

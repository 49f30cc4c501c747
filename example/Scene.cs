// The host's part of the game scene: what Unity's saved scene and loader would do. It builds the
// objects with the real components of src/, fills their fields ([SerializeField] ones by
// reflection), wires the inspector's events and the animator clips' events, registers the two
// Resources prefabs and names placeholder art after what it shows. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Holds the components the host and its commands need after the build; Create fills every one of
/// them.
/// </summary>
public class Scene
{
    /// <summary>
    /// Every level and cloud block is put on this layer, and the block pointer collides only with
    /// it; changing one without the other would stop taps from reaching blocks.
    /// </summary>
    public const int BlockLayer = 8;
    public const int HandleLayer = 9;
    /// <summary>
    /// The number of levels built; each holds Layers × BlocksPerLayer blocks, 5 × 4 = 20.
    /// </summary>
    public const int LevelCount = 36;
    const int Layers = 5, BlocksPerLayer = 4;

    public Camera Camera;
    public Scr_DataController Data;
    public Scr_OreInventory Ore;
    public Scr_ToolInventory Tools;
    public Scr_PlayerController Player;
    public Scr_LevelController Levels;
    public Scr_Tutorial Tutorial;
    public Scr_SlotMachine SlotMachine;
    public Scr_GooglePlayService PlayService;

    /// <summary>
    /// Root of everything Create builds except the two particle prefabs; it stays inactive until
    /// Build activates it.
    /// </summary>
    Transform m_root;
    /// <summary>
    /// Cache for Art, so every request for the same art name returns the same Sprite object; the
    /// tap icons and the fists all share one "fist icon".
    /// </summary>
    readonly Dictionary<string, Sprite> m_sprites = new Dictionary<string, Sprite>();

    /// <summary>Builds the scene inactive, then activates it, as the loader does.</summary>
    public static Scene Build(string dataPath)
    {
        // Set before Create, so any component that reads the data path while the scene is built or
        // activated already sees the host's folder.
        Application.persistentDataPath = dataPath;
        var scene = new Scene();
        // Everything is built under the inactive root, so no component becomes active until all
        // fields and listeners are in place.
        scene.Create();
        // Activating the root wakes every object that was not hidden on its own; objects passed
        // through Hidden stay inactive.
        scene.m_root.gameObject.SetActive(true);
        return scene;
    }

    // ---- helpers: objects, fields and placeholder art ----

    static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        // Every object gets a RectTransform, UI or not, so UI and world objects are built the same
        // way.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        // Parenting keeps the world position, so the local position is reset to place the new
        // object exactly on its parent.
        go.transform.localPosition = Vector3.zero;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static GameObject At(GameObject go, float x, float y, float z = 0)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Looks the field up by name among public and non-public instance fields; a misspelt name
    /// returns null from GetField, and the SetValue call then throws.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    Sprite Art(string name)
    {
        // The first request creates and stores the sprite; later requests with the same name get
        // that same instance.
        if (!m_sprites.TryGetValue(name, out Sprite s)) m_sprites[name] = s = new Sprite { name = name };
        return s;
    }

    /// <summary>
    /// Clips and materials are made fresh on each call, unlike sprites; each block template thus
    /// has its own material, whose name Host.Screen prints.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    static Material Mat(string name) { return new Material { name = name }; }

    Image Picture(string name, Transform parent, string sprite)
    {
        var image = Obj(name, parent, typeof(Image)).GetComponent<Image>();
        image.sprite = Art(sprite);
        return image;
    }

    static Text Label(string name, Transform parent, string text)
    {
        var label = Obj(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    Button Press(string name, Transform parent, float x, float y, params UnityAction[] onClick)
    {
        // The button's own image is named after the button, and the click listeners run in the
        // order they are passed.
        var button = At(Obj(name, parent, typeof(Image), typeof(Button)), x, y).GetComponent<Button>();
        button.image.sprite = Art(name);
        foreach (UnityAction a in onClick) button.onClick.AddListener(a);
        return button;
    }

    // ---- the scene ----

    void Create()
    {
        m_root = new GameObject("Scene").transform;
        // Deactivated before any child exists, so no component under it is enabled while the build
        // is still in progress.
        m_root.gameObject.SetActive(false);

        // The camera sits at (0,4,-10) with orthographic size 6, so it shows twelve world units of
        // height centred on y = 4, which frames the level blocks at y 6 to 10.
        var cameraObject = At(Obj("Main Camera", m_root, typeof(Camera)), 0, 4, -10);
        Camera = cameraObject.GetComponent<Camera>();
        Camera.orthographicSize = 6;

        PlayService = Obj("GooglePlayService", m_root, typeof(Scr_GooglePlayService)).GetComponent<Scr_GooglePlayService>();
        // Pool sizes are set while the root is still inactive, before the pools become active.
        Obj("LootParticlePool", m_root, typeof(Scr_LootParticlePool)).GetComponent<Scr_LootParticlePool>().m_poolSize = 200;
        Obj("EnviromentDestoryParticlePool", m_root, typeof(Scr_EnviromentDestoryParticlePool)).GetComponent<Scr_EnviromentDestoryParticlePool>().m_poolSize = 100;
        // Registers the two prefabs that the pools load from Resources by these paths.
        RegisterParticle("LootParticles/DebugParticleCube", typeof(Scr_LootParticleGather));
        RegisterParticle("DestoryParticles/DestoryParticleCube", typeof(Scr_DestroyParticleFade));

        var sound = Obj("SoundController", m_root, typeof(AudioSource), typeof(Scr_SoundController)).GetComponent<Scr_SoundController>();
        sound.MusicComponent = Obj("Music", sound.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        sound.MusicComponent.clip = Clip("music theme");
        sound.MusicComponent.loop = true;

        Data = Obj("DataController", m_root, typeof(Scr_DataController)).GetComponent<Scr_DataController>();
        Ore = Obj("OreInventory", m_root, typeof(Scr_OreInventory)).GetComponent<Scr_OreInventory>();
        Tools = Obj("ToolInventory", m_root, typeof(Scr_ToolInventory)).GetComponent<Scr_ToolInventory>();
        var playerObject = Obj("Player", m_root, typeof(Scr_PlayerController), typeof(Scr_PointerBlockHit), typeof(Scr_Tool), typeof(Scr_BrokenToolAudio));
        Player = playerObject.GetComponent<Scr_PlayerController>();
        var panelAudio = Obj("PanelAudio", m_root, typeof(Scr_PanelAudio)).GetComponent<Scr_PanelAudio>();
        Tutorial = Obj("Tutorial", m_root, typeof(Scr_Tutorial)).GetComponent<Scr_Tutorial>();
        var newCraft = Obj("NewCraftTool", m_root, typeof(Scr_UI_NewCraftTool)).GetComponent<Scr_UI_NewCraftTool>();
        var money = Obj("MoneyMaker", m_root, typeof(Scr_MoneyMaker)).GetComponent<Scr_MoneyMaker>();
        var desktop = Obj("DesktopControl", m_root, typeof(Scr_Win32OreMachineControl)).GetComponent<Scr_Win32OreMachineControl>();
        var faq = Obj("FAQ", m_root, typeof(Scr_FAQ)).GetComponent<Scr_FAQ>();
        // The template blocks live under this hidden object; they are only read from, never shown
        // or hit.
        Transform templates = Hidden(Obj("Templates", m_root)).transform;
        Levels = Obj("LevelController", m_root, typeof(Scr_LevelController)).GetComponent<Scr_LevelController>();
        Transform clouds = Obj("Clouds", m_root, typeof(Scr_CloudManager)).transform;
        Transform canvas = Obj("Canvas", m_root).transform;

        // Sound, panels' audio and the player's fist.
        foreach (var (name, volume) in new[] { ("m_panelSlideUp", 0.5f), ("m_panelSlideDown", 0.5f), ("m_panelSwap", 0.4f), ("m_buttonClick", 0.3f), ("m_craftTool", 0.8f), ("m_equipTool", 0.6f), ("m_showTool", 0.5f), ("m_finishShowTool", 0.5f), ("m_newCraftTool", 0.7f) })
        {
            // The clip name drops the "m_" prefix and the volume field adds "Volume":
            // "m_panelSwap" gets the clip "panelSwap sound" and sets m_panelSwapVolume to 0.4.
            Set(panelAudio, name, Clip(name.Substring(2) + " sound"));
            Set(panelAudio, name + "Volume", volume);
        }
        var fist = playerObject.GetComponent<Scr_Tool>();
        // The player's own fist cannot break and hits for 1 with a durability cost of 1.
        fist.m_isFist = fist.m_isInvincible = true;
        fist.m_tapPower = fist.m_gatherAmount = fist.m_tapDurability = 1;
        fist.m_iconSprite = Art("fist icon");
        SetBrokenAudio(playerObject);
        var pointer = playerObject.GetComponent<Scr_PointerBlockHit>();
        // The pointer checks the same layer that Block assigns, so only blocks are hit.
        pointer.m_blockCollisionLayer = BlockLayer;
        pointer.m_faqHack = faq;

        // Block templates: 14 for Scr_RandomLevel (soil 0-3, wood 4, stone 5, minerals 6-13).
        var templateBlocks = new List<Scr_Block>();
        // The order of this table fixes template indices used elsewhere: 1 (Mud) is every level
        // block's starting look, 6 to 13 are the minerals, and the slot machine emitter picks
        // templates by index.
        foreach (var (name, type, loot, hits) in new[]
        {
            ("Sand", BlockType.Soil, BlockLoot.Sand, 2), ("Mud", BlockType.Soil, BlockLoot.Mud, 2), ("Dirt", BlockType.Soil, BlockLoot.Mud, 2),
            ("Dune", BlockType.Soil, BlockLoot.Sand, 2), ("Wood", BlockType.Wood, BlockLoot.Wood, 3), ("Stone", BlockType.Mineral, BlockLoot.Stone, 3),
            ("Coal", BlockType.Mineral, BlockLoot.Coal, 3), ("Copper", BlockType.Mineral, BlockLoot.Copper, 4), ("Iron", BlockType.Mineral, BlockLoot.Iron, 4),
            ("Gold", BlockType.Mineral, BlockLoot.Gold, 4), ("Jade", BlockType.Mineral, BlockLoot.Jade, 5), ("Sapphire", BlockType.Mineral, BlockLoot.Sapphire, 5),
            ("Ruby", BlockType.Mineral, BlockLoot.Ruby, 5), ("Diamond", BlockType.Mineral, BlockLoot.Diamond, 6),
        })
        {
            var block = Obj(name, templates, typeof(MeshFilter), typeof(MeshRenderer), typeof(Scr_Block), typeof(Scr_BlockAudio)).GetComponent<Scr_Block>();
            // Each template gets its own mesh and material; Block copies these references rather
            // than making new ones.
            block.GetComponent<MeshFilter>().sharedMesh = new Mesh { name = name + " mesh" };
            block.GetComponent<MeshRenderer>().sharedMaterial = Mat(name);
            block.m_blockType = type;
            block.m_blockLoot = loot;
            block.m_startingHitPoints = hits;
            block.m_particleColor = new Color(0.5f, 0.4f, 0.3f);
            // The decal textures are shared by reference with every block copied from this
            // template.
            block.m_decals = new Texture[] { new Texture { name = "crack small" }, new Texture { name = "crack large" } };
            var audio = block.GetComponent<Scr_BlockAudio>();
            audio.m_hitSoundClip = Clip(name + " hit");
            audio.m_destorySoundClip = Clip(name + " break");
            audio.m_blockHitAudio = 0.6f;
            audio.m_blockDestoryAudio = 0.9f;
            templateBlocks.Add(block);
        }
        Scr_Block[] templateArray = templateBlocks.ToArray();
        // GetRange(6, 8) takes indices 6 to 13: Coal, Copper, Iron, Gold, Jade, Sapphire, Ruby and
        // Diamond, the pool the cloud blocks re-roll from.
        Scr_Block[] minerals = templateBlocks.GetRange(6, 8).ToArray();

        // The HUD comes first because BuildTools wires tool events to its bars, taps and
        // activators, and BuildPanels wires its durability circles.
        BuildHud(canvas, out Scr_UI_DurabilityChange[] bars, out Scr_UI_DurabilityActivator[] activators, out Scr_UI_BlockTap[] taps, out Button[] circles);
        BuildTools(bars, taps, panelAudio, activators);
        var panels = BuildPanels(canvas, panelAudio, pointer, newCraft, circles, faq, sound, money);

        // Levels: layers of blocks that drop into place; the last 35 are drawn at random.
        for (int l = 0; l < LevelCount; ++l)
        {
            // Every level starts hidden; the level controller and its child levels are the only
            // way one is shown.
            var levelObject = Hidden(Obj("Level " + l, Levels.transform, typeof(Scr_Level), typeof(Scr_RandomLevel)));
            var level = levelObject.GetComponent<Scr_Level>();
            var random = levelObject.GetComponent<Scr_RandomLevel>();
            random.m_prefabBlocks = templateArray;
            random.m_level = level;
            random.m_layers = new Scr_Layer[Layers];
            for (int i = 0; i < Layers; ++i)
            {
                var layer = Hidden(Obj("Layer " + i, levelObject.transform, typeof(Scr_Layer))).GetComponent<Scr_Layer>();
                // A destroyed layer reports to its level, which in turn tracks the level's
                // completion.
                layer.OnLayerDestory.AddListener(level.OnLayerDestroyed);
                random.m_layers[i] = layer;
                for (int j = 0; j < BlocksPerLayer; ++j)
                {
                    // With j from 0 to 3, x is -3, -1, 1, 3; with i from 0 to 4, y is 6 to 10, so
                    // layer 0 is the lowest row. Every block starts as a Mud copy.
                    var block = Block("Block " + i + "-" + j, layer.transform, -3 + 2 * j, i + 6, templateBlocks[1]);
                    // Added before WireBlock, so the layer hears of a destroyed block before the
                    // ore, emitters and sound do.
                    block.m_blockDestoryedEvent.AddListener(layer.OnBlockDestroy);
                    WireBlock(block);
                    var drop = block.gameObject.AddComponent<Scr_BlockDrop>();
                    drop.m_speed = 10;
                    drop.m_dropTimeSeconds = 0.02f;
                }
            }
            // On each level start the layout is re-rolled from the templates first, then the tap
            // tutorial is started.
            level.OnLevelStart.AddListener(x => random.GenerateLevel());
            level.OnLevelStart.AddListener(x => Tutorial.BlockTapTutorialStart());
            // On completion the controller hears first, then the tutorial.
            level.OnLevelComplete.AddListener(Levels.OnLevelComplete);
            level.OnLevelComplete.AddListener(Tutorial.BlockTapTutorialComplete);
        }

        // Clouds drift across the sky with a few random blocks each.
        var manager = clouds.GetComponent<Scr_CloudManager>();
        manager.m_camera = Camera;
        // The left limit and the spawn point are both at (-8, 9), so a cloud that drifts out is
        // sent back to where it started.
        manager.m_leftPos = At(Obj("CloudLeftPos", clouds), -8, 9);
        var spawn = At(Obj("CloudSpawn", clouds), -8, 9);
        for (int c = 0; c < 2; ++c)
        {
            // Two clouds, index 0 being the left one; both drift right at speed 2.
            var cloudObject = Obj(c == 0 ? "LeftCloud" : "RightCloud", clouds, typeof(BoxCollider), typeof(Scr_Cloud));
            cloudObject.GetComponent<BoxCollider>().size = new Vector3(3, 1, 1);
            var cloud = cloudObject.GetComponent<Scr_Cloud>();
            cloud.m_speed = 2;
            cloud.m_moveDirectionNorm = new Vector3(1, 0, 0);
            cloud.m_spawnPos = spawn;
            Transform cloudBlocks = Obj("CloudBlocks", cloudObject.transform).transform;
            for (int j = 0; j < 2; ++j)
            {
                // Two blocks per cloud, at x -1 and 1 relative to the cloud, starting as Coal
                // copies until Scr_RandomBlock re-rolls them.
                var block = Block("CloudBlock " + c + "-" + j, cloudBlocks, 2 * j - 1, 0, minerals[0]);
                // Cloud blocks are the only blocks given m_disableAndMove = false; level blocks
                // keep whatever the component sets by default.
                block.m_disableAndMove = false;
                WireBlock(block);
                // A destroyed cloud block also counts toward the cloud achievement, on top of the
                // usual ore, effects and sound.
                block.m_blockDestoryedEvent.AddListener(PlayService.CloudAchievement);
                // Cloud blocks re-roll only among the eight minerals, never soil, wood or stone.
                block.gameObject.AddComponent<Scr_RandomBlock>().m_prefabBlocks = minerals;
            }
            if (c == 0) manager.m_leftCloud = cloudObject; else manager.m_rightCloud = cloudObject;
        }

        // The slot machine, the adverts and the desktop keys.
        var slot = BuildSlotMachine(canvas, templateArray);
        // The machine is activated before its slide-down starts, because listeners run in the
        // order they were added.
        money.m_advertFinished.AddListener(() => slot.gameObject.SetActive(true));
        money.m_advertFinished.AddListener(slot.StartSlideDownAnimation);
        money.m_advertFinished.AddListener(PlayService.ThankyouAchievement);
        // The desktop keys drive the same handle that a touch would pull.
        desktop.m_slotHandle = slot.m_handleMovement;
        // The desktop trigger opens the machine the same way a finished advert does: activate,
        // then slide down.
        desktop.m_runSlotMachine.AddListener(() => slot.gameObject.SetActive(true));
        desktop.m_runSlotMachine.AddListener(slot.StartSlideDownAnimation);
        desktop.m_handlePullEvent.AddListener(slot.GetComponent<Scr_SlotMachineAudio>().PlayLeverPullSound);

        // The data controller's fields and the tutorial's.
        Set(Data, "m_toolInventory", Tools);
        Set(Data, "m_oreInventory", Ore);
        Set(Data, "m_levelController", Levels);
        Set(Data, "m_playerController", Player);
        // The music and effects switches come back from BuildPanels and are wired in here.
        Set(Data, "m_musicState", panels.music);
        Set(Data, "m_fxState", panels.effects);
        Set(Data, "m_googlePlayServices", PlayService);
        Set(Data, "m_tutorial", Tutorial);
        Set(Data, "m_music", sound);
        Tutorial.m_toolDurabilityCircles = circles;
        Tutorial.m_blockPointer = pointer;
        newCraft.m_toolInv = Tools;
        // A new craftable tool first informs the tutorial, then plays its sound.
        newCraft.m_newCraftToolEvent.AddListener(Tutorial.IsFirstCraft);
        newCraft.m_newCraftToolEvent.AddListener(b => panelAudio.PlayNewCraftToolEvent());
        // Each ore added rechecks what can newly be crafted and updates the ore achievement.
        Ore.m_oreAddEvent.AddListener(newCraft.OnOreAdd);
        Ore.m_oreAddEvent.AddListener(PlayService.OreAchievement);
    }

    void RegisterParticle(string path, Type particle)
    {
        // The prefab is built hidden and named after its Resources path, for example
        // "LootParticles/DebugParticleCube".
        var prefab = Hidden(Obj(path, m_root, typeof(MeshFilter), typeof(MeshRenderer), particle));
        // Detached from the root, so activating the scene does not touch it and Host.Screen never
        // walks it.
        prefab.transform.SetParent(null);
        Resources.Register(path, prefab);
    }

    void SetBrokenAudio(GameObject tool)
    {
        var broken = tool.GetComponent<Scr_BrokenToolAudio>();
        broken.m_brokenToolClip = Clip("tool broken");
        broken.m_brokenToolVollume = 0.8f;
    }

    /// <summary>A block that starts as the template's copy; Scr_RandomLevel and Scr_RandomBlock re-roll it.</summary>
    Scr_Block Block(string name, Transform parent, float x, float y, Scr_Block template)
    {
        // Level and cloud blocks, unlike templates, get a collider and both particle emitters, so
        // they can be hit and show effects.
        var go = At(Obj(name, parent, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(Scr_Block),
            typeof(Scr_BlockAudio), typeof(Scr_LootEmitter), typeof(Scr_DestoryEmitter)), x, y);
        // The block layer is what the pointer's collision layer selects.
        go.layer = BlockLayer;
        // Mesh, material, stats and clips are copied as references from the template; the hit and
        // break volumes are set to the same numbers the templates use.
        go.GetComponent<MeshFilter>().sharedMesh = template.GetComponent<MeshFilter>().sharedMesh;
        go.GetComponent<MeshRenderer>().sharedMaterial = template.GetComponent<MeshRenderer>().sharedMaterial;
        var block = go.GetComponent<Scr_Block>();
        block.m_blockType = template.m_blockType;
        block.m_blockLoot = template.m_blockLoot;
        block.m_startingHitPoints = template.m_startingHitPoints;
        block.m_decals = template.m_decals;
        var audio = go.GetComponent<Scr_BlockAudio>();
        audio.m_hitSoundClip = template.GetComponent<Scr_BlockAudio>().m_hitSoundClip;
        audio.m_destorySoundClip = template.GetComponent<Scr_BlockAudio>().m_destorySoundClip;
        audio.m_blockHitAudio = 0.6f;
        audio.m_blockDestoryAudio = 0.9f;
        // Each destroyed block spawns three destroy particles from the destroy pool.
        go.GetComponent<Scr_DestoryEmitter>().m_spawnAmount = 3;
        return block;
    }

    void WireBlock(Scr_Block block)
    {
        var audio = block.GetComponent<Scr_BlockAudio>();
        // One hit plays the hit sound; destruction adds ore, fires the loot and destroy particles,
        // then plays the break sound, in this order.
        block.m_blockHitEvent.AddListener(audio.PlayHitSound);
        block.m_blockDestoryedEvent.AddListener(Ore.AddOre);
        block.m_blockDestoryedEvent.AddListener(block.GetComponent<Scr_LootEmitter>().Explode);
        block.m_blockDestoryedEvent.AddListener(block.GetComponent<Scr_DestoryEmitter>().Explode);
        block.m_blockDestoryedEvent.AddListener(audio.PlayDestorySound);
    }

    /// <summary>
    /// The index order here, axe, pickaxe, spade, matches the ToolType array in BuildTools and the
    /// order of the tool groups that BuildCraftPanel reads by child index.
    /// </summary>
    static readonly string[] TypeNames = { "Axe", "PickAxe", "Spade" };

    /// <summary>Per tool type (axe, pickaxe, spade): durability circle and bar, and the tap icon.</summary>
    void BuildHud(Transform canvas, out Scr_UI_DurabilityChange[] bars, out Scr_UI_DurabilityActivator[] activators, out Scr_UI_BlockTap[] taps, out Button[] circles)
    {
        bars = new Scr_UI_DurabilityChange[3];
        activators = new Scr_UI_DurabilityActivator[3];
        taps = new Scr_UI_BlockTap[3];
        circles = new Button[3];
        for (int t = 0; t < 3; ++t)
        {
            // The three circles stack down the left edge at x 60 and y 560, 500, 440.
            circles[t] = Press(TypeNames[t] + "Durability", canvas, 60, 560 - 60 * t);
            activators[t] = circles[t].gameObject.AddComponent<Scr_UI_DurabilityActivator>();
            var bar = Picture("Bar", circles[t].transform, "durability bar");
            bars[t] = bar.gameObject.AddComponent<Scr_UI_DurabilityChange>();
            // Each tap icon sits to the right of its circle, at x 140 and the same height.
            taps[t] = At(Obj(TypeNames[t] + "Tap", canvas, typeof(Animator), typeof(Scr_UI_BlockTap)), 140, 560 - 60 * t).GetComponent<Scr_UI_BlockTap>();
            // The tool and fist icons both start with the fist art.
            taps[t].m_toolIcon = Picture("ToolIcon", taps[t].transform, "fist icon").gameObject;
            taps[t].m_fistIcon = Picture("FistIcon", taps[t].transform, "fist icon").gameObject;
        }
    }

    /// <summary>The tool inventory's groups: each type's fist first, then the tools to craft.</summary>
    void BuildTools(Scr_UI_DurabilityChange[] bars, Scr_UI_BlockTap[] taps, Scr_PanelAudio panelAudio, Scr_UI_DurabilityActivator[] activators)
    {
        ToolType[] types = { ToolType.Axe, ToolType.Pickaxe, ToolType.Spade };
        // Per type, the recipe for the wood tool and the stone tool, each as (first ingredient,
        // amount, second ingredient, amount).
        var recipes = new[]
        {
            new[] { (BlockLoot.Wood, 3, BlockLoot.None, 0), (BlockLoot.Wood, 3, BlockLoot.Stone, 3) },
            new[] { (BlockLoot.Wood, 3, BlockLoot.Stone, 2), (BlockLoot.Stone, 5, BlockLoot.Coal, 2) },
            new[] { (BlockLoot.Wood, 2, BlockLoot.Mud, 3), (BlockLoot.Stone, 3, BlockLoot.Sand, 3) },
        };
        // These event arrays and the attach array are indexed by the same t as TypeNames.
        ToolEvent[] change = { Tools.m_onAxeChange, Tools.m_onPickAxeChange, Tools.m_onSpadeChange };
        ToolEvent[] load = { Tools.m_onLoadAxeChange, Tools.m_onLoadPickAxeChange, Tools.m_onLoadSpadeChange };
        ToolEvent[] equip = { Tools.m_onEquipAxe, Tools.m_onEquipPickAxe, Tools.m_onEquipSpade };
        UnityAction<Scr_Tool>[] attach = { Player.AttachAxe, Player.AttachPickAxe, Player.AttachSpade };
        for (int t = 0; t < 3; ++t)
        {
            // Groups are created in t order under the tool inventory, so the inventory's child t
            // is the group of type t.
            Transform group = Obj(TypeNames[t] + "s", Tools.transform).transform;
            for (int i = 0; i < 3; ++i)
            {
                // i = 0 names the fist, for example "Axe Fist"; 1 and 2 give "Wood Axe" and "Stone
                // Axe".
                string name = i == 0 ? TypeNames[t] + " Fist" : (i == 1 ? "Wood " : "Stone ") + TypeNames[t];
                var go = Obj(name, group, typeof(Scr_Tool), typeof(Scr_ToolCraftBlueprint), typeof(Scr_BrokenToolAudio));
                var tool = go.GetComponent<Scr_Tool>();
                tool.m_toolType = types[t];
                // IDs are unique per tool: ten per type plus the slot, so the stone pickaxe (t 1,
                // i 2) is 12.
                tool.m_toolID = 10 * t + i;
                tool.m_isFist = tool.m_isInvincible = i == 0;
                // Power and gather rise with the slot: 1 for the fist, 2 for wood, 3 for stone.
                tool.m_tapPower = tool.m_gatherAmount = i + 1;
                // Durability is 1 for the fist, then 3 × i: 3 for wood and 6 for stone.
                tool.m_tapDurability = i == 0 ? 1 : 3 * i;
                tool.m_iconSprite = Art(i == 0 ? "fist icon" : name + " icon");
                // A durability change updates that type's bar and plays its tap icon's hit.
                tool.m_durabilityToolEvent.AddListener(bars[t].ToolDurabilityChange);
                tool.m_durabilityToolEvent.AddListener(taps[t].Hit);
                tool.m_brokenToolEvent.AddListener(Tools.OnToolBroken);
                SetBrokenAudio(go);
                var blueprint = go.GetComponent<Scr_ToolCraftBlueprint>();
                blueprint.m_toolType = types[t];
                blueprint.m_toolName = name;
                blueprint.m_toolSpec = i == 2 ? ToolSpec.STONE_TOOL : ToolSpec.WOOD_TOOL;
                // Fists use the fixed (Wood, 1, None, 0); the others use the table above, so the
                // wood spade (t 2, i 1) needs Wood 2 and Mud 3.
                var recipe = i == 0 ? (BlockLoot.Wood, 1, BlockLoot.None, 0) : recipes[t][i - 1];
                (blueprint.m_FirstIngrediant, blueprint.FirstIngrediantAmount, blueprint.m_SecondIngrediant, blueprint.SecondIngrediantAmount) = recipe;
                blueprint.m_ThirdIngrediant = BlockLoot.None;
                // Power and gather share a letter: F for the fist, C for wood, B for stone.
                blueprint.m_powerLetter = blueprint.m_gatherLetter = i == 0 ? ToolLetter.F : i == 1 ? ToolLetter.C : ToolLetter.B;
                blueprint.m_durabilityLetter = i == 0 ? ToolLetter.S : i == 1 ? ToolLetter.D : ToolLetter.C;
            }
            // Changing a tool attaches it to the player and refreshes the bar, fist check and tap
            // icon of the same type.
            change[t].AddListener(attach[t]);
            change[t].AddListener(bars[t].ToolChange);
            change[t].AddListener(activators[t].FistingCheck);
            change[t].AddListener(taps[t].ToolChange);
            load[t].AddListener(bars[t].ToolDurabilityChangeOnLoad);
            equip[t].AddListener(x => panelAudio.PlayEquipTool());
        }
    }

    /// <summary>Tabs, the sliding panel sheet with its four panels, the overlay, messages and the FPS text.</summary>
    (Scr_ButtonSwitch music, Scr_ButtonSwitch effects) BuildPanels(Transform canvas, Scr_PanelAudio panelAudio, Scr_PointerBlockHit pointer,
        Scr_UI_NewCraftTool newCraft, Button[] circles, Scr_FAQ faq, Scr_SoundController sound, Scr_MoneyMaker money)
    {
        var sheetObject = At(Obj("PanelSheet", canvas, typeof(Animator), typeof(Scr_UI_PanelController), typeof(Src_PanelAnimationEvents)), 400, 250);
        var sheet = sheetObject.GetComponent<Scr_UI_PanelController>();
        var sheetEvents = sheetObject.GetComponent<Src_PanelAnimationEvents>();
        var ore = Hidden(Obj("OrePanel", sheet.transform, typeof(Scr_UI_GenerateOrePanel)));
        var tool = Hidden(Obj("ToolPanel", sheet.transform, typeof(Scr_UI_GenerateToolPanel)));
        var craft = Hidden(Obj("CraftPanel", sheet.transform, typeof(Scr_UI_GenerateCraftPanel), typeof(Scr_GridSwapper)));
        var option = Hidden(Obj("OptionPanel", sheet.transform));
        // The array order gives the panel indices that the tabs and ToolButtonClick pass: 0 ore, 1
        // tool, 2 craft, 3 option.
        sheet.panels = new[] { ore, tool, craft, option };
        (sheetEvents.ore, sheetEvents.tool, sheetEvents.craft, sheetEvents.option) = (ore, tool, craft, option);
        var animator = sheetObject.GetComponent<Animator>();
        animator.AddClip("Slide_Up", 0.5f, sheet.PanelFinishedSlideUp, sheetEvents.PanelSlideUp);
        animator.AddClip("Slide_Up", 0.5f, sheetEvents.TestAniEvent, sheet.PanelFinishedSlideDown);
        // Block tapping follows the panel event's flag, so blocks are not mined through an open
        // panel.
        sheetEvents.m_panelEvent.AddListener(down => pointer.enabled = down);
        sheet.m_panelSlideUpEvent.AddListener(i => panelAudio.PlayPanelSlideUp());
        sheet.m_panelSlideDownEvent.AddListener(i => panelAudio.PlayPanelSlideDown());
        sheet.m_panelSwapEvent.AddListener(i => panelAudio.PlayPanelSwap());

        // Tabs along the bottom; the ore tab is where loot flies to.
        Button oreTab = Press("OreTab", canvas, 100, 30, () => sheet.OnClick(0));
        Button toolTab = Press("ToolTab", canvas, 300, 30, () => sheet.OnClick(1));
        // The craft tab also advances the craft tutorial, after opening the panel.
        Button craftTab = Press("CraftTab", canvas, 500, 30, () => sheet.OnClick(2), Tutorial.CraftTutorialStep2);
        Button optionTab = Press("OptionTab", canvas, 700, 30, () => sheet.OnClick(3));
        // The new-craft badge is a hidden child of the craft tab, shown by Scr_UI_NewCraftTool.
        newCraft.m_newCraftIcon = Hidden(Picture("NewCraftIcon", craftTab.transform, "new craft icon").gameObject);

        // Ore panel: one icon per ore with its count as child 2.
        ore.GetComponent<Scr_UI_GenerateOrePanel>().m_oreInventory = Ore;
        foreach (BlockLoot loot in Enum.GetValues(typeof(BlockLoot)))
        {
            if (loot == BlockLoot.None) continue;
            // Icons are named after the loot, for example "CoalOre", one for each BlockLoot except
            // None.
            var icon = Obj(loot + "Ore", ore.transform, typeof(Scr_UI_OreIconType));
            icon.GetComponent<Scr_UI_OreIconType>().m_oreType = loot;
            Picture("Frame", icon.transform, "ore frame");
            Picture("Icon", icon.transform, loot + " ore");
            Label("Count", icon.transform, "0");
        }

        // Tool panel: a group of tool icons per type, and buttons that show each group.
        var toolPanel = tool.GetComponent<Scr_UI_GenerateToolPanel>();
        toolPanel.m_toolInventory = Tools;
        toolPanel.m_PlayerController = Player;
        var parents = new RectTransform[3];
        for (int t = 0; t < 3; ++t)
        {
            // One icon parent per tool type; its ToggleGroup keeps a single tool selected within
            // the type.
            parents[t] = (RectTransform)Obj(TypeNames[t] + "Icons", tool.transform, typeof(ToggleGroup)).transform;
            for (int i = 0; i < 3; ++i)
            {
                var icon = Obj(TypeNames[t] + "Icon " + i, parents[t], typeof(Image), typeof(Toggle), typeof(Scr_ToolSlot));
                icon.GetComponent<Image>().sprite = Art("tool slot");
                var slot = icon.GetComponent<Scr_ToolSlot>();
                icon.GetComponent<Toggle>().group = parents[t].GetComponent<ToggleGroup>();
                icon.GetComponent<Toggle>().onValueChanged.AddListener(slot.OnToggleChange);
                slot.m_toolIconSelectEvent.AddListener(Tools.OnToolEquip);
                // The slot's audio event plays the button click, whatever value it carries.
                slot.m_toolAudioEvent.AddListener(i2 => panelAudio.PlayButtonClick());
            }
        }
        (toolPanel.m_AxeToolIconParent, toolPanel.m_PickAxeToolIconParent, toolPanel.m_SpadeToolIconParent) = (parents[0], parents[1], parents[2]);
        UnityAction<bool>[] enableIcons = { toolPanel.EnableAxeIcons, toolPanel.EnablePickAxeIcons, toolPanel.EnableSpadeIcons };
        for (int t = 0; t < 3; ++t)
        {
            // The loop variable t is shared by every iteration, so the lambda captures this copy;
            // capturing t would show group 3 for every button.
            int shown = t;
            UnityAction showGroup = () =>
            {
                for (int g = 0; g < 3; ++g)
                {
                    // Only the chosen group is active and has its icons enabled; the other two are
                    // hidden.
                    parents[g].gameObject.SetActive(g == shown);
                    enableIcons[g](g == shown);
                }
            };
            // Group buttons sit across the tool panel at y 450, x 200, 400, 600.
            Press(TypeNames[t] + "GroupButton", tool.transform, 200 + 200 * t, 450, showGroup);
            // Tapping a durability circle opens the tool panel (index 1) and shows that type's
            // group.
            circles[t].onClick.AddListener(() => sheet.ToolButtonClick(1));
            circles[t].onClick.AddListener(showGroup);
        }

        Scr_GridSwapper swapper = BuildCraftPanel(craft, newCraft, panelAudio);
        // Opening the craft tab refreshes the craft grids, after the panel has opened.
        craftTab.onClick.AddListener(swapper.RefreshGrids);
        newCraft.m_panelIndexEvent.AddListener(swapper.SetDefault);

        // Option panel: switches, Google Play, FAQ and the save's delete button.
        var music = Switch("MusicSwitch", option.transform, 300, () => { sound.SetMusicEffectLevel(1); sound.UnPauseMusic(); }, () => { sound.SetMusicEffectLevel(0); sound.PauseMusic(); });
        var effects = Switch("SoundSwitch", option.transform, 250, () => sound.SetSoundEffectLevel(1), () => sound.SetSoundEffectLevel(0));
        PlayService.m_signInButton = Press("SignInButton", option.transform, 200, 400, PlayService.SignIn).gameObject;
        Press("LeaderboardButton", option.transform, 400, 400, PlayService.ShowLeaderboard);
        Press("AchievementsButton", option.transform, 600, 400, PlayService.ShowAchievements);
        Press("FAQButton", option.transform, 200, 150, faq.ShowFAQ);
        Press("DeleteSaveButton", option.transform, 600, 150, Data.DeleteState);
        // Three hidden tooltip labels with text such as "Blocks tip", shown by Scr_FAQ.
        faq.m_tooltips = new[] { "BlocksTip", "ToolsTip", "FreeOreTip" }.Select(n => Hidden(Label(n, canvas, n.Replace("Tip", " tip")).gameObject)).ToArray();

        // Free ore: the advert button, and its stand-in while the tutorial runs.
        var message = Hidden(Obj("Message", canvas, typeof(Scr_Message))).GetComponent<Scr_Message>();
        message.m_title = Label("Title", message.transform, "");
        message.m_message = Label("Text", message.transform, "");
        Press("CloseMessage", message.transform, 400, 200, () => message.gameObject.SetActive(false));
        // The advert button and its replacement share one position; the replacement starts hidden
        // and the tutorial switches between them.
        Button advert = Press("AdvertButton", canvas, 740, 560, () => money.ShowAd());
        Button avoid = Hidden(Press("AdvertAvoidanceButton", canvas, 740, 560, message.ShowTutorialMessage).gameObject).GetComponent<Button>();

        // Tutorial messages and locks.
        Tutorial.m_blockTapMessage = Hidden(Label("BlockTapMessage", canvas, "Tap a block to mine it").gameObject);
        Tutorial.m_craftPanelButtonTapMessage = Hidden(Label("CraftTabMessage", canvas, "Tap the craft tab").gameObject);
        Tutorial.m_axeIconTapMessage = Hidden(Label("AxeIconMessage", canvas, "Pick the wood axe").gameObject);
        Tutorial.m_craftButtonTapMessage = Hidden(Label("CraftButtonMessage", canvas, "Press Craft").gameObject);
        Tutorial.m_equipButtonTapMessage = Hidden(Label("EquipButtonMessage", canvas, "Equip your axe").gameObject);
        Tutorial.m_greyOutPanel = Hidden(Picture("GreyOut", canvas, "grey out").gameObject);
        // During the first tutorial step these three tabs are locked, leaving only the craft tab.
        Tutorial.m_disableButtonsStep1 = new[] { oreTab, toolTab, optionTab };
        Tutorial.m_advertButtons = new[] { advert };
        Tutorial.m_advertAvoidanceButtons = new[] { avoid };

        var fps = Obj("FPS", canvas);
        Label("FpsTitle", fps.transform, "FPS");
        Picture("FpsFrame", fps.transform, "fps frame");
        Label("FpsValue", fps.transform, "");
        fps.AddComponent<Scr_DebugFPS>();
        return (music, effects);
    }

    Scr_ButtonSwitch Switch(string name, Transform parent, float y, UnityAction on, UnityAction off)
    {
        // Every switch sits at x 400, at the height passed in.
        var button = Press(name, parent, 400, y);
        var sw = button.gameObject.AddComponent<Scr_ButtonSwitch>();
        sw.m_buttonImageOn = Picture("On", button.transform, name + " on");
        // The switch starts showing its "on" image, with the "off" image hidden.
        sw.m_buttonImageOff = Hidden(Picture("Off", button.transform, name + " off").gameObject).GetComponent<Image>();
        sw.m_buttonOn.AddListener(on);
        sw.m_buttonOff.AddListener(off);
        button.onClick.AddListener(sw.OnButtonClick);
        return sw;
    }

    /// <summary>Blueprint details, three grids of craft slots, and the first-craft sunbeam overlay.</summary>
    Scr_GridSwapper BuildCraftPanel(GameObject craft, Scr_UI_NewCraftTool newCraft, Scr_PanelAudio panelAudio)
    {
        var panel = craft.GetComponent<Scr_UI_GenerateCraftPanel>();
        var swapper = craft.GetComponent<Scr_GridSwapper>();
        panel.m_oreInventory = Ore;
        panel.m_toolInventory = Tools;
        Transform details = Hidden(Obj("Details", craft.transform)).transform;
        panel.m_toolTitle = Label("ToolTitle", details, "");
        (panel.m_ingredientImage1, panel.m_ingredientImage2, panel.m_ingredientImage3) = (Picture("Ingredient1", details, ""), Picture("Ingredient2", details, ""), Picture("Ingredient3", details, ""));
        (panel.m_ingredientAmount1, panel.m_ingredientAmount2, panel.m_ingredientAmount3) = (Label("Amount1", details, ""), Label("Amount2", details, ""), Label("Amount3", details, ""));
        (panel.m_statLetterPower, panel.m_statLetterGather, panel.m_statLetterDurability) = (Label("Power", details, ""), Label("Gather", details, ""), Label("Durability", details, ""));
        var ingredientSprites = new List<Sprite>();
        // Ingredient sprites follow enum order without None, the same order as the slot machine's
        // ore reel sprites.
        foreach (BlockLoot loot in Enum.GetValues(typeof(BlockLoot))) if (loot != BlockLoot.None) ingredientSprites.Add(Art(loot + " ore"));
        panel.m_ingredientSprites = ingredientSprites.ToArray();

        var grids = new GridLayoutGroup[3];
        var axeSlots = new List<Toggle>();
        for (int t = 0; t < 3; ++t)
        {
            var grid = Obj(TypeNames[t] + "Grid", craft.transform, typeof(GridLayoutGroup), typeof(ToggleGroup), typeof(Scr_UI_CraftGridRefresh));
            grid.GetComponent<Scr_UI_CraftGridRefresh>().m_craftPanel = panel;
            grids[t] = grid.GetComponent<GridLayoutGroup>();
            // Relies on BuildTools having made the groups in TypeNames order as the inventory's
            // first children.
            Transform group = Tools.transform.GetChild(t);
            // Starting at 1 skips the fist, so each grid holds two slots: the wood and stone tool.
            for (int i = 1; i < group.childCount; ++i)
            {
                // Slots are named after their tool, for example "Wood Axe Slot", with its icon, a
                // hidden craftable mark and a hidden new mark.
                var slotObject = Obj(group.GetChild(i).name + " Slot", grid.transform, typeof(Image), typeof(Toggle), typeof(Scr_CraftSlot));
                Picture("Icon", slotObject.transform, group.GetChild(i).name + " icon");
                Hidden(Picture("Craftable", slotObject.transform, "craftable mark").gameObject);
                Hidden(Picture("New", slotObject.transform, "new mark").gameObject);
                var slot = slotObject.GetComponent<Scr_CraftSlot>();
                slot.m_blueprint = group.GetChild(i).GetComponent<Scr_ToolCraftBlueprint>();
                slot.m_craftPanel = panel;
                slot.m_newCraftTool = newCraft;
                var toggle = slotObject.GetComponent<Toggle>();
                toggle.group = grid.GetComponent<ToggleGroup>();
                toggle.onValueChanged.AddListener(slot.OnToggleChange);
                if (t == 0)
                {
                    // Only axe slots advance the craft tutorial when toggled.
                    toggle.onValueChanged.AddListener(on => Tutorial.CraftTutorialStep3());
                    axeSlots.Add(toggle);
                }
            }
        }
        swapper.m_grids = grids;
        // Every axe slot except the first is locked during the tutorial; with two axe slots, that
        // locks the Stone Axe slot.
        Tutorial.m_disableAxeCraftIcons = axeSlots.GetRange(1, axeSlots.Count - 1).ToArray();
        Tutorial.m_axeScrollRect = grids[0].gameObject.AddComponent<ScrollRect>();
        // grids[0]'s parent is the craft panel, so the scrollbar is a child of the panel rather
        // than of the grid.
        Tutorial.m_axeScrollBar = Obj("AxeScrollbar", grids[0].transform.parent, typeof(Scrollbar)).GetComponent<Scrollbar>();
        var gridButtons = new Button[3];
        for (int t = 0; t < 3; ++t)
        {
            // Captured per iteration for the same reason as shown above; the button clears the
            // grids, shows this one, then refreshes.
            int index = t;
            gridButtons[t] = Press(TypeNames[t] + "GridButton", craft.transform, 200 + 200 * t, 450, swapper.ClearGrids, () => swapper.Show(index), swapper.RefreshGrids);
        }

        // Crafting runs first, then the tutorial step, the grid refresh and the sound, in the
        // order listed.
        panel.m_craftButton = Press("CraftButton", details, 300, 80, panel.OnCraftButtonPressed, Tutorial.CraftTutorialStep4, swapper.RefreshGrids, panelAudio.PlayCraftTool);
        panel.m_craftAllButton = Press("CraftAllButton", details, 500, 80, panel.OnCraftAllButtonPressed, swapper.RefreshGrids, panelAudio.PlayCraftTool);
        panel.m_craftAllButtonText = Label("CraftAllText", panel.m_craftAllButton.transform, "Craft All");
        // During the second tutorial step, the pickaxe and spade grid buttons and Craft All are
        // locked.
        Tutorial.m_disableButtonsStep2 = new[] { gridButtons[1], gridButtons[2], panel.m_craftAllButton };

        // The overlay shown on a tool's first craft, over the background sunbeams.
        var background = Obj("BackgroundSunbeam", craft.transform.parent.parent, typeof(SpriteRenderer), typeof(Animator), typeof(Scr_BackgroundSunbeam)).GetComponent<Scr_BackgroundSunbeam>();
        background.m_Staticsunbeam = Obj("StaticSunbeam", background.transform, typeof(SpriteRenderer), typeof(Scr_SunbeamFullScreen));
        background.m_Rotatingsunbeam = Obj("RotatingSunbeam", background.transform, typeof(SpriteRenderer), typeof(Scr_SunbeamRotate));
        var rotate = background.m_Rotatingsunbeam.GetComponent<Scr_SunbeamRotate>();
        (rotate.m_rotAmount, rotate.m_steps, rotate.m_axis) = (30, 0.02f, new Vector3(0, 0, 1));
        // Passing true includes inactive children; every sunbeam renderer shares the one "sunbeam"
        // sprite and starts disabled.
        foreach (SpriteRenderer r in background.GetComponentsInChildren<SpriteRenderer>(true)) { r.sprite = Art("sunbeam"); r.enabled = false; }
        background.GetComponent<Animator>().AddClip("Shrink", 0.5f, background.HideSunbeams);

        var overlay = Hidden(Obj("SunbeamOverlay", craft.transform.parent.parent, typeof(Scr_UI_GenerateSunbeamOverlay))).GetComponent<Scr_UI_GenerateSunbeamOverlay>();
        overlay.m_toolImage = Picture("ToolImage", overlay.transform, "");
        var showTool = overlay.m_toolImage.gameObject.AddComponent<Scr_ShowTool>();
        showTool.m_panelAudio = panelAudio;
        var showClip = overlay.m_toolImage.gameObject.AddComponent<Animator>();
        // The tool is shown at the start of the clip, and the finishing call comes one second in.
        showClip.AddClip("Show", 0f, showTool.ShowTool);
        showClip.AddClip("Show End", 1f, showTool.FinishShowTool);
        overlay.m_toolText = Label("ToolText", overlay.transform, "");
        overlay.m_equiptToolEvent.AddListener(Tools.OnToolEquip);
        overlay.m_equiptToolEvent.AddListener(t => Tutorial.CraftTutorialStep5());
        // Either button hides the overlay, stops the beams rotating and shrinks them.
        UnityAction close = () => { overlay.gameObject.SetActive(false); background.Rotate(false); background.Shrink(); };
        Press("EquipButton", overlay.transform, 300, 150, overlay.OnEquiptButtonPressed, close);
        Tutorial.m_takeButton = Press("TakeButton", overlay.transform, 500, 150, overlay.OnTakeButtonPressed, close);
        // A new tool opens the overlay and triggers both clip events, fills its panel, grows the
        // sunbeams and updates the tool achievement, in that order.
        panel.m_newToolCrafted.AddListener(b => { overlay.gameObject.SetActive(true); showClip.SetTrigger("Show"); showClip.SetTrigger("Show End"); });
        panel.m_newToolCrafted.AddListener(overlay.GeneratePanel);
        panel.m_newToolCrafted.AddListener(b => { background.ShowSunbeams(); background.Grow(); background.Rotate(true); });
        panel.m_newToolCrafted.AddListener(PlayService.ToolAchievement);
        return swapper;
    }

    /// <summary>The free-ore slot machine: a lever, ore and quantity reels, and the ore emitter.</summary>
    Scr_SlotMachine BuildSlotMachine(Transform canvas, Scr_Block[] templates)
    {
        // The machine starts hidden; an advert or a desktop key activates it.
        var machineObject = Hidden(Obj("SlotMachine", canvas, typeof(Animator), typeof(Scr_SlotMachineAudio), typeof(Scr_SlotMachine)));
        var machine = SlotMachine = machineObject.GetComponent<Scr_SlotMachine>();
        var audio = machineObject.GetComponent<Scr_SlotMachineAudio>();
        audio.m_slotMachineBacingTrack = Obj("BackingTrack", machine.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        foreach (var (clip, volume, level) in new[]
        {
            ("m_reelSound", "m_reelSoundVolume", 0.3f), ("m_reelStopSound", "m_reelStopVolume", 0.6f), ("m_reelSucessSound", "m_reelSucessVolume", 0.8f),
            ("m_reelSpinLoop", "m_reelLoopVolume", 0.5f), ("m_emitOreLoop", "m_emitOreLoopVolume", 0.5f), ("m_emitOreStop", "m_emitOreStopVolume", 0.5f),
            ("m_oreEmitSingleSound", "m_oreEmitSingleVolume", 0.2f), ("m_pullLeverSound", "m_pullLeverVolume", 0.7f), ("m_releaseLeverSound", "m_releaseLeverVolume", 0.7f),
        })
        {
            // The clip is named after its field without "m_", for example "reelSound", with the
            // volume set in the named field.
            Set(audio, clip, Clip(clip.Substring(2)));
            Set(audio, volume, level);
        }
        var animator = machineObject.GetComponent<Animator>();
        animator.AddClip("Slide Down", 1f, machine.SlideDownComplete);
        animator.AddClip("Slide Down", 1f, machine.SlideUpComplete);

        // The handle's collider is what is dragged; it sits on its own layer, and its stop point
        // is 150 units lower at y 250.
        var handle = At(Obj("Handle", machine.transform, typeof(BoxCollider2D), typeof(MoveHandle)), 700, 400);
        handle.layer = HandleLayer;
        handle.GetComponent<BoxCollider2D>().size = new Vector2(60, 60);
        machine.m_handleMovement = handle.GetComponent<MoveHandle>();
        machine.m_handleMovement.m_stopTransform = At(Obj("HandleStop", machine.transform), 700, 250).transform;
        machine.m_handleMovement.m_handlePullEvent.AddListener(audio.PlayLeverPullSound);
        machine.m_handleMovement.m_handlePulledEvent.AddListener(machine.StartSlotMachine);
        machine.m_handleMovement.m_handlePulledEvent.AddListener(audio.PlaySlotMachineBackingTrack);
        var lever = At(Obj("HandleSprite", machine.transform, typeof(Image), typeof(HandleMovementAnimation)), 700, 350);
        machine.m_handleAnimation = lever.GetComponent<HandleMovementAnimation>();
        machine.m_handleAnimation.m_handleCollider = handle.transform;
        machine.m_handleAnimation.m_handleStop = machine.m_handleMovement.m_stopTransform;
        // Lever sprites run from up to down, matching the handle's travel.
        machine.m_handleAnimation.m_handleSprites = new[] { Art("lever up"), Art("lever high"), Art("lever low"), Art("lever down") };
        lever.GetComponent<Image>().sprite = Art("lever up");

        var oreSprites = new List<Sprite>();
        foreach (BlockLoot loot in Enum.GetValues(typeof(BlockLoot))) if (loot != BlockLoot.None) oreSprites.Add(Art(loot + " ore"));
        // Ore reels run at y 400 with the ore sprites; quantity reels run below at y 250 with six
        // number sprites.
        machine.m_oreReelController = Reels("OreReels", machine, ReelType.Ore, oreSprites.ToArray(), 400);
        machine.m_quantityReelController = Reels("QuantityReels", machine, ReelType.Numbers,
            new[] { Art("5"), Art("10"), Art("15"), Art("25"), Art("50"), Art("100") }, 250);

        var emitter = At(Obj("OreEmitter", machine.transform, typeof(Scr_OreSlotMachineEmitter)), 400, 300).GetComponent<Scr_OreSlotMachineEmitter>();
        machine.m_oreEmitter = emitter;
        emitter.m_oreInv = Ore;
        emitter.m_spawnTime = 0.02f;
        // Picks templates by the indices of the block table in Create; for example [5] is Stone
        // (listed twice), [0] Sand and [13] Diamond.
        emitter.m_blockTemplates = new[] { templates[5], templates[1], templates[0], templates[5], templates[9], templates[6], templates[13], templates[10], templates[11], templates[12], templates[7], templates[8], templates[4] };
        emitter.m_oreEmitStarted.AddListener(audio.PlayOreEmitTrack);
        emitter.m_oreEmitSingleStarted.AddListener(audio.PlayOreEmitSingleSound);
        emitter.m_oreEmitFinished.AddListener(audio.StopOreEmitTrack);
        // When emitting ends, the loop sound stops before the machine slides back up.
        emitter.m_oreEmitFinished.AddListener(machine.StartSlideUpAnimation);
        return machine;
    }

    ReelController Reels(string name, Scr_SlotMachine machine, ReelType type, Sprite[] sprites, float y)
    {
        var controller = Obj(name, machine.transform, typeof(ReelController)).GetComponent<ReelController>();
        (controller.m_slotMachine, controller.m_reelType, controller.m_sprites) = (machine, type, sprites);
        controller.m_reels = new Reel[3];
        for (int r = 0; r < 3; ++r)
        {
            // The three reels sit at x 250, 400, 550; each spins for 2, 2.5 or 3 seconds, so they
            // stop left to right.
            float x = 250 + 150 * r;
            var reel = Obj("Reel " + r, controller.transform, typeof(Reel)).GetComponent<Reel>();
            (reel.m_reelCon, reel.m_reelSpeed, reel.m_rotations, reel.reelTime) = (controller, 1000, 10, 2 + 0.5f * r);
            // Each reel's light is hidden, 60 units above its centre.
            reel.m_light = Hidden(At(Picture("Light", reel.transform, "reel light").gameObject, x, y + 60));
            var center = At(Obj("Center", reel.transform, typeof(BoxCollider2D)), x, y);
            center.GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
            // The start point is 100 units above the centre and the swap point 100 below, the
            // range the icons move through.
            var start = At(Obj("Start", reel.transform), x, y + 100);
            var swap = At(Obj("Swap", reel.transform), x, y - 100);
            // Declared inside the loop, so it captures this reel's x, centre, start and swap
            // points.
            IconMove Icon(string iconName, float iconY)
            {
                var icon = At(Obj(iconName, reel.transform, typeof(Image), typeof(BoxCollider2D), typeof(IconMove)), x, iconY);
                icon.GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
                // Both icons start on the first sprite, which is also their default.
                icon.GetComponent<Image>().sprite = sprites[0];
                var move = icon.GetComponent<IconMove>();
                (move.m_defaultSprite, move.m_reel, move.m_centerCollider, move.m_startTransform, move.m_swapTransform) = (sprites[0], reel, center.GetComponent<BoxCollider2D>(), start.transform, swap.transform);
                move.m_centeringSpeed = 10;
                return move;
            }
            // One icon starts at the centre and the other at the start point, 100 units higher.
            reel.m_icon1 = Icon("Icon1", y);
            reel.m_icon2 = Icon("Icon2", y + 100);
            controller.m_reels[r] = reel;
        }
        return controller;
    }
}

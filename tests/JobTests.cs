/*
 * Drives the example's scene end to end, one test per player job. Each test builds a Game on a
 * fresh save folder and feeds it host commands (wait, click, touch, drag, key, pause), or calls
 * scene components directly. It then asserts on component state, on which objects are active, and
 * on the sound and service lines captured from console output. Occurrences are counted by
 * splitting that text on a marker, so Split(x).Length - 1 is how often x was written. Tests that
 * reload call Start again on the same Dir, which is what carries saved data across.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job, through the example's scene, driven as a player does.</summary>
public class JobTests
{
    /// <summary>
    /// Reads the pool's private m_activePoolObjects field by reflection to learn how many particles
    /// are out; if no such instance field exists, GetField returns null and the GetValue call
    /// throws.
    /// </summary>
    static int InUse(object pool)
    {
        return (int)pool.GetType().GetField("m_activePoolObjects", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(pool);
    }

    [Fact]
    public void J1_StartAGame()
    {
        // A new game equips the first tool under each of the three tool groups, with a fist in the
        // axe slot, and starts with one spade in stock. Level 0 is shown and music plays; the
        // default sign-in succeeds, which hides SignInButton.
        using var game = new Game();
        Transform tools = game.Scene.Tools.transform;
        Assert.Same(tools.GetChild(0).GetChild(0).GetComponent<Scr_Tool>(), game.Scene.Player.m_axe);
        Assert.Same(tools.GetChild(1).GetChild(0).GetComponent<Scr_Tool>(), game.Scene.Player.m_pickaxe);
        Assert.Same(tools.GetChild(2).GetChild(0).GetComponent<Scr_Tool>(), game.Scene.Player.m_spade);
        Assert.True(game.Scene.Player.m_axe.IsFist && game.Scene.Player.m_axe.ToolType == ToolType.Axe);
        Assert.Equal(1, game.Scene.Tools.CraftedTools[game.Scene.Player.m_spade.m_toolID]);
        Assert.True(game.Active("Level 0"));
        Assert.True(game.Find<AudioSource>("Music").isPlaying);
        Assert.Contains("signed in: local player", game.Out.ToString());
        Assert.False(game.Active("SignInButton"));
    }

    [Fact]
    public void J2_MineABlock()
    {
        using var game = new Game();
        // Two seconds let the level's blocks settle before any tap; the pickaxe is stocked and
        // equipped directly rather than crafted.
        game.Run("wait 2");
        Scr_Tool pickaxe = game.Tool("Wood PickAxe");
        game.Scene.Tools.AddTools(pickaxe.GetComponent<Scr_ToolCraftBlueprint>(), 1);
        game.Scene.Tools.OnToolEquip(pickaxe);
        // A mineral of at most 4 hit points keeps the whole mining within the pickaxe's
        // durability, which is checked below.
        Scr_Block block = game.Blocks().First(b => b.BlockType == BlockType.Mineral && b.m_startingHitPoints <= 4);
        int hitPoints = block.m_startingHitPoints, before = game.Scene.Ore.GetOreQuantity(block.BlockLoot);

        // The first tap is taken alone so that the hit sound and the small crack decal can be
        // checked before mining goes on. The sound is named after the block's material and plays
        // at volume 0.6.
        game.Tap(block);
        Assert.Contains(block.GetComponent<MeshRenderer>().sharedMaterial.name + " hit volume 0.6", game.Out.ToString());
        Assert.Equal("crack small", block.GetComponent<MeshRenderer>().material.GetTexture("_DetailAlbedoMap").name);
        int taps = 1 + game.Mine(block);

        // Each pickaxe tap removes two hit points, rounding up: 3 or 4 points take 2 taps and 1
        // point takes 1. Durability falls from 3 by one per tap, and the broken block yields 2
        // ore.
        Assert.Equal((hitPoints + 1) / 2, taps);
        Assert.Equal(3 - taps, pickaxe.CurrentDurability);
        Assert.False(block.gameObject.activeSelf);
        Assert.Equal(before + 2, game.Scene.Ore.GetOreQuantity(block.BlockLoot));
        Assert.Contains(" break volume 0.9", game.Out.ToString());
        var loot = game.Find<Scr_LootParticlePool>("LootParticlePool");
        var debris = game.Find<Scr_EnviromentDestoryParticlePool>("EnviromentDestoryParticlePool");
        // Breaking the block spawns 2 loot and 5 debris particles, and three seconds later all of
        // them are back in their pools.
        Assert.Equal(2, InUse(loot));
        Assert.Equal(5, InUse(debris));
        game.Run("wait 3");
        Assert.Equal(0, InUse(loot));
        Assert.Equal(0, InUse(debris));

        // A block with no crack decals and 9 hit points, reset so the values take effect, must
        // still play one hit sound per tap. One more piece in the split output is that one extra
        // sound.
        Scr_Block bare = game.Blocks()[0];
        (bare.m_decals, bare.m_startingHitPoints) = (new Texture[0], 9);
        bare.ResetHitPoints();
        int hits = game.Out.ToString().Split(" hit volume").Length;
        game.Tap(bare);
        Assert.Equal(hits + 1, game.Out.ToString().Split(" hit volume").Length);
    }

    [Fact]
    public void J3_ClearLayersAndLevels()
    {
        using var game = new Game();
        game.Run("wait 2");
        Transform level0 = game.Scene.Levels.transform.GetChild(0);
        Scr_Block[] blocks = game.Blocks();
        // Settled blocks rest at a height equal to their layer's sibling index, within 0.25.
        Assert.All(blocks, b => Assert.Equal(b.transform.parent.GetSiblingIndex(), b.transform.position.y, 0.25f));
        foreach (Scr_Block block in blocks) game.Mine(block);

        // Mining every block hides each of level 0's layers and then the level itself, and play
        // moves on to level 1.
        Assert.False(level0.gameObject.activeSelf);
        Assert.All(level0.GetComponentsInChildren<Scr_Layer>(true), l => Assert.False(l.gameObject.activeSelf));
        Assert.Equal(1, game.Scene.Levels.Level);
        Assert.True(game.Active("Level 1"));
        Scr_Block[] next = game.Blocks();
        Assert.NotEmpty(next);
        // The next level's blocks start more than one unit above their resting height. They drop
        // into place within two seconds, and by then the block-tap hint is gone.
        Assert.All(next, b => Assert.True(b.transform.position.y > b.transform.parent.GetSiblingIndex() + 1));
        game.Run("wait 2");
        Assert.All(next, b => Assert.Equal(b.transform.parent.GetSiblingIndex(), b.transform.position.y, 0.25f));
        Assert.False(game.Active("BlockTapMessage"));

        // Forcing every random level to all-wood, fully filled layers with no soil layers must
        // give exactly two wood blocks in each wood layer. Levels are completed, at most ten
        // times, until one of them shows at least two wood layers.
        foreach (Scr_RandomLevel random in game.Scene.Levels.GetComponentsInChildren<Scr_RandomLevel>(true))
            (random.m_woodChance, random.m_blockStayOnChance, random.m_lessBlockPerLayerChance, random.m_minSoilLayer, random.m_maxSoilLayer) = (100, 100, 0, 0, 0);
        int woodLayers = 0;
        for (int i = 0; i < 10 && woodLayers < 2; ++i)
        {
            game.Scene.Levels.OnLevelComplete(game.Scene.Levels.GetComponentsInChildren<Scr_Level>().Single());
            var wood = game.Blocks().Where(b => b.BlockType == BlockType.Wood).GroupBy(b => b.transform.parent).ToList();
            Assert.All(wood, layer => Assert.Equal(2, layer.Count()));
            woodLayers = wood.Count;
        }
        Assert.True(woodLayers >= 2);
    }

    [Fact]
    public void J4_WearAndBreakTools()
    {
        // Seed 7 fixes the level layout and two wood spades are stocked. The durability bar's y
        // scale shows the fraction of uses left: 2/3 after one tap and 1/3 after two.
        using var game = new Game(seed: 7);
        game.Run("wait 2");
        Scr_Tool spade = game.Tool("Wood Spade");
        game.Scene.Tools.AddTools(spade.GetComponent<Scr_ToolCraftBlueprint>(), 2);
        game.Scene.Tools.OnToolEquip(spade);
        var bar = GameObject.Find("SpadeDurability").transform.GetChild(0);
        int taps = 0;
        while (game.Scene.Player.m_spade == spade && taps < 10)
        {
            game.Tap(game.Blocks().First(b => b.BlockType == BlockType.Soil));
            Assert.Equal("Fire", game.Find<Animator>("SpadeTap").LastTrigger);
            if (++taps < 3) Assert.Equal(1 - taps / 3f, bar.localScale.y, 0.001f);
            // The third tap breaks the first spade: stock falls from 2 to 1 and the bar refills
            // for the second spade.
            if (taps == 3)
            {
                Assert.Equal(1, game.Scene.Tools.CraftedTools[spade.m_toolID]);
                Assert.Equal(1f, bar.localScale.y);
            }
        }
        // Six taps use up both spades at three uses each. That gives two tool-broken sounds and a
        // stock of 0; the spade fist is equipped again and the bar is hidden.
        Assert.Equal(6, taps);
        Assert.Equal(2, game.Out.ToString().Split("tool broken volume 0.8").Length - 1);
        Assert.Equal(0, game.Scene.Tools.CraftedTools[spade.m_toolID]);
        Assert.Same(game.Tool("Spade Fist"), game.Scene.Player.m_spade);
        Assert.False(game.Active("SpadeDurability"));
    }

    [Fact]
    public void J5_CraftTools()
    {
        // With the tutorial off, 7 wood covers the Wood Axe's single 3-wood ingredient twice (7 /
        // 3 = 2). So the panel shows one ingredient at 3/3, no second row, Craft 2 and an enabled
        // craft button.
        using var game = new Game();
        game.Scene.Tutorial.PlayTutorial = false;
        game.Scene.Ore.AddOre(BlockLoot.Wood, 7);
        game.Run("click CraftTab", "click AxeGridButton", "click Wood Axe Slot");
        Assert.Equal("Wood Axe", game.Find<Text>("ToolTitle").text);
        Assert.Equal("CCD", game.Find<Text>("Power").text + game.Find<Text>("Gather").text + game.Find<Text>("Durability").text);
        Assert.Equal("Wood ore", game.Find<Image>("Ingredient1").sprite.name);
        Assert.Equal("3/3", game.Find<Text>("Amount1").text);
        Assert.False(game.Active("Amount2"));
        Assert.Equal("Craft 2", game.Find<Text>("CraftAllText").text);
        Assert.True(game.Find<Button>("CraftButton").interactable);

        // Crafting one axe spends 3 wood, leaving 4, and counts a step on two achievements. Child
        // 1 is shown on a slot only while the remaining ore covers its recipe. With just one craft
        // left, Craft All is disabled.
        game.Run("click CraftButton");
        Scr_Tool axe = game.Tool("Wood Axe");
        Assert.Equal(1, game.Scene.Tools.CraftedTools[axe.m_toolID]);
        Assert.Equal(4, game.Scene.Ore.GetOreQuantity(BlockLoot.Wood));
        Assert.Equal("First Wood Axe Crafted", game.Find<Text>("ToolText").text);
        Assert.Equal(1, PlayGamesPlatform.Instance.Steps["ACHIEVEMENT_ID_ROOKIE"]);
        Assert.Equal(1, PlayGamesPlatform.Instance.Steps["ACHIEVEMENT_ID_LUMBERJACK"]);
        Assert.True(GameObject.Find("Wood Axe Slot").transform.GetChild(1).gameObject.activeSelf);
        Assert.False(GameObject.Find("Stone Axe Slot").transform.GetChild(1).gameObject.activeSelf);
        Assert.False(game.Find<Button>("CraftAllButton").interactable);
        // A second later both show-tool sounds have played, and they are the last lines written.
        game.Run("wait 1");
        Assert.EndsWith("sound showTool sound volume 0.5\nsound finishShowTool sound volume 0.5\n", game.Out.ToString().Replace("\r", ""));

        // Equipping hides the sunbeam overlay, and a second craft of an already crafted tool does
        // not bring it back. With 1 wood left, crafting is disabled.
        game.Run("click EquipButton");
        Assert.False(game.Active("SunbeamOverlay"));
        Assert.Same(axe, game.Scene.Player.m_axe);
        game.Run("click CraftButton");
        Assert.Equal(2, game.Scene.Tools.CraftedTools[axe.m_toolID]);
        Assert.False(game.Active("SunbeamOverlay"));
        Assert.False(game.Find<Button>("CraftButton").interactable);
    }

    [Fact]
    public void J6_NewCraftableNotice()
    {
        using var game = new Game();
        // 3 mud alone raises no notice. Adding 2 wood makes a tool craftable, which shows the
        // notice icon and plays its sound.
        game.Scene.Ore.AddOre(BlockLoot.Mud, 3);
        Assert.False(game.Active("NewCraftIcon"));
        game.Scene.Ore.AddOre(BlockLoot.Wood, 2);
        Assert.True(game.Active("NewCraftIcon"));
        Assert.EndsWith("sound newCraftTool sound volume 0.7\n", game.Out.ToString().Replace("\r", ""));
        game.Run("click CraftTab");
        Assert.True(game.Active("SpadeGrid"));
        // Child 2 of a slot is its new marker. Opening the slot clears both the marker and the tab
        // icon, and records the blueprint as viewed.
        Transform slot = GameObject.Find("Wood Spade Slot").transform;
        Assert.True(slot.GetChild(2).gameObject.activeSelf);
        game.Run("click Wood Spade Slot");
        Assert.False(slot.GetChild(2).gameObject.activeSelf);
        Assert.False(game.Active("NewCraftIcon"));
        Assert.True(game.Scene.Tools.HasViewedBefore(slot.GetComponent<Scr_CraftSlot>().m_blueprint));
    }

    [Fact]
    public void J7_ChooseATool()
    {
        using var game = new Game();
        // With one pickaxe owned, the pickaxe group shows icon 0 switched on and icon 1 holding
        // the pickaxe, and has no icon 2.
        game.Scene.Tutorial.PlayTutorial = false;
        Scr_Tool pickaxe = game.Tool("Wood PickAxe");
        game.Scene.Tools.AddTools(pickaxe.GetComponent<Scr_ToolCraftBlueprint>(), 1);
        game.Run("click ToolTab");
        Assert.True(game.Active("AxeIcons"));
        Assert.False(game.Active("PickAxeIcons"));
        game.Run("click PickAxeGroupButton");
        Assert.True(game.Find<Toggle>("PickAxeIcon 0").isOn);
        Assert.Same(pickaxe, game.Find<Scr_ToolSlot>("PickAxeIcon 1").Tool);
        Assert.False(game.Active("PickAxeIcon 2"));

        // Choosing icon 1 equips the pickaxe, shows its full durability bar, puts its icon on the
        // tap button and plays the equip sound.
        game.Run("click PickAxeIcon 1");
        Assert.Same(pickaxe, game.Scene.Player.m_pickaxe);
        Assert.True(game.Active("PickAxeDurability"));
        Assert.Equal(1f, GameObject.Find("PickAxeDurability").transform.GetChild(0).localScale.y);
        Assert.Equal("Wood PickAxe icon", GameObject.Find("PickAxeTap").transform.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.EndsWith("sound equipTool sound volume 0.6\n", game.Out.ToString().Replace("\r", ""));
    }

    [Fact]
    public void J8_SeeTheOre()
    {
        using var game = new Game();
        game.Scene.Ore.AddOre(BlockLoot.Stone, 7);
        game.Scene.Ore.AddOre(BlockLoot.Gold, 2);
        game.Run("click OreTab");
        // Each ore row's child 2 text is its count, and ore that was never added reads 0.
        Assert.Equal("7", GameObject.Find("StoneOre").transform.GetChild(2).GetComponent<Text>().text);
        Assert.Equal("2", GameObject.Find("GoldOre").transform.GetChild(2).GetComponent<Text>().text);
        Assert.Equal("0", GameObject.Find("MudOre").transform.GetChild(2).GetComponent<Text>().text);
    }

    [Fact]
    public void J9_FreeOre()
    {
        using var game = new Game();
        // Total sums the counts of every BlockLoot value, so the slot machine's gain is measured
        // across all ore.
        int Total() => System.Enum.GetValues(typeof(BlockLoot)).Cast<BlockLoot>().Sum(game.Scene.Ore.GetOreQuantity);
        // F1 opens the slot machine. The downward drag pulls the lever, and within 0.2 seconds the
        // handle sprite is no longer the raised one.
        game.Run("key F1", "wait 1.2");
        Assert.True(game.Active("SlotMachine"));
        game.Run("drag 700 400 0 -20");
        Assert.Contains("sound pullLeverSound volume 0.7", game.Out.ToString());
        game.Run("wait 0.2");
        Assert.NotEqual("lever up", game.Find<Image>("HandleSprite").sprite.name);
        // After six more seconds every reel has stopped and lit. Each quantity result indexes the
        // amounts table; results 0, 5 and 2 would give 5 + 100 + 15 = 120 ore in all. The loot of
        // the first ore reel is one past its result value.
        game.Run("wait 6");
        Assert.All(game.Scene.SlotMachine.GetComponentsInChildren<Reel>(), r => Assert.True(r.m_light.activeSelf));
        Assert.Contains("sound reelSucessSound volume 0.8", game.Out.ToString());
        int gained = Total();
        var ore = game.Scene.SlotMachine.m_oreReelController.GetReelResults();
        var quantity = game.Scene.SlotMachine.m_quantityReelController.GetReelResults();
        int[] amounts = { 5, 10, 15, 25, 50, 100 };
        Assert.Equal(Enumerable.Range(0, 3).Sum(i => amounts[quantity[i]]), gained);
        Assert.True(game.Scene.Ore.GetOreQuantity((BlockLoot)(ore[0] + 1)) >= amounts[quantity[0]]);
        // Ten seconds later the machine has closed and its ore results are empty.
        game.Run("wait 10");
        Assert.False(game.Active("SlotMachine"));
        Assert.Empty(game.Scene.SlotMachine.m_oreReelController.GetReelResults());
    }

    [Fact]
    public void J10_Adverts()
    {
        using var game = new Game();
        var money = game.Find<Scr_MoneyMaker>("MoneyMaker");
        int skipped = 0, errors = 0;
        money.m_advertSkipped.AddListener(() => ++skipped);
        money.m_advertError.AddListener(() => ++errors);
        // The test sets step 4 so that CraftTutorialStep5 is accepted, which unlocks the advert
        // button for the clicks below.
        game.Scene.Tutorial.CurrentCraftTutorialStep = 4;
        game.Scene.Tutorial.CraftTutorialStep5();

        // While an advert shows, time scale is 0 and Time.time stands still. About three seconds
        // after the click, time scale is back to 1 and the slot machine has opened.
        game.Run("click AdvertButton", "wait 1");
        Assert.True(Advertisement.isShowing);
        Assert.Equal(0f, Time.timeScale);
        float held = Time.time;
        game.Run("wait 1");
        Assert.Equal(held, Time.time);
        game.Run("wait 1.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(game.Active("SlotMachine"));

        // A skipped advert raises the skipped event once. With no advert ready, a click raises the
        // error event and leaves time running.
        Advertisement.NextResult = ShowResult.Skipped;
        game.Run("click AdvertButton", "wait 3.1");
        Assert.Equal(1, skipped);
        Advertisement.NoAdReady = true;
        game.Run("click AdvertButton");
        Assert.Equal(1, errors);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J11_GooglePlay()
    {
        // Sign-in is refused before the host starts, so the login counts as cancelled. A manual
        // sign-in then fails once and keeps the button; once allowed, it succeeds and hides the
        // button.
        using var game = new Game(beforeStart: () => Social.RefuseSignIn = true);
        int errors = 0;
        game.Scene.PlayService.m_googlePlayError.AddListener(() => ++errors);
        Assert.True(game.Scene.PlayService.CanceledLogin);
        game.Run("click OptionTab", "click SignInButton");
        Assert.Equal(1, errors);
        Assert.True(game.Active("SignInButton"));
        Social.RefuseSignIn = false;
        game.Run("click SignInButton");
        Assert.False(game.Active("SignInButton"));

        // The punch count is set to 9999 so that the fist taps which mine the first block complete
        // the punch achievement.
        game.Run("click OptionTab", "wait 1");
        game.Scene.PlayService.FistHitCount = 9999;
        game.Mine(game.Blocks()[0]);
        Assert.Equal(100.0, Social.Progress["ACHIEVEMENT_ID_PICK_DREAMS"]);
        // Mining a cloud block adds one step to ACHIEVEMENT_ID_SKYWATCHER. Each of the two buttons
        // then writes its shown line, and the leaderboard is given a score of 1.
        game.Mine(GameObject.Find("CloudBlock 0-0").GetComponent<Scr_Block>());
        Assert.Equal(1, PlayGamesPlatform.Instance.Steps["ACHIEVEMENT_ID_SKYWATCHER"]);
        game.Run("click OptionTab", "click LeaderboardButton", "click AchievementsButton");
        Assert.Equal(1, Social.Scores["LEADERBOARD_ID_MINERALS_LEVELS"]);
        Assert.Contains("leaderboard shown: LEADERBOARD_ID_MINERALS_LEVELS best 1", game.Out.ToString());
        Assert.Contains("achievements shown: ", game.Out.ToString());
        // Twenty-four direct block-achievement calls, with a null block, give one step of
        // ACHIEVEMENT_ID_GOING_PLACES.
        for (int i = 0; i < 24; ++i) game.Scene.PlayService.BlockAchievement(null, 1);
        Assert.Equal(1, PlayGamesPlatform.Instance.Steps["ACHIEVEMENT_ID_GOING_PLACES"]);
    }

    [Fact]
    public void J12_SaveAndLoad()
    {
        // This run starts with seed 6 and sign-in refused. Sound is switched off, level 0 is mined
        // out, two spades are stocked and one soil tap wears the equipped spade, so each restored
        // value checked below differs from a new game's.
        using var game = new Game(seed: 6, beforeStart: () => Social.RefuseSignIn = true);
        game.Run("wait 2", "click OptionTab", "click SoundSwitch", "click OptionTab", "wait 1");
        foreach (Scr_Block b in game.Blocks()) game.Mine(b);
        game.Run("wait 2");
        Scr_Tool spade = game.Tool("Wood Spade");
        game.Scene.Tools.AddTools(spade.GetComponent<Scr_ToolCraftBlueprint>(), 2);
        game.Scene.Tools.OnToolEquip(spade);
        game.Tap(game.Blocks().First(b => b.BlockType == BlockType.Soil));
        int level = game.Scene.Levels.Level, stone = game.Scene.Ore.GetOreQuantity(BlockLoot.Stone);
        int blocks = game.Scene.PlayService.RunningBlockDestoryedCount, punches = game.Scene.PlayService.FistHitCount;
        Assert.True(level >= 1 && blocks > 0 && punches > 0);
        // Pausing writes GameData.dat into Dir, and its bytes are kept for the truncated-file
        // check at the end.
        game.Run("pause");
        Assert.True(File.Exists(Path.Combine(game.Dir, "GameData.dat")));
        byte[] saved = File.ReadAllBytes(Path.Combine(game.Dir, "GameData.dat"));

        // Restarting on the same folder with another seed must restore each of the following.
        // Sound off, the level and the stone count. The equipped spade with stock 2 and durability
        // 2 (3 minus one tap). The block and punch counters, and the cancelled login, so no
        // sign-in follows the first refusal.
        game.Start(seed: 2);
        game.Run("click OptionTab");
        Assert.False(game.Find<Scr_ButtonSwitch>("SoundSwitch").ButtonState);
        Assert.Equal(0f, Scr_SoundController.SoundEffectLevel);
        Assert.Equal(level, game.Scene.Levels.Level);
        Assert.True(game.Active("Level " + level));
        Assert.Equal(stone, game.Scene.Ore.GetOreQuantity(BlockLoot.Stone));
        spade = game.Tool("Wood Spade");
        Assert.Same(spade, game.Scene.Player.m_spade);
        Assert.Equal(2, game.Scene.Tools.CraftedTools[spade.m_toolID]);
        Assert.True(game.Scene.Tools.HasCraftBefore(spade.GetComponent<Scr_ToolCraftBlueprint>()));
        Assert.Equal(2, spade.CurrentDurability);
        Assert.Equal(blocks, game.Scene.PlayService.RunningBlockDestoryedCount);
        Assert.Equal(punches, game.Scene.PlayService.FistHitCount);
        Assert.True(game.Scene.PlayService.CanceledLogin);
        // The tutorial is still pending, because none of its steps were completed before the save.
        Assert.True(game.Scene.Tutorial.PlayTutorial);
        Assert.DoesNotContain("signed in", game.Out.ToString().Split("sign-in refused")[1]);

        // Deleting the save removes the file and asks the application to quit.
        game.Run("click DeleteSaveButton");
        Assert.False(File.Exists(Path.Combine(game.Dir, "GameData.dat")));
        Assert.True(Application.QuitRequested);

        // A save cut to half its length does not load: the game starts over at level 0 with the
        // tutorial on.
        File.WriteAllBytes(Path.Combine(game.Dir, "GameData.dat"), saved[..(saved.Length / 2)]);
        game.Start();
        Assert.True(game.Active("Level 0"));
        Assert.True(game.Scene.Tutorial.PlayTutorial);
    }

    [Fact]
    public void J13_SoundSettings()
    {
        // Switching music off stops it, sets its level to 0 and shows the switch's child 1 in
        // place of child 0. Switching it back on restores full volume.
        using var game = new Game();
        var music = game.Find<AudioSource>("Music");
        game.Run("click OptionTab", "click MusicSwitch");
        Assert.False(music.isPlaying);
        Assert.Equal(0f, Scr_SoundController.MusicEffectLevel);
        Assert.True(GameObject.Find("MusicSwitch").transform.GetChild(1).gameObject.activeSelf);
        Assert.False(GameObject.Find("MusicSwitch").transform.GetChild(0).gameObject.activeSelf);
        game.Run("click MusicSwitch");
        Assert.True(music.isPlaying);
        Assert.Equal(1f, music.volume);

        // With sound off, both the panel slide and a block hit play at volume 0. Turning sound
        // back on returns the hit to volume 0.6.
        game.Run("click SoundSwitch", "click OptionTab", "wait 2");
        Assert.Contains("sound panelSlideDown sound volume 0\n", game.Out.ToString().Replace("\r", ""));
        game.Tap(game.Blocks()[0]);
        Assert.EndsWith("hit volume 0\n", game.Out.ToString().Replace("\r", ""));
        game.Run("click OptionTab", "click SoundSwitch", "click OptionTab", "wait 1");
        game.Tap(game.Blocks()[0]);
        Assert.EndsWith("volume 0.6\n", game.Out.ToString().Replace("\r", ""));
    }

    [Fact]
    public void J14_Tutorial()
    {
        // A new game opens on the tutorial: the tap hint shows, adverts are locked, and the
        // avoidance button reports that no tool has been crafted.
        using var game = new Game();
        Assert.True(game.Active("BlockTapMessage"));
        Assert.False(game.Find<Button>("AdvertButton").interactable);
        game.Run("click AdvertAvoidanceButton");
        Assert.Equal("No Tools Crafted!", game.Find<Scr_Message>("Message").m_title.text);

        // Three wood moves the tutorial to the craft tab. The screen greys out and both the ore
        // tab and block tapping are disabled, so clicking the ore tab opens nothing.
        game.Scene.Ore.AddOre(BlockLoot.Wood, 3);
        Assert.True(game.Active("GreyOut") && game.Active("CraftTabMessage"));
        Assert.False(game.Find<Button>("OreTab").interactable);
        Assert.False(game.Find<Scr_PointerBlockHit>("Player").enabled);
        game.Run("click OreTab");
        Assert.False(game.Active("OrePanel"));

        // Each later step unlocks one control and shows its message, while other grid buttons,
        // slots and the take button stay disabled.
        game.Run("click CraftTab");
        Assert.True(game.Active("AxeIconMessage"));
        Assert.False(game.Find<Button>("PickAxeGridButton").interactable);
        Assert.False(game.Find<Toggle>("Stone Axe Slot").interactable);
        game.Run("click Wood Axe Slot");
        Assert.True(game.Active("CraftButtonMessage"));
        game.Run("click CraftButton");
        Assert.True(game.Active("EquipButtonMessage"));
        Assert.False(game.Find<Button>("TakeButton").interactable);
        game.Run("click EquipButton");

        // Equipping the crafted axe ends the tutorial, removes its overlays and messages, and
        // unlocks adverts and the ore tab.
        Assert.False(game.Scene.Tutorial.PlayTutorial);
        Assert.False(game.Active("GreyOut") || game.Active("EquipButtonMessage") || game.Active("AdvertAvoidanceButton"));
        Assert.True(game.Find<Button>("AdvertButton").interactable && game.Find<Button>("OreTab").interactable);
        Assert.Same(game.Tool("Wood Axe"), game.Scene.Player.m_axe);
    }

    [Fact]
    public void J15_Panels()
    {
        // A panel takes 0.6 seconds to slide open and stops block tapping. Another tab swaps
        // panels at once, and clicking a panel's own tab closes it and restores tapping. The
        // slide-up, swap and slide-down sounds play in that order.
        using var game = new Game();
        var pointer = game.Find<Scr_PointerBlockHit>("Player");
        game.Run("click OreTab", "wait 0.6");
        Assert.True(game.Active("OrePanel"));
        Assert.False(pointer.enabled);
        game.Run("click ToolTab");
        Assert.True(game.Active("ToolPanel"));
        Assert.False(game.Active("OrePanel"));
        game.Run("click ToolTab", "wait 0.6");
        Assert.False(game.Active("ToolPanel"));
        Assert.True(pointer.enabled);
        string sounds = game.Out.ToString();
        Assert.True(sounds.IndexOf("panelSlideUp") < sounds.IndexOf("panelSwap") && sounds.IndexOf("panelSwap") < sounds.IndexOf("panelSlideDown"));
        game.Run("click OptionTab", "wait 0.6");
        Assert.True(game.Active("OptionPanel"));

        // The sheet's close and tool-open methods are also called directly with argument 1, and
        // they close the tool panel and reopen it.
        var sheet = game.Find<Scr_UI_PanelController>("PanelSheet");
        game.Run("click ToolTab", "wait 0.6");
        sheet.OnClosePanelInvisbleAndQuite(1);
        game.Run("wait 0.6");
        Assert.False(game.Active("ToolPanel"));
        sheet.ToolButtonClick(1);
        Assert.True(game.Active("ToolPanel"));
    }

    [Fact]
    public void J16_FAQ()
    {
        // The FAQ button shows the tip overlays, and the first block tap hides them while still
        // counting as a hit.
        using var game = new Game();
        game.Run("wait 2", "click OptionTab", "click FAQButton", "click OptionTab", "wait 1");
        Assert.True(game.Active("BlocksTip") && game.Active("FreeOreTip"));
        Scr_Block block = game.Blocks()[0];
        game.Tap(block);
        Assert.False(game.Active("BlocksTip") || game.Active("ToolsTip"));
        Assert.Contains(" hit volume 0.6", game.Out.ToString());
    }

    [Fact]
    public void J17_Scenery()
    {
        // Screen width is set before start. LeftCloud moves 2 units a second until it wraps back
        // to CloudSpawn, and the cloud block mined earlier is then shown again.
        using var game = new Game(beforeStart: () => Screen.width = 1600);
        Transform cloud = GameObject.Find("LeftCloud").transform, spawn = GameObject.Find("CloudSpawn").transform;
        Scr_Block cloudBlock = cloud.GetComponentInChildren<Scr_Block>();
        game.Mine(cloudBlock);
        Assert.False(cloudBlock.gameObject.activeSelf);
        float x = cloud.position.x;
        game.Run("wait 1");
        Assert.Equal(x + 2, cloud.position.x, 0.1f);
        for (int i = 0; i < 1000 && cloud.position.x > spawn.position.x + 0.1f; ++i) Host.Frames(1);
        Assert.Equal(spawn.position.x, cloud.position.x, 0.1f);
        Assert.True(cloudBlock.gameObject.activeSelf);

        // The rotating sunbeam turns within half a second, the static one has an x scale of 2, and
        // the frame counter reads 50.
        Transform beam = GameObject.Find("RotatingSunbeam").transform;
        Quaternion before = beam.rotation;
        game.Run("wait 0.5");
        Assert.NotEqual(before.z, beam.rotation.z);
        Assert.Equal(2f, GameObject.Find("StaticSunbeam").transform.localScale.x);
        Assert.Equal("50", game.Find<UnityEngine.UI.Text>("FpsValue").text);
    }
}

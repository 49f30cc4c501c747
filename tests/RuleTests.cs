/*
 * Checks single rules that the job tests rest on, each in a fresh Game, often by setting fields or
 * calling handlers directly so that a rule is tested apart from the rest of play. Game redirects
 * the console and resets static engine and sound state, which are shared across the process; that
 * is why the assembly attribute turns off parallel test runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules that the jobs rest on, through the example's scene.</summary>
public class RuleTests
{
    [Fact]
    public void OreInventorySpendsAllOrNothing()
    {
        using var game = new Game();
        Scr_OreInventory ore = game.Scene.Ore;
        ore.AddOre(BlockLoot.Stone, 5);

        // Asking for 6 of 5 stone fails and spends nothing, while exactly 5 empties the count.
        // BlockLoot.None cannot be spent, not even 0 of it.
        Assert.False(ore.RemoveOreQuantity(BlockLoot.Stone, 6));
        Assert.Equal(5, ore.GetOreQuantity(BlockLoot.Stone));
        Assert.True(ore.RemoveOreQuantity(BlockLoot.Stone, 5));
        Assert.Equal(0, ore.GetOreQuantity(BlockLoot.Stone));
        Assert.False(ore.RemoveOreQuantity(BlockLoot.None, 0));
    }

    [Fact]
    public void BrokenToolIsReplacedByStockThenAnEarlierToolThenTheFist()
    {
        using var game = new Game();
        Scr_ToolInventory tools = game.Scene.Tools;
        // With stock 2, a broken stone axe stays equipped. With one wood axe in stock, the next
        // stone break falls back to wood. With no wood and one stone left, the break equips the
        // fist and leaves stone at 0.
        Scr_Tool fist = game.Tool("Axe Fist"), wood = game.Tool("Wood Axe"), stone = game.Tool("Stone Axe");
        tools.CraftedTools[stone.m_toolID] = 2;
        tools.OnToolBroken(stone);
        Assert.Same(stone, game.Scene.Player.m_axe);

        tools.CraftedTools[wood.m_toolID] = 1;
        tools.OnToolBroken(stone);
        Assert.Same(wood, game.Scene.Player.m_axe);

        tools.CraftedTools[wood.m_toolID] = 0;
        tools.CraftedTools[stone.m_toolID] = 1;
        tools.OnToolBroken(stone);
        Assert.Same(fist, game.Scene.Player.m_axe);
        Assert.Equal(0, tools.CraftedTools[stone.m_toolID]);
    }

    [Fact]
    public void CraftPanelTakesTheLowestCountAndSkipsNoneIngredients()
    {
        using var game = new Game();
        game.Scene.Tutorial.PlayTutorial = false;
        // 9 wood and 7 stone against a Stone Axe costing 3 of each give min(9 / 3, 7 / 3) = min(3,
        // 2) = 2 crafts. Selecting that slot turns the Wood Axe toggle off, and the recipe has no
        // third row. Crafting all spends 6 of each, leaving 3 wood and 1 stone, so only Wood Axe
        // stays affordable and the label falls back to Craft All.
        game.Scene.Ore.AddOre(BlockLoot.Wood, 9);
        game.Scene.Ore.AddOre(BlockLoot.Stone, 7);
        game.Run("click CraftTab", "click AxeGridButton", "click Wood Axe Slot", "click Stone Axe Slot");
        Assert.False(game.Find<Toggle>("Wood Axe Slot").isOn);
        Assert.Equal("3/3", game.Find<Text>("Amount2").text);
        Assert.False(game.Active("Amount3"));
        Assert.Equal("Craft 2", game.Find<Text>("CraftAllText").text);
        game.Run("click CraftAllButton");
        Assert.Equal(2, game.Scene.Tools.CraftedTools[game.Tool("Stone Axe").m_toolID]);
        Assert.Equal(3, game.Scene.Ore.GetOreQuantity(BlockLoot.Wood));
        Assert.Equal(1, game.Scene.Ore.GetOreQuantity(BlockLoot.Stone));
        Assert.True(GameObject.Find("Wood Axe Slot").transform.GetChild(1).gameObject.activeSelf);
        Assert.False(GameObject.Find("Stone Axe Slot").transform.GetChild(1).gameObject.activeSelf);
        Assert.False(game.Find<Button>("CraftButton").interactable);
        Assert.Equal("Craft All", game.Find<Text>("CraftAllText").text);
    }

    [Fact]
    public void LevelsPlayInOrderThenAtRandomFromTheLast35()
    {
        using var game = new Game();
        Scr_LevelController levels = game.Scene.Levels;
        Scr_Level Current() => levels.GetComponentsInChildren<Scr_Level>().Single();
        // Completing level 0 moves play to sibling 1. Over 60 more completions, every sibling
        // index drawn is at least LevelCount - 35, with more than 20 distinct levels. Completing
        // from Level 149 sets Level to LevelCount - 32.
        levels.OnLevelComplete(Current());
        Assert.Equal(1, Current().transform.GetSiblingIndex());
        var drawn = new HashSet<int>();
        for (int i = 0; i < 60; ++i)
        {
            levels.OnLevelComplete(Current());
            drawn.Add(Current().transform.GetSiblingIndex());
        }
        Assert.True(drawn.Min() >= Scene.LevelCount - 35 && drawn.Count > 20);
        levels.Level = 149;
        levels.OnLevelComplete(Current());
        Assert.Equal(Scene.LevelCount - 32, levels.Level);
    }

    [Fact]
    public void ParticlePoolsAllocateUntilFullAndReleaseBySwapping()
    {
        using var game = new Game();
        var pool = game.Find<Scr_EnviromentDestoryParticlePool>("EnviromentDestoryParticlePool");
        // The debris pool hands out 100 particles and then null. Releasing the particle at index
        // 10 swaps it with the last one, at index 99, and the next allocation returns the released
        // particle. The loot pool shows the same swap with two particles.
        var taken = Enumerable.Range(0, 100).Select(i => pool.AllocateParticle()).ToList();
        Assert.Null(pool.AllocateParticle());
        pool.DeallocateParticle(taken[10]);
        Assert.Equal(99, taken[10].PoolIndex);
        Assert.Equal(10, taken[99].PoolIndex);
        Assert.Same(taken[10], pool.AllocateParticle());

        var loot = game.Find<Scr_LootParticlePool>("LootParticlePool");
        var first = loot.AllocateParticle();
        var second = loot.AllocateParticle();
        loot.DeallocateParticle(first);
        Assert.Equal(0, second.PoolIndex);
        Assert.Same(first, loot.AllocateParticle());
    }

    [Fact]
    public void LayersAndLevelsCountDownTheirChildren()
    {
        using var game = new Game(seed: 6);
        Scr_Level level = game.Scene.Levels.GetComponentsInChildren<Scr_Level>().Single();
        Scr_Layer[] layers = level.GetComponentsInChildren<Scr_Layer>();
        int completed = 0;
        level.OnLevelComplete.AddListener(l => ++completed);
        Assert.True(layers.Length > 1);
        foreach (Scr_Layer layer in layers)
        {
            Assert.Equal(0, completed);
            // Seed 6 gives a level of several layers. Calling OnBlockDestroy once per active block
            // hides a layer only on the last call, and the level completes once, after its last
            // layer.
            for (int i = layer.ActiveBlocks; i > 1; --i) layer.OnBlockDestroy(null, 0);
            Assert.True(layer.gameObject.activeSelf);
            layer.OnBlockDestroy(null, 0);
            Assert.False(layer.gameObject.activeSelf);
        }
        Assert.Equal(1, completed);
        Assert.False(level.gameObject.activeSelf);
    }

    [Fact]
    public void NewCraftToolFlagsOneToolACall()
    {
        using var game = new Game();
        game.Scene.Tutorial.PlayTutorial = false;
        var notice = game.Find<Scr_UI_NewCraftTool>("NewCraftTool");
        var flagged = new List<string>();
        notice.m_newCraftToolEvent.AddListener(b => flagged.Add(b.m_toolName));
        // 3 wood flags the Wood Axe and 3 stone flags the Stone Axe. Two zero-quantity adds then
        // flag only the Wood PickAxe, so a tool that becomes craftable is flagged on a later call
        // rather than alongside another.
        game.Scene.Ore.AddOre(BlockLoot.Wood, 3);
        game.Scene.Ore.AddOre(BlockLoot.Stone, 3);
        Assert.Equal(new[] { "Wood Axe", "Stone Axe" }, flagged);
        game.Scene.Ore.AddOre(BlockLoot.Stone, 0);
        game.Scene.Ore.AddOre(BlockLoot.Stone, 0);
        Assert.Equal(new[] { "Wood Axe", "Stone Axe", "Wood PickAxe" }, flagged);
    }

    [Fact]
    public void TutorialStepsRunOnlyInOrderAndResumeFromALoad()
    {
        using var game = new Game();
        Scr_Tutorial tutorial = game.Scene.Tutorial;
        // Steps 3 and 2 are ignored before step 1. After step 1, step 3 is still ignored and step
        // 2 advances. A reload after pausing resumes at step 1, with the craft tab message shown
        // and adverts still locked.
        tutorial.CraftTutorialStep3();
        tutorial.CraftTutorialStep2();
        Assert.Equal(0, tutorial.CurrentCraftTutorialStep);
        Assert.False(game.Active("AxeIconMessage"));
        tutorial.CraftTutorialStep1();
        tutorial.CraftTutorialStep3();
        Assert.Equal(1, tutorial.CurrentCraftTutorialStep);
        tutorial.CraftTutorialStep2();
        Assert.Equal(2, tutorial.CurrentCraftTutorialStep);
        game.Run("pause");

        game.Start();
        Assert.Equal(1, game.Scene.Tutorial.CurrentCraftTutorialStep);
        Assert.True(game.Active("CraftTabMessage"));
        Assert.False(game.Find<Button>("AdvertButton").interactable);
    }

    [Fact]
    public void SlotMachinePairsEachOreReelWithItsQuantityReel()
    {
        using var game = new Game();
        game.Run("key F1", "wait 1.2");
        var emitter = game.Scene.SlotMachine.m_oreEmitter;
        // Ore results pair by position with quantity results, which index the amounts table.
        // Positions 0 and 2 both hold ore 0 with quantities 5 and 15, giving 20 mud. Position 1
        // holds ore 11 with 100, which goes to wood, and sand gets nothing.
        emitter.StartEmitter(new List<int> { 0, 11, 0 }, new List<int> { 0, 5, 2 });
        Assert.Equal(20, game.Scene.Ore.GetOreQuantity(BlockLoot.Mud));
        Assert.Equal(100, game.Scene.Ore.GetOreQuantity(BlockLoot.Wood));
        Assert.Equal(0, game.Scene.Ore.GetOreQuantity(BlockLoot.Sand));
    }
}

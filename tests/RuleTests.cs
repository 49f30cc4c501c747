using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void OreInventorySpendsAllOrNothing()
    {
        EngineLoop.Reset();
        var ore = new GameObject("ore").AddComponent<Scr_OreInventory>();
        ore.AddOre(BlockLoot.Stone, 5);

        Assert.False(ore.RemoveOreQuantity(BlockLoot.Stone, 6));
        Assert.Equal(5, ore.GetOreQuantity(BlockLoot.Stone));
        Assert.True(ore.RemoveOreQuantity(BlockLoot.Stone, 5));
        Assert.Equal(0, ore.GetOreQuantity(BlockLoot.Stone));
        Assert.False(ore.RemoveOreQuantity(BlockLoot.None, 0));
    }
}

/*
 * Builds a lone map in scene 9 with the scene builder and calls MapManager directly. This checks
 * seeding, growth and the choice of tree kind apart from a run. Launching the title first resets
 * DataManager and the engine host, so the tree book starts empty.
 */
using UnityEngine;
using Xunit;

public class MapManagerTests
{
    static MapManager Build(string layout, int stageNum)
    {
        MapManager map = null;
        Play.Launch(0);
        // The builder assigns the local variable only when scene 9 loads, so map stays null until
        // LoadScene has run.
        EngineHost.RegisterScene(9, () => map = Scenes.Map(layout, stageNum, true, Vector3.zero));
        Commands.Run("wait 0.1");
        EngineHost.LoadScene(9);
        Commands.Run("wait 0.1");
        return map;
    }

    [Fact]
    public void SeedingLeavesArrowsAndHarvestedTilesAlone()
    {
        MapManager map = Build("NL", 1);
        // Tile 0 is harvested first, so seeding it afterwards has no effect.
        map.GainTree(0);
        map.EmptyToSeed(0);
        map.EmptyToSeed(1);
        // Waiting 1.1 seconds is long enough for a seed on an ordinary map to grow, so the
        // unchanged types show that neither tile was seeded.
        Commands.Run("wait 1.1");
        Assert.Equal(TILETYPE.AFTERTREE, map.typeTile[0]);
        Assert.Equal(TILETYPE.LEFT, map.typeTile[1]);
    }

    [Fact]
    public void OnATutorialMapSeedsWaitForTransTree()
    {
        MapManager map = Build("NNN", 1);
        map.IsTutorialToTrue();
        map.EmptyToSeed(1);
        // On a tutorial map, two seconds are not enough for the seed to become a tree.
        Commands.Run("wait 2");
        Assert.Equal(TILETYPE.NOTHING, map.typeTile[1]);

        // TransTree turns only the seeded tile into a tree and leaves the untouched tile 2 empty.
        map.TransTree();
        Assert.Equal(TILETYPE.TREE, map.typeTile[1]);
        Assert.Equal(TILETYPE.NOTHING, map.typeTile[2]);
    }

    [Fact]
    public void DecideTreeGivesANewKindOfTheStageElseMinusOne()
    {
        MapManager map = Build("NNN", 3);
        int kind = map.DecideTree(0);
        // On stage 3, DecideTree returns a zero-based kind from 8 to 11.
        Assert.InRange(kind, 8, 11);

        for (int i = 9; i <= 12; i++)
        {
            // UpdateTreeBook takes one-based numbers, as the TREE keys do, so 9 to 12 cover
            // indices 8 to 11. With all four owned, no new kind is left and DecideTree returns −1.
            DataManager.getInstance.UpdateTreeBook(i);
        }
        Assert.Equal(-1, map.DecideTree(0));
    }
}

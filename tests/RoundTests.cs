/*
 * Swipes lines on boards set with Play.SetBoard and waits out the round, then checks the board,
 * the target and step texts, and the game-over panel. Targets reads EliminateCore's private target
 * list by reflection, so a test can move a target's Process before the round.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.Infos;
using UnityEngine;

/// <summary>
/// Swipes that make lines: the round of clearing, falling and refilling, what it counts, and the game's end.
/// </summary>
public class RoundTests
{
    private static List<GameTargetInfo> Targets()
    {
        FieldInfo field = typeof(EliminateCore).GetField("_winConditionList", BindingFlags.NonPublic | BindingFlags.Instance);
        return (List<GameTargetInfo>)field.GetValue(EliminateCore.instance);
    }

    [Fact]
    public void LineClearsAndTheBlocksAboveFallAndNewOnesFillTheBoard()
    {
        Play.Start("main_scene");
        // Swiping (4, 1) up swaps its 3 with the 4 at (3, 1); row 3 becomes 3334343, so columns 0
        // to 2 of row 3 clear.
        Play.SetBoard("1212121", "3434343", "1212121", "3434343", "1312121", "3434343", "1212121");
        TouchItemBind above = Play.Block(2, 1);
        Play.Swipe(Play.Block(4, 1), 0f, 40f);
        TouchItemBind[] line = { Play.Block(3, 0), Play.Block(3, 1), Play.Block(3, 2) };

        Play.Wait(0.3f);
        // Group 3's green is 0.7; a clearing block is darkened to 0.7 times that and fades and
        // shrinks.
        Assert.Equal(0.7f * 0.7f, line[1].img_background.color.g, 3);
        Assert.True(line[1].img_background.color.a < 1f && line[1].rect.localScale.x < 1f);
        Assert.Contains(Host.Graphics(), graphic => graphic.transform.parent.parent.name == "starTemplete(Clone)");

        Play.Wait(2f);
        Assert.All(line, block => Assert.True(block == null));
        // Each of columns 0 to 2 loses one block from row 3, so the block at (2, 1) falls one row
        // into (3, 1).
        Assert.Same(above, Play.Block(3, 1));
        var cells = new HashSet<int>();
        foreach (var block in Play.Blocks())
        {
            Assert.True(cells.Add(block.keyInfo.hangNum * 7 + block.keyInfo.lieNum));
            Assert.Equal(Play.Cell(block.keyInfo.hangNum, block.keyInfo.lieNum), block.rect.anchoredPosition);
        }

        Assert.Equal(49, cells.Count);
        Assert.False(Main.mainInstance.rect_top_mask.activeSelf);
    }

    /// <summary>
    /// Each swipe is upward. In the L, (3, 6) swaps its 3 into (2, 6), making 3s at row 2 columns 4
    /// to 6 and column 6 rows 0 to 2, five blocks with (2, 6) shared.
    /// </summary>
    [Theory]
    [InlineData("1212133 3434343 1212121 3434343 1212121 3434343 1212121", 1, 4, 3)] // a line of three
    [InlineData("1213323 3434434 1212121 3434343 1212121 3434343 1212121", 1, 5, 4)] // a line of four
    [InlineData("1212123 3434243 1212331 3434343 1212121 3434343 1212121", 3, 6, 5)] // an L: its corner stands in both lines
    public void RoundCountsEachDestroyedType3BlockOnceAndTakesOneStep(string board, int hang, int lie, int count)
    {
        Play.Start("main_scene");
        Play.SetBoard(board.Split(' '));

        Play.Swipe(Play.Block(hang, lie), 0f, 40f);
        Play.Wait(2f);

        Assert.Equal("消除:" + count + "/100\n类型:3", Main.mainInstance.txt_process_info.text);
        Assert.Equal("剩余步数:99", Main.mainInstance.txt_game_step_info.text);
    }

    [Fact]
    public void NewBlockWithAPairOfEachGroupBesideItStillFillsTheBoard()
    {
        Play.Start("main_scene");
        Play.SetBoard("1213121", "3433434", "2114221", "3434343", "3431343", "2341234", "2413243");
        UnityEngine.Random.InitState(4); // the two new blocks above row 2 of column 3 come out in group 4

        Play.Swipe(Play.Block(6, 2), 40f, 0f); // a line down column 3; row 2's new block has 1 1 left, 2 2 right, 3 3 below
        Play.Wait(10f);

        Assert.All(Play.Blocks(), block => Assert.NotNull(block.keyInfo));
        Assert.False(Main.mainInstance.rect_top_mask.activeSelf);
    }

    [Fact]
    public void TimeOutLosesTheGame()
    {
        Play.Start("main_scene");
        Play.Wait(119.5f);
        // Play.Find gives null while no graphic named rect_game_over is listed by Host.Graphics().
        Assert.Null(Play.Find("rect_game_over"));

        Play.Wait(1f);
        Assert.NotNull(Play.Find("rect_game_over"));
        Assert.Equal("游戏失败！", Main.mainInstance.txt_game_over.text);
    }

    [Fact]
    public void RoundReachingTheTargetWinsAndOneUsingTheLastStepLoses()
    {
        Play.Start("main_scene");
        // The first target is the group-3 count: 97 plus the line's 3 reaches 100 and wins.
        Targets()[0].Process = 97;
        Play.SwipeLineOfThreeType3();
        Play.Wait(2f);
        Assert.Equal("游戏获胜！", Main.mainInstance.txt_game_over.text);

        Play.Start("main_scene");
        // The third target is expected to be the step limit: with Process at 1, this round takes
        // the last step and loses even though it clears a line.
        Targets()[2].Process = 1;
        Play.SwipeLineOfThreeType3();
        Play.Wait(2f);
        Assert.Equal("游戏失败！", Main.mainInstance.txt_game_over.text);
        Assert.NotNull(Play.Find("rect_game_over"));
    }
}

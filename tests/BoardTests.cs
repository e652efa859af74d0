/*
 * Runs main_scene through Play, which resets Host, seeds Random with 3 and steps frames of 1/60 s,
 * then reads the board and its texts through Main.mainInstance and the blocks Play finds among the
 * graphics. Most tests first set a known board with Play.SetBoard, so that a swipe's outcome does
 * not hang on the random deal, then move time on with Play.Wait and check positions, the top mask
 * and the labels, which must match the game's strings character for character.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// main_scene: the board, the swipes that make no line, the buttons, the mouse and the mask.
/// </summary>
public class BoardTests
{
    /// <summary>
    /// The targets as they stand half a second into a game.
    /// </summary>
    private static void AssertTargetsFromTheStart()
    {
        // Call this only about half a second into a game, since the time text is checked against
        // 119s.
        Assert.Equal("消除:0/100\n类型:3", Main.mainInstance.txt_process_info.text);
        Assert.Equal("剩余步数:100", Main.mainInstance.txt_game_step_info.text);
        Assert.Equal("剩余时间:\n119s", Main.mainInstance.txt_time_info.text);
    }

    [Fact]
    public void GameStartsWithA7x7BoardWithoutLinesAndItsTargets()
    {
        Play.Start("main_scene");
        Play.Wait(0.5f);

        // Indexed by groupID; slot 0 is never matched, because the grid below uses 0 for an empty
        // cell and every cell is checked to be non-zero.
        Color[] colours = { default, new Color(0.7f, 0.2f, 0.3f, 1), new Color(0.7f, 0.7f, 0.3f, 1), new Color(0.2f, 0.7f, 0.7f, 1), new Color(0.2f, 0.7f, 0.2f, 1) };
        var groups = new int[7, 7];
        foreach (var block in Play.Blocks())
        {
            // A zero here means no earlier block claimed this row and column, so two blocks on one
            // cell fail the test.
            Assert.Equal(0, groups[block.keyInfo.hangNum, block.keyInfo.lieNum]);
            groups[block.keyInfo.hangNum, block.keyInfo.lieNum] = block.groupID;
            Assert.Equal(Play.Cell(block.keyInfo.hangNum, block.keyInfo.lieNum), block.rect.anchoredPosition);
            Assert.Equal(colours[block.groupID], block.img_background.color);
        }

        // For each row i, j walks columns 2 to 6 and checks the cell is not the third of three
        // alike; the swapped indices check the same down each column, so groups[i,2] ==
        // groups[i,1] == groups[i,0] would fail.
        for (int i = 0; i < 7; i++)
        {
            for (int j = 2; j < 7; j++)
            {
                Assert.NotEqual(0, groups[i, j]);
                Assert.False(groups[i, j] == groups[i, j - 1] && groups[i, j] == groups[i, j - 2]);
                Assert.False(groups[j, i] == groups[j - 1, i] && groups[j, i] == groups[j - 2, i]);
            }
        }

        AssertTargetsFromTheStart();
    }

    [Fact]
    public void SwipeWithoutALineSlidesBothBlocksAndBackUnderTheMask()
    {
        Play.Start("main_scene");
        Play.SetBoard(Play.NoLines);
        TouchItemBind moved = Play.Block(3, 3);
        TouchItemBind other = Play.Block(3, 4);

        // A 40-unit drag to the right swaps with the block at (3, 4); row 3 of NoLines, 3434343,
        // becomes 3433443 and columns 3 and 4 get no three alike, so nothing clears.
        Play.Swipe(moved, 40f, 0f);
        Play.Wait(0.25f);
        Assert.True(Main.mainInstance.rect_top_mask.activeSelf);
        // Cell(3, 4).x is 153 and Cell(3, 3).x is -1: at 0.25 s each block is within 5 units of
        // the other's cell but has not passed it.
        Assert.InRange(moved.rect.anchoredPosition.x, Play.Cell(3, 4).x - 5f, Play.Cell(3, 4).x);
        Assert.InRange(other.rect.anchoredPosition.x, Play.Cell(3, 3).x, Play.Cell(3, 3).x + 5f);

        // By now the blocks have slid back, the mask is down and the step count is still 100,
        // since a swipe that makes no line takes no step.
        Play.Wait(0.5f);
        Assert.False(Main.mainInstance.rect_top_mask.activeSelf);
        Assert.Equal(Play.Cell(3, 3), moved.rect.anchoredPosition);
        Assert.Equal(Play.Cell(3, 4), other.rect.anchoredPosition);
        Assert.Same(moved, Play.Block(3, 3));
        Assert.Equal("剩余步数:100", Main.mainInstance.txt_game_step_info.text);
    }

    [Fact]
    public void SwipeOffTheBoardsEdgeDoesNothing()
    {
        Play.Start("main_scene");
        TouchItemBind corner = Play.Block(0, 0);

        // Row 0 is the top one (Cell's y is 463 - hang * 154), so a drag upward from (0, 0) has no
        // neighbour to swap with.
        Play.Swipe(corner, 0f, 40f);
        Play.Wait(0.1f);

        Assert.False(Main.mainInstance.rect_top_mask.activeSelf);
        Assert.False(corner.isExchange);
        Assert.Equal(Play.Cell(0, 0), corner.rect.anchoredPosition);
    }

    [Fact]
    public void SwipeWhileTheMaskIsUpIsIgnored()
    {
        Play.Start("main_scene");
        TouchItemBind corner = Play.Block(6, 0);

        // This raises the mask; the block at (6, 0) lies outside the swap, so any movement it
        // shows could only come from the ignored swipe.
        Play.SwipeLineOfThreeType3();
        Play.Wait(0.3f);
        Assert.True(Main.mainInstance.rect_top_mask.activeSelf);
        Play.Swipe(corner, 40f, 0f);
        Play.Wait(0.1f);

        Assert.False(corner.isExchange);
        Assert.Equal(Play.Cell(6, 0), corner.rect.anchoredPosition);
    }

    [Fact]
    public void RestartButtonHidesGameOverAndStartsANewBoard()
    {
        Play.Start("main_scene");
        TouchItemBind old = Play.Block(0, 0);
        // 121 s passes the time limit that TimeOutLosesTheGame pins between 119.5 and 120.5 s, so
        // the game-over panel is up before the click.
        Play.Wait(121f);

        Play.Click("btn_startgame");
        Play.Wait(0.5f);

        Assert.False(Main.mainInstance.rect_game_over.gameObject.activeSelf);
        // The stub's == treats a destroyed object as null, so this checks the old block was
        // destroyed by the restart.
        Assert.True(old == null);
        // 49 is the full 7 by 7 board.
        Assert.Equal(49, Play.Blocks().Count);
        AssertTargetsFromTheStart();
    }

    [Fact]
    public void DebugButtonShowsAndHidesEachBlocksText()
    {
        Play.Start("main_scene");
        Text label = Main.mainInstance.btn_test.transform.Find("text").GetComponent<Text>();
        Assert.Equal("非调试", label.text);
        Assert.True(Play.Blocks().TrueForAll(block => block.txt_test.gameObject.activeSelf));
        // Each block's text shows its id and group on two lines.
        Assert.Equal("id=" + Play.Block(0, 0).id + "\ng=" + Play.Block(0, 0).groupID, Play.Block(0, 0).txt_test.text);

        Play.Click("btn_test");
        Assert.Equal("调试模式", label.text);
        Assert.True(Play.Blocks().TrueForAll(block => !block.txt_test.gameObject.activeSelf));

        Play.Click("btn_test");
        Assert.Equal("非调试", label.text);
        Assert.True(Play.Blocks().TrueForAll(block => block.txt_test.gameObject.activeSelf));
    }

    [Fact]
    public void MouseShowsItsPositionAndAClickItsEffects()
    {
        Play.Start("main_scene");
        Image effect = Main.mainInstance.img_click_effect;
        TouchItemBind first = Play.Block(2, 2);
        TouchItemBind second = Play.Block(5, 5);

        Play.Press(first.transform.position, true);
        // Cell(2, 2) is (-155, 155), so the world point (385, 1115) is that anchored position
        // moved by (540, 960).
        Assert.Equal("鼠标位置：(385.0, 1115.0, 0.0)", Main.mainInstance.txt_mouse_pos.text);
        Assert.Equal(first.transform.position, effect.transform.position);
        Assert.Equal(1f, effect.color.a);
        Assert.True(first.img_click_effect.activeSelf);

        Play.Press(first.transform.position, false);
        // After the release the effect image fades to alpha 0 within 0.35 s.
        Play.Wait(0.35f);
        Assert.Equal(0f, effect.color.a);

        // Pressing another block moves the highlight: only the block pressed last shows its click
        // effect.
        Play.Press(second.transform.position, true);
        Assert.True(second.img_click_effect.activeSelf);
        Assert.False(first.img_click_effect.activeSelf);
    }

    [Fact]
    public void MaskSpinnerHasARingOfNineAroundIt()
    {
        Play.Start("main_scene");
        Play.SetBoard(Play.NoLines);
        // No Wait follows, so the mask and its spinner are checked while the swap is still
        // running.
        Play.Swipe(Play.Block(3, 3), 40f, 0f);

        Transform spinner = Main.mainInstance.img_top_mask_circle.transform;
        // Child 0 is the centre; children 1 to 9 each sit 20 units from it, compared to 3 decimal
        // places.
        Assert.Equal(10, spinner.childCount);
        Vector3 centre = spinner.GetChild(0).position;
        for (int i = 1; i < 10; i++)
        {
            Vector3 offset = spinner.GetChild(i).position - centre;
            Assert.True(spinner.GetChild(i).gameObject.activeSelf);
            Assert.Equal(20.0, Math.Sqrt(offset.x * offset.x + offset.y * offset.y), 3);
        }
    }

    [Fact]
    public void StartCountRunsTheCoroutineAStepAFrame()
    {
        Play.Start("main_scene");
        int steps = 0;
        IEnumerator Count()
        {
            while (true)
            {
                steps++;
                yield return null;
            }
        }

        Main.mainInstance.StartCount(Count());
        // Wait runs frames at time 0, 1/60 and 2/60, all below 3/60 - 0.001, so three frames; 4
        // steps is one step as the coroutine starts plus one in each frame.
        Play.Wait(3 * Play.Frame - 0.001f);

        Assert.Equal(4, steps);
    }
}

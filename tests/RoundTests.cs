using UnityEngine.UI;

/// <summary>
/// A swipe that makes lines: the round of clearing, falling and refilling, and what it counts.
/// </summary>
public class RoundTests
{
    private static string Text(string name)
    {
        return ((Text)Play.Find(name)).text;
    }

    [Fact]
    public void LineOfThreeType3CountsThreeAndOneStep()
    {
        Play.Start("main_scene");
        Play.SetBoard("1212133", "3434343", "1212121", "3434343", "1212121", "3434343", "1212121");

        Play.Swipe(Play.Block(1, 4), 0f, 40f);
        Play.Wait(2f);

        Assert.Equal("消除:3/100\n类型:3", Text("txt_process_info"));
        Assert.Equal("剩余步数:99", Text("txt_game_step_info"));
    }

    [Fact]
    public void LShapedPairOfLinesClearsEachBlockOnceInOneRound()
    {
        Play.Start("main_scene");
        Play.SetBoard("1212123", "3434243", "1212331", "3434343", "1212121", "3434343", "1212121");

        Play.Swipe(Play.Block(3, 6), 0f, 40f);
        Play.Wait(2f);

        Assert.Equal("消除:5/100\n类型:3", Text("txt_process_info"));
        Assert.Equal("剩余步数:99", Text("txt_game_step_info"));
    }
}

/*
 * Loads start_scene through Play and clicks its buttons by name: each btn1 click updates a count
 * in txt_tip, and btn2 replaces the scene with main_scene's full board.
 */
using UnityEngine.UI;

public class StartSceneTests
{
    [Fact]
    public void Btn1ShowsHowOftenItWasClicked()
    {
        Play.Start("start_scene");
        Play.Click("btn1");
        Play.Click("btn1");

        Assert.Equal("点击调试：2", ((Text)Play.Find("txt_tip")).text);
    }

    [Fact]
    public void Btn2LoadsMainSceneWithItsBoard()
    {
        Play.Start("start_scene");
        Play.Click("btn2");

        Assert.Null(Play.Find("btn2"));
        Assert.Equal(49, Play.Blocks().Count);
        Assert.Equal("消除:0/100\n类型:3", ((Text)Play.Find("txt_process_info")).text);
    }
}

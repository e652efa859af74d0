using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the example does: a fresh play session, the scenes, the mouse and the frames.
/// </summary>
internal static class Play
{
    public const float Frame = 1f / 60f;

    public static void Start(string scene)
    {
        Host.Reset();
        // Clears the singleton so this scene builds a fresh EventMgr instead of reusing the last
        // test's.
        typeof(EventMgr).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // A fixed seed gives the same starting board and new blocks on every run, which the tests'
        // boards and counts rely on.
        UnityEngine.Random.InitState(3);
        Scenes.Register();
        SceneManager.LoadScene(scene);
        // One frame lets Awake and Start run before the test looks.
        Host.RunFrame(Frame);
    }

    public static void Wait(float seconds)
    {
        for (float time = 0f; time < seconds; time += Frame)
        {
            Host.RunFrame(Frame);
        }
    }

    public static void Press(Vector2 at, bool pressed)
    {
        Host.SetMouse(at, pressed);
        Host.RunFrame(Frame);
    }

    public static void Click(string name)
    {
        Vector2 at = Find(name).transform.position;
        Press(at, true);
        Press(at, false);
    }

    public static void Swipe(TouchItemBind block, float x, float y)
    {
        Vector2 at = block.transform.position;
        // Press, drag while held, release: three frames in all.
        Press(at, true);
        Press(at + new Vector2(x, y), true);
        Press(at + new Vector2(x, y), false);
    }

    /// <summary>
    /// Where a block stands on the board in its row (top first) and column.
    /// </summary>
    public static Vector2 Cell(int hang, int lie)
    {
        // Cells are 154 apart: (0,0) is at (-463, 463) and (6,6) at (461, -461).
        return new Vector2(-463f + lie * 154f, 463f - hang * 154f);
    }

    public static Graphic Find(string name)
    {
        return Host.Graphics().Find(graphic => graphic.name == name);
    }

    /// <summary>
    /// The blocks on screen.
    /// </summary>
    public static List<TouchItemBind> Blocks()
    {
        var blocks = new List<TouchItemBind>();
        foreach (var graphic in Host.Graphics())
        {
            if (graphic.GetComponent<TouchItemBind>() != null)
            {
                blocks.Add(graphic.GetComponent<TouchItemBind>());
            }
        }

        return blocks;
    }

    public static TouchItemBind Block(int hang, int lie)
    {
        return Blocks().Find(block => block.keyInfo.hangNum == hang && block.keyInfo.lieNum == lie);
    }

    public static readonly string[] NoLines = { "1212121", "3434343", "1212121", "3434343", "1212121", "3434343", "1212121" };

    /// <summary>
    /// Swipes a type-3 block up into the top row beside two of its group: a line of three with nothing above it.
    /// </summary>
    public static void SwipeLineOfThreeType3()
    {
        SetBoard("1212133", "3434343", "1212121", "3434343", "1212121", "3434343", "1212121");
        Swipe(Block(1, 4), 0f, 40f);
    }

    /// <summary>
    /// Gives every block the group its row (top first) and column hold in the rows.
    /// </summary>
    public static void SetBoard(params string[] rows)
    {
        foreach (var block in Blocks())
        {
            // A digit character minus '0' gives its number, so '3' becomes group 3.
            block.SetGroup(block.id, rows[block.keyInfo.hangNum][block.keyInfo.lieNum] - '0', block.keyInfo);
        }
    }
}

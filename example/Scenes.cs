/*
 * Builds the start and main scene hierarchies in code and registers each builder with Host under
 * its scene name, so loading that scene runs the builder. Every object is created through Make, so
 * its coordinates are offsets from its parent's centre: a child at (0, 300) under the root Canvas
 * at (540, 960) sits at (540, 1260). Objects are drawn in creation order, with later siblings on
 * top, and raycasts check the topmost first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The two scenes, as the Unity editor would hold them: built in code, every field wired. Screen 1080x1920,
/// origin bottom left; each scene's root Canvas sits at its centre. Art is plain colour.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("start_scene", BuildStartScene);
        Host.RegisterScene("main_scene", BuildMainScene);
    }

    private static void BuildStartScene()
    {
        GameObject canvas = Make("Canvas", null, 540f, 960f, 1080f, 1920f);
        StartSceneMono start = canvas.AddComponent<StartSceneMono>();
        start.txt_tip = MakeText("txt_tip", canvas, 0f, 300f, 800f, 100f, string.Empty);
        start.btn1 = MakeButton("btn1", canvas, 0f, 0f, "调试");
        start.btn2 = MakeButton("btn2", canvas, 0f, -200f, "开始游戏");
        // LoadScene removes every root not kept by DontDestroyOnLoad, so each scene makes its own
        // EventSystem, whose Awake sets EventSystem.current.
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    private static void BuildMainScene()
    {
        GameObject canvas = Make("Canvas", null, 540f, 960f, 1080f, 1920f);
        Main main = canvas.AddComponent<Main>();
        canvas.AddComponent<MouseEventSender>();

        GameObject board = Make("rect_parent", canvas, 0f, 0f, 1080f, 1080f);
        main.rect_parent = board.GetComponent<RectTransform>();
        // The block image takes raycasts while its text and effect children do not, so a tap
        // anywhere on the block hits the block itself.
        Image block = MakeImage("templeteChild0", board, 0f, 0f, 150f, 150f, new Color(1f, 1f, 1f, 1f), true);
        main.templeteChild0 = block.gameObject.AddComponent<TouchItemBind>();
        main.templeteChild0.img_background = block;
        main.templeteChild0.txt_test = MakeText("txt_test", block.gameObject, 0f, 0f, 150f, 150f, string.Empty);
        main.templeteChild0.img_click_effect = MakeImage("img_click_effect", block.gameObject, 0f, 0f, 150f, 150f, new Color(1f, 1f, 1f, 0.4f), false).gameObject;
        // Host.Graphics skips inactive objects, so the effect is neither drawn nor hit until
        // something activates it.
        main.templeteChild0.img_click_effect.SetActive(false);

        // The group has zero size and no Graphic of its own, so only its star images are listed,
        // and those take no raycasts.
        GameObject stars = Make("starTemplete", canvas, 0f, 0f, 0f, 0f);
        main.starTemplete = stars.AddComponent<StarGroupItemBind>();
        main.starTemplete.star1 = MakeStar("star1", stars);
        main.starTemplete.star2 = MakeStar("star2", stars);

        // The three panels sit at x -360, 0 and 360, which is world 180, 540 and 900, and at y
        // 660, which is world 1620. Being 340 wide and 360 apart, they leave 20 between each pair.
        // None of them takes raycasts.
        main.rect_process_info = MakeImage("rect_process_info", canvas, -360f, 660f, 340f, 160f, new Color(0.3f, 0.3f, 0.4f, 1f), false).rectTransform;
        main.txt_process_info = MakeText("txt_process_info", main.rect_process_info.gameObject, 0f, 0f, 340f, 160f, string.Empty);
        main.rect_game_step_info = MakeImage("rect_game_step_info", canvas, 0f, 660f, 340f, 160f, new Color(0.3f, 0.3f, 0.4f, 1f), false).rectTransform;
        main.txt_game_step_info = MakeText("txt_game_step_info", main.rect_game_step_info.gameObject, 0f, 0f, 340f, 160f, string.Empty);
        main.rect_time_info = MakeImage("rect_time_info", canvas, 360f, 660f, 340f, 160f, new Color(0.3f, 0.3f, 0.4f, 1f), false).rectTransform;
        main.txt_time_info = MakeText("txt_time_info", main.rect_time_info.gameObject, 0f, 0f, 340f, 160f, string.Empty);
        main.txt_mouse_pos = MakeText("txt_mouse_pos", canvas, 0f, 860f, 1000f, 80f, string.Empty);

        // At y -660 (world 300) and x ±260, each 400-wide button spans 80 to 480 and 600 to 1000.
        main.btn_startgame = MakeButton("btn_startgame", canvas, -260f, -660f, "重新开始");
        main.btn_test = MakeButton("btn_test", canvas, 260f, -660f, string.Empty);

        main.rect_game_over = MakeImage("rect_game_over", canvas, 0f, 0f, 800f, 400f, new Color(1f, 1f, 1f, 0.9f), true).rectTransform;
        main.txt_game_over = MakeText("txt_game_over", main.rect_game_over.gameObject, 0f, 0f, 800f, 400f, string.Empty);
        main.img_click_effect = MakeImage("img_click_effect", canvas, 0f, 0f, 80f, 80f, new Color(1f, 1f, 1f, 0.01f), false);

        // Created last among the canvas children, the full-screen mask draws over everything and,
        // while active, is the first raycast hit at any point on screen.
        Image mask = MakeImage("rect_top_mask", canvas, 0f, 0f, 1080f, 1920f, new Color(0f, 0f, 0f, 0.5f), true);
        main.rect_top_mask = mask.gameObject;
        main.img_top_mask_circle = MakeImage("img_top_mask_circle", mask.gameObject, 0f, 0f, 120f, 120f, new Color(1f, 1f, 1f, 0.2f), false);
        Circle circle = main.img_top_mask_circle.gameObject.AddComponent<Circle>();
        circle.circleModel = MakeImage("circle_model", main.img_top_mask_circle.gameObject, 0f, 0f, 12f, 12f, new Color(1f, 1f, 1f, 1f), false).gameObject;

        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    private static StarAnimItemBind MakeStar(string name, GameObject parent)
    {
        GameObject star = Make(name, parent, 0f, 0f, 0f, 0f);
        StarAnimItemBind anim = star.AddComponent<StarAnimItemBind>();
        anim.circleTemplete = MakeImage("star", star, 0f, 0f, 40f, 40f, new Color(1f, 1f, 1f, 1f), false).rectTransform;
        return anim;
    }

    /// <summary>
    /// The Button goes on the raycast-target image and the label ignores raycasts, so a hit on the
    /// button lands on the object that holds the click handler.
    /// </summary>
    private static Button MakeButton(string name, GameObject parent, float x, float y, string label)
    {
        Image image = MakeImage(name, parent, x, y, 400f, 120f, new Color(0.9f, 0.6f, 0.2f, 1f), true);
        MakeText("text", image.gameObject, 0f, 0f, 400f, 120f, label);
        return image.gameObject.AddComponent<Button>();
    }

    /// <summary>
    /// Labels are black and never raycast targets, so text does not block a hit on what lies
    /// beneath it.
    /// </summary>
    private static Text MakeText(string name, GameObject parent, float x, float y, float width, float height, string text)
    {
        Text label = Make(name, parent, x, y, width, height).AddComponent<Text>();
        label.text = text;
        label.color = new Color(0f, 0f, 0f, 1f);
        label.raycastTarget = false;
        return label;
    }

    private static Image MakeImage(string name, GameObject parent, float x, float y, float width, float height, Color color, bool raycastTarget)
    {
        Image image = Make(name, parent, x, y, width, height).AddComponent<Image>();
        image.color = color;
        image.raycastTarget = raycastTarget;
        return image;
    }

    /// <summary>
    /// With a null parent the object stays at the root. Passing false to SetParent keeps the local
    /// values, and the object joins the end of its siblings, which sets its drawing order.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x, float y, float width, float height)
    {
        var gameObject = new GameObject(name);
        var rect = gameObject.GetComponent<RectTransform>();
        rect.SetParent(parent == null ? null : parent.transform, false);
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(width, height);
        return gameObject;
    }
}

/*
 * Scene entry component that wires the EventMgr events for progress, steps, game over and mask
 * show/hide to UI labels and panels. It creates the EliminateCore, publishes it as the static
 * instance and drives it from its own Update. It also flashes a fading click marker wherever the
 * mouse is pressed, and StartCount runs an enumerator as a coroutine on this object. mainInstance
 * is set in Awake, so it is only valid after this component has awakened.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Scripts;
using System.Collections.Generic;

public class Main : MonoBehaviour
{

    public RectTransform rect_parent;
    public TouchItemBind templeteChild0;
    public Button btn_startgame;
    public Text txt_mouse_pos;
    public Image img_click_effect;

    public RectTransform rect_time_info;
    public Text txt_time_info;

    public RectTransform rect_game_over;
    public Text txt_game_over;

    public RectTransform rect_process_info;
    public Text txt_process_info;

    public RectTransform rect_game_step_info;
    public Text txt_game_step_info;


    public GameObject rect_top_mask;
    public Image img_top_mask_circle;

    /// <summary>
    /// 这只是测试用的按钮，用于调整当前模式是否调试模式
    /// </summary>
    public Button btn_test;

    // 单例
    public static Main mainInstance = null;
    private EliminateCore instance;

    /// <summary>
    /// 当前是否是正常的游戏模式
    /// </summary>
    public bool isNormalMode;

    /// <summary>
    /// 消除后特效的模板
    /// </summary>
    public StarGroupItemBind starTemplete;

    /// <summary>
    /// Unscaled time of the last mask show, read when hiding to log how long the mask stayed up.
    /// </summary>
    private float showMaskTime;

    void Awake()
    {
        mainInstance = this;

        EventMgr.instance.RegisterEvent(EventConst.GAME_OVER, HandleGameOver);
        EventMgr.instance.RegisterEvent(EventConst.GAME_PROCESS, HandleGameProcess);
        EventMgr.instance.RegisterEvent(EventConst.GAME_STEP_UPDATE, HandleGameStepUpdate);

        EventMgr.instance.RegisterEvent(EventConst.SHOW_MASK, HandleShowMask);
        EventMgr.instance.RegisterEvent(EventConst.HIDE_MASK, HandleHideMask);

        // Starts with the mask hidden; showMaskTime is still 0 here, so the logged interval is the
        // time since startup.
        HandleHideMask();

        this.starTemplete.gameObject.SetActive(false);
        CubePoolMgr.instance.InitTemplete(templeteChild0);
        EffectMgr.instance.InitInstance(this.starTemplete, rect_parent);
        // Pools and the effect manager get their templates before the core is created, and
        // EliminateCore.instance must be assigned before OnClickTest, which calls through it.
        instance = new EliminateCore(rect_parent, templeteChild0);

        EliminateCore.instance = instance;

        this.btn_startgame.onClick.AddListener(ReStartGame);
        this.btn_test.onClick.AddListener(OnClickTest);

        this.ReStartGame();
        // isNormalMode starts false, so this first toggle turns it true and the button reads 非调试.
        this.OnClickTest();
    }

    private void OnClickTest()
    {
        this.isNormalMode = !this.isNormalMode;

        this.btn_test.transform.Find("text").GetComponent<Text>().text = !this.isNormalMode ? "调试模式" : "非调试";

        EliminateCore.instance.UpdateDebugMode(this.isNormalMode);
    }

    /// <summary>
    /// 显示游戏结果
    /// </summary>
    /// <param name="paras"></param>
    private void HandleGameOver(Dictionary<string, object> paras)
    {
        bool isWin = (bool)paras["isWin"];
        this.rect_game_over.gameObject.SetActive(true);
        this.txt_game_over.text = isWin ? "游戏获胜！" : "游戏失败！";

        // Any running mask is hidden when the result panel appears.
        HandleHideMask(null);
    }

    /// <summary>
    /// 喜报游戏进度
    /// </summary>
    /// <param name="paras"></param>
    private void HandleGameProcess(Dictionary<string, object> paras)
    {
        // Values arrive boxed; going through ToString and int.Parse accepts any payload whose text
        // is an integer.
        int curCount = int.Parse(paras["processCount"].ToString());
        int winCondition = int.Parse(paras["winCondition"].ToString());
        int needGroupId = int.Parse(paras["groupId"].ToString());

        this.txt_process_info.text = "消除:" + curCount + "/" + winCondition + "\n类型:" + needGroupId;
    }

    private void HandleGameStepUpdate(Dictionary<string, object> paras)
    {
        int curStep = int.Parse(paras["leftStep"].ToString());
        this.txt_game_step_info.text = "剩余步数:" + curStep;
    }

    /// <summary>
    /// 弹出遮罩对话框
    /// </summary>
    /// <param name="paras"></param>
    private void HandleShowMask(Dictionary<string, object> paras = null)
    {
        this.rect_top_mask.SetActive(true);
        this.img_top_mask_circle.DOKill();
        // DOKill first stops a previous spin so repeated SHOW_MASK events do not stack tweens;
        // SetLoops(-1) repeats the 0.1 s rotation until the next kill.
        var tween = this.img_top_mask_circle.rectTransform.DORotateQuaternion(new Quaternion(0f, 0f, 1, 1), 0.1f);
        tween.SetLoops(-1);
        Logger.LogError("显示遮罩!");
        this.showMaskTime = Time.unscaledTime;
    }

    /// <summary>
    /// 摧毁遮罩对话框
    /// </summary>
    /// <param name="paras"></param>
    private void HandleHideMask(Dictionary<string, object> paras = null)
    {
        this.rect_top_mask.SetActive(false);
        Logger.LogError("隐藏遮罩，间隔=" + (Time.unscaledTime - showMaskTime));
    }

    private void ReStartGame()
    {
        this.rect_game_over.gameObject.SetActive(false);
        this.rect_time_info.gameObject.SetActive(false);
        instance.StartGame();
        this.img_click_effect.DOKill();
        // The click marker is reset to almost transparent (alpha 0.01) rather than deactivated.
        this.img_click_effect.color = new Color(1f, 1f, 1f, 0.01f);
    }

    // Update is called once per frame
    void Update()
    {
        // The core is advanced once per frame from here.
        instance.Update();
        this.txt_mouse_pos.text = "鼠标位置：" + Input.mousePosition;

        if (Input.GetMouseButtonDown(0))
        {
            // Restarts the marker at full opacity at the press point, fading to 0 over 0.3 s;
            // DOKill stops an earlier fade from overriding the new one.
            this.img_click_effect.DOKill();
            this.img_click_effect.color = new Color(1f, 1f, 1f, 1f);
            this.img_click_effect.transform.position = Input.mousePosition;
            this.img_click_effect.DOFade(0f, 0.3f);
        }
    }

    public void StartCount(IEnumerator handle)
    {
        // The coroutine runs on this component, so it stops if this GameObject is deactivated or
        // destroyed.
        StartCoroutine(handle);
    }
}

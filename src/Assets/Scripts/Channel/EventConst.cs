/*
 * Names of game events, kept as constants so senders and listeners share one string; each value is
 * the same text as its own constant name.
 */
using UnityEngine;

public class EventConst
{
    public const string MOUSE_SLIDE = "MOUSE_SLIDE"; //滑动
    public const string CLICK_DOWN = "CLICK_DOWN";
    public const string ClICK_UP = "ClICK_UP";
    public const string ON_CHNAGE_FINISH = "ON_CHNAGE_FINISH";
    public const string GAME_OVER = "GAME_OVER";
    public const string GAME_PROCESS = "GAME_PROCESS";
    public const string GAME_STEP_UPDATE = "GAME_STEP_UPDATE"; //游戏关卡变化
    public const string SHOW_MASK = "SHOW_MASK"; //交换预制中状态
    public const string HIDE_MASK = "HIDE_MASK"; //开始下牌状态
}

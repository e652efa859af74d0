using UnityEngine;

public class NumberConst
{
    //各种常量设置

    /// <summary>
    /// 鼠标滑动时，最小检测限度，小于这个值，则判断不是滑动
    /// </summary>
    public const float CHECK_MOVE_MIN_SUB = 3f;

    /// <summary>
    /// 一进一出判断法要超过这个数才消除,十字消除为3+4+3 -2
    /// </summary>
    public const int DESTROY_COUNT = 3;

    public static Vector2 VECTOR_MAX = new Vector2(float.MaxValue, float.MaxValue);

    /// <summary>
    /// 落子间隔时间
    /// </summary>
    public static float DROP_INTERVAL = 0f;

    /// <summary>
    /// 落子速度
    /// </summary>
    public static float DROP_ITEM_TIME = 0.05f;


    /// <summary>
    /// 每个元素消除的时间
    /// </summary>
    public static float ITEM_DESTORY_TIME = 0.2f;
}

/// <summary>
/// 鼠标滑动方向
/// </summary>
public enum MouseMoveType
{
    None = 0,
    ToRight = 1,
    ToLeft = 2,
    ToDown = 3,
    /// <summary>
    /// Positive screen y, since Unity's mouse y grows upward.
    /// </summary>
    ToUp = 4,
}

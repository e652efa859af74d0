/*
 * Kinds of level goal, each stored on GameTargetInfo as its TargetType.
 */
namespace Assets.Scripts.Infos
{
    /// <summary>
    /// 游戏目标类型
    /// </summary>
    public enum GameTargetType
    {
        Time = 0,
        DestoryCount = 1,
        StepLimit = 2,
    }
}

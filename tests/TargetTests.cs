/*
 * Drives the two target kinds without a scene, passing ExcuteStep one round's destroyed blocks as
 * a dictionary. With both numbers 3, only the entries valued 3 count, so Process is 2, and one
 * more reaches the goal; a step limit of 2 fails on the second call.
 */
using System.Collections.Generic;
using Assets.Scripts.Infos;

/// <summary>
/// The targets' win and lose rules, round by round.
/// </summary>
public class TargetTests
{
    [Fact]
    public void DestoryCountIsWonWhenEnoughBlocksOfItsGroupAreDestroyed()
    {
        var target = new GameTargetInfoDestoryCount(GameTargetType.DestoryCount, 3, 3);

        target.ExcuteStep(new Dictionary<int, int> { { 10, 3 }, { 11, 4 }, { 12, 3 }, { 13, 1 } });
        Assert.Equal(2, target.Process);
        Assert.False(target.isWin());

        target.ExcuteStep(new Dictionary<int, int> { { 14, 3 } });
        Assert.True(target.isWin());
        Assert.False(target.isFailed());
    }

    [Fact]
    public void StepLimitFailsWhenTheLastStepIsTaken()
    {
        var target = new GameTargetInfoStep(GameTargetType.StepLimit, 2);

        target.ExcuteStep(new Dictionary<int, int>());
        Assert.False(target.isFailed());

        target.ExcuteStep(new Dictionary<int, int>());
        Assert.True(target.isFailed());
    }
}

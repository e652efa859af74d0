/*
 * Turns WinCondition into a step budget: Process starts at WinCondition and drops by one on every
 * ExcuteStep, whatever was destroyed. Each change is sent as leftStep on GAME_STEP_UPDATE for
 * Main's step label.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Infos
{
    /// <summary>
    /// 步数消除模式
    /// </summary>
    class GameTargetInfoStep : GameTargetInfo
    {

        public GameTargetInfoStep(GameTargetType targetType, int winCondition, int destoryGroupId = -1)
            : base(targetType, winCondition, destoryGroupId)
        {
            this.Process = this.WinCondition;

            var sendDic = new Dictionary<string, object>();
            sendDic.Add("leftStep", this.Process);

            EventMgr.instance.SendEvent(EventConst.GAME_STEP_UPDATE, sendDic);
        }

        public override void ExcuteStep(Dictionary<int, int> destoryIdDic)
        {
            base.ExcuteStep(destoryIdDic);
            this.Process--;
            //更新UI
            var sendDic = new Dictionary<string, object>();
            sendDic.Add("leftStep", this.Process);

            EventMgr.instance.SendEvent(EventConst.GAME_STEP_UPDATE, sendDic);
        }

        public override bool isFailed()
        {
            // Failure once no steps remain; e.g. WinCondition 3 fails after the third ExcuteStep.
            return this.Process <= 0;
        }


    }
}

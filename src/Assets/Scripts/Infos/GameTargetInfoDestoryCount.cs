/*
 * Tracks a destroy-count goal. Each step counts the destroyed entries whose group matches
 * DestoryGroupId and reports progress on GAME_PROCESS, which Main shows as count/target and group.
 * The goal is met once Process reaches WinCondition.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Infos
{
    /// <summary>
    /// 消除指定数量的方块为胜利
    /// </summary>
    class GameTargetInfoDestoryCount : GameTargetInfo
    {
        public GameTargetInfoDestoryCount(GameTargetType targetType, int winCondition, int destoryGroupId = -1)
            : base(targetType, winCondition, destoryGroupId)
        {

            // Publishes the starting progress so the display is filled in as soon as the goal is
            // created.
            var sendDic = new Dictionary<string, object>();
            sendDic.Add("processCount", this.Process);
            sendDic.Add("winCondition", this.WinCondition);
            sendDic.Add("groupId", this.DestoryGroupId);

            EventMgr.instance.SendEvent(EventConst.GAME_PROCESS, sendDic);
        }

        public override void ExcuteStep(Dictionary<int, int> destoryIdDic)
        {
            base.ExcuteStep(destoryIdDic);
            var oldProcess = this.Process;

            // Keys are copied to a list and each value is checked against DestoryGroupId; e.g.
            // {5:2, 9:2, 11:3} with DestoryGroupId 2 adds 2 to Process.
            var list = new List<int>(destoryIdDic.Keys);
            for (var i = 0; i < list.Count; i++)
            {
                var key = list[i];
                var groupId = destoryIdDic[key];
                if (groupId == DestoryGroupId)
                {
                    this.Process++;
                }
            }
            // The refresh event is skipped when nothing in this step matched.
            if (this.Process != oldProcess)
            {
                //刷新进度条
                var sendDic = new Dictionary<string, object>();
                sendDic.Add("processCount", this.Process);
                sendDic.Add("winCondition", this.WinCondition);
                sendDic.Add("groupId", this.DestoryGroupId);

                EventMgr.instance.SendEvent(EventConst.GAME_PROCESS, sendDic);
            }
        }


        public override bool isWin()
        {
            return this.Process >= this.WinCondition;
        }
    }
}

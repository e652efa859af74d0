/*
 * Base class for a level goal. It stores the goal kind, a win-condition number whose meaning
 * depends on the kind, a group id and a progress counter. Subclasses override the per-step,
 * per-frame and game-stop hooks to update their own state, and they answer isWin and isFailed. The
 * base hooks do nothing, so a plain instance reports a win at once and never a failure.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Infos
{
    /// <summary>
    /// 游戏目标
    /// </summary>
    class GameTargetInfo
    {

        private GameTargetType _targetType;
        /// <summary>
        /// Read by subclasses at construction; for example, the timed goal starts its countdown
        /// from this value in seconds.
        /// </summary>
        private int _winCondition;

        /// <summary>
        /// 需要消除的分组id
        /// </summary>
        private int _destoryGroupId;

        /// <summary>
        /// Starts at 0 and changes only through the Process setter; nothing in this class advances
        /// it.
        /// </summary>
        private int _process;

        /// <param name="winCondition"> 各种目标的含义是不同的，比如步数消除，这里是消除的最大步数如果在限制步数内没有完成目标则失败，如果是时间消除，则代表存活的时间。如果是消除固定数量的，则代表当前需要消除的多少进度,同时也代表胜利需要的目标值</param>
        /// <param name="destoryGroupId">需要消除的分组id, 默认-1 代表随机</param>
        public GameTargetInfo(GameTargetType targetType, int winCondition, int destoryGroupId = -1)
        {
            this._targetType = targetType;
            this._winCondition = winCondition;
            this._destoryGroupId = destoryGroupId;
        }

        /// <summary>
        /// Receives int-to-int counts for one step; the base ignores them, so only overriding goals
        /// react to steps.
        /// </summary>
        public virtual void ExcuteStep(Dictionary<int, int> destoryIdDic)
        {

        }

        public virtual void ExcuteFrameUpdate()
        {

        }

        public virtual void ExcuteGameStop(bool isWin)
        {

        }

        public virtual bool isWin()
        {
            return true;
        }

        public virtual bool isFailed()
        {
            return false;
        }

        public GameTargetType TargetType
        {
            get
            {
                return _targetType;
            }

            set
            {
                _targetType = value;
            }
        }

        public int WinCondition
        {
            get
            {
                return _winCondition;
            }

            set
            {
                _winCondition = value;
            }
        }

        public int Process
        {
            get
            {
                return _process;
            }

            set
            {
                _process = value;
            }
        }

        public int DestoryGroupId
        {
            get
            {
                return _destoryGroupId;
            }

            set
            {
                _destoryGroupId = value;
            }
        }
    }
}

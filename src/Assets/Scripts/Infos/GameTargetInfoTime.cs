/*
 * Timed goal that counts down from WinCondition seconds. The constructor shows the time panel.
 * Each frame update subtracts the frame time, clamps the result at zero and writes the whole
 * seconds left to the time label. Once the countdown reaches zero, isFailed reports true.
 */
using UnityEngine;

namespace Assets.Scripts.Infos
{
    /// <summary>
    /// 计时模式
    /// </summary>
    class GameTargetInfoTime : GameTargetInfo
    {

        private float _curTime;

        public GameTargetInfoTime(GameTargetType targetType, int winCondition, int destoryGroupId = -1)
            : base(targetType, winCondition, destoryGroupId)
        {
            // Implicit int-to-float conversion; for example, WinCondition 60 starts the countdown
            // at 60.0.
            this._curTime = this.WinCondition;
            Main.mainInstance.rect_time_info.gameObject.SetActive(true);
        }

        public override void ExcuteFrameUpdate()
        {
            base.ExcuteFrameUpdate();
            this._curTime -= Time.deltaTime;
            if (this._curTime <= 0)
            {
                // The clamp keeps the label from showing negative seconds after the last frame
                // overshoots.
                this._curTime = 0;
            }
            // The int cast truncates, so 0.9 seconds left displays as 0s while isFailed is still
            // false.
            Main.mainInstance.txt_time_info.text = "剩余时间:\n" + (int)this._curTime + "s";
        }

        public override bool isFailed()
        {
            if (this._curTime <= 0f)
            {
                return true;
            }
            return false;
        }

        public override void ExcuteGameStop(bool isWin)
        {
            base.ExcuteGameStop(isWin);
        }
    }
}

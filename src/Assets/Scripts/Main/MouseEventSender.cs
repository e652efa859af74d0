/*
 * Turns a drag that starts on a board item into direction events. A CLICK_DOWN payload arms
 * tracking from the current mouse position, and ClICK_UP disarms it. Each frame in between
 * compares the pointer with the last reference point. Once the dominant axis moves at least
 * CHECK_MOVE_MIN_SUB pixels, it raycasts the UI under the pointer and sends MOUSE_SLIDE with a
 * MousePosInfo holding the direction, both points and the item hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// 鼠标事件发送源
/// </summary>
public class MouseEventSender : MonoBehaviour
{

    /// <summary>
    /// 是否需要检查移动
    /// </summary>
    private bool _needCheckMove;

    private EventSystem es;

    /// <summary>
    /// 按下之后的位置
    /// </summary>
    private Vector2 first = NumberConst.VECTOR_MAX;

    /// <summary>
    /// 当前位置
    /// </summary>
    private Vector2 second = NumberConst.VECTOR_MAX;

    /// <summary>
    /// 射线碰撞的对象
    /// </summary>
    private List<RaycastResult> raycastResults = new List<RaycastResult>();


    void Start()
    {
        es = EventSystem.current;
        // Called with null, so both points start at VECTOR_MAX and tracking stays off until a
        // click.
        this.HandleResetPos();
        EventMgr.instance.RegisterEvent(EventConst.CLICK_DOWN, HandleResetPos);
        EventMgr.instance.RegisterEvent(EventConst.ClICK_UP, HandleItemClickUp);

    }

    /// <summary>
    /// 点击鼠标抬起的事件
    /// </summary>
    /// <param name="obj"></param>
    public void HandleItemClickUp(Dictionary<string, object> obj = null)
    {
        this._needCheckMove = false;
    }

    /// <summary>
    /// 处理重设负值
    /// </summary>
    /// <param name="obj"></param>
    public void HandleResetPos(Dictionary<string, object> obj = null)
    {
        // A non-null payload, as TouchItemBind sends on pointer down, seeds both points with the
        // current mouse position; null only resets them.
        if (obj != null)
        {
            var pos = (Vector2)Input.mousePosition;
            this.first = pos;
            this.second = pos;
            this._needCheckMove = true;
        }
        else
        {
            this.first = NumberConst.VECTOR_MAX;
            this.second = NumberConst.VECTOR_MAX;
        }
    }

    void Update()
    {
        //鼠标滑动检测
        if (this._needCheckMove)
        {

            this.second = Input.mousePosition;

            var moveType = MouseMoveType.None;
            var disX = this.second.x - this.first.x;
            var disY = this.second.y - this.first.y;
            // Equal non-zero distances count as vertical.
            bool isHorizontal = Mathf.Abs(disX) > Mathf.Abs(disY);

            // Below the threshold the frame returns without moving first, so small moves add up:
            // at 1 pixel per frame the third frame gives disX 3 and fires ToRight. With no
            // movement both checks are skipped and moveType stays None.
            if (disX != 0 && isHorizontal && Mathf.Abs(disX) < NumberConst.CHECK_MOVE_MIN_SUB)
            {
                return;
            }

            if (disY != 0 && !isHorizontal && Mathf.Abs(disY) < NumberConst.CHECK_MOVE_MIN_SUB)
            {
                return;
            }
            //向左
            if (isHorizontal)
            {
                if (disX < 0)
                {
                    moveType = MouseMoveType.ToLeft;
                }
                else if (disX > 0)
                {
                    moveType = MouseMoveType.ToRight;
                }
            }

            if (!isHorizontal)
            {
                if (disY < 0)
                {
                    moveType = MouseMoveType.ToDown;
                }
                else if (disY > 0)
                {
                    moveType = MouseMoveType.ToUp;
                }
            }



            // 如果有滑动事件
            if (moveType != MouseMoveType.None)
            {
                var rayres = IsOverGUI(Input.mousePosition);
                // Only the frontmost hit is examined, and it must itself carry TouchItemBind, or
                // the direction is dropped.
                if (rayres != null && rayres.GetComponent<TouchItemBind>() != null)
                {
                    //抛出事件
                    EventMgr.instance.SendEvent(EventConst.MOUSE_SLIDE,
                        new Dictionary<string, object>() { { "mouseInfo", new MousePosInfo(moveType, this.first, this.second, rayres.GetComponent<TouchItemBind>()) } });
                }
            }

            // The reference point advances, so a long drag can emit several slides, each measured
            // from the previous one.
            this.first = this.second;
        }
    }

    //返回UI射线在UI上碰到的最前端的对象名
    GameObject IsOverGUI(Vector2 pos)
    {
        PointerEventData eventData = new PointerEventData(es);
        eventData.position = pos;//这个是由摄像机发出的射线

        // The result list is reused between calls and emptied before each raycast.
        raycastResults.Clear();
        es.RaycastAll(eventData, raycastResults);//发射射线
        if (raycastResults.Count > 0)
        {
            return raycastResults[0].gameObject;
        }
        return null;//如果没有碰撞对象 则会为空
    }

}

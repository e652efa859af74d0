/*
 * Snapshot of one pointer drag: its direction, start and current positions, and the touched item.
 * The constructor sets every field, and all of them stay public and mutable.
 */
using UnityEngine;

public class MousePosInfo
{

    /// <summary>
    /// 移动方向
    /// </summary>
    public MouseMoveType moveDir;
    public Vector2 startPos;
    public Vector2 curPos;
    /// <summary>
    /// 被作用的对象
    /// </summary>
    public TouchItemBind touchedObj;

    public MousePosInfo(MouseMoveType moveDir, Vector2 startPos, Vector2 curPos, TouchItemBind touchedObj)
    {
        this.moveDir = moveDir;
        this.startPos = startPos;
        this.curPos = curPos;
        this.touchedObj = touchedObj;
    }
}

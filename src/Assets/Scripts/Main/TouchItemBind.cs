/*
 * Board cell component. SetGroup gives it an id, a groupID that also picks its colour, and a
 * keyInfo holding hangNum and lieNum, while pos keeps the logical anchored position that tweens
 * head toward. Pointer down and up are forwarded through EventMgr as CLICK_DOWN and ClICK_UP,
 * which MouseEventSender uses to start and stop swipe detection, and a static field keeps just one
 * click highlight visible at a time. DOTween applies movement: resetPos jumps, dropPos tweens
 * after a delay, ExChangeOther swaps two cells, and DisposeWithAnim plays an effect before
 * destroying the object.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;
using Assets.Scripts.Infos;
using Assets.Scripts;
using UnityEngine.UI;
using Assets.Scripts.Tools;
using UnityEngine.SceneManagement;

public enum MoveCmdType
{
    None,
    /// <summary>
    /// 向1进行运动
    /// </summary>
    MoveToward,
    /// <summary>
    /// 向中行-1进行运动
    /// </summary>
    MoveRewerse,
}

public class TouchItemBind : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    /// <summary>
    /// 元素的大小
    /// </summary>
    public static Vector2 itemSize = new Vector2(105, 105);

    /// <summary>
    /// 上下左右各像素偏移两个大小，注意这里就等于2个Image之间的距离
    /// </summary>
    public static Vector2 itemSub = new Vector2(2, 2);

    private RectTransform _rect;

    /// <summary>
    /// Looks up the RectTransform on first use and caches it; Dispose and DisposeWithAnim clear the
    /// cache.
    /// </summary>
    public RectTransform rect
    {
        get
        {
            if (_rect == null)
            {
                _rect = this.transform.GetComponent<RectTransform>();
            }

            return _rect;
        }
    }

    public Image img_background;

    public int id;
    public int groupID;

    public Text txt_test;

    public GameObject img_click_effect;

    private IndexKeyInfo _keyInfo;

    private bool _isExchange;
    private Color _itemColor;

    public IndexKeyInfo keyInfo
    {
        get
        {
            return _keyInfo;
        }

        set
        {
            _keyInfo = value;

        }
    }

    public bool isExchange
    {
        get
        {
            return _isExchange;
        }

        set
        {
            _isExchange = value;
        }
    }

    private bool _canMove;
    private MouseMoveType _moveDir;

    /// <summary>
    /// Also fetches the Image and hides the click highlight, so the cell starts unselected.
    /// </summary>
    public void SetGroup(int index,int groupID, IndexKeyInfo keyInfo)
    {
        this.id = index;
        this.groupID = groupID;
        this.keyInfo = keyInfo;
        this.img_background = this.GetComponent<Image>();
        this.txt_test.text = "id=" + id + "\ng=" + groupID;
        this.UpdateText();
        this.img_click_effect.SetActive(false);

        switch (groupID)
        {
            case 0:
                this._itemColor = new Color(0.2f, 0.2f, 0.3f, 1);
                break;
            case 1:
                this._itemColor = new Color(0.7f, 0.2f, 0.3f, 1);
                break;
            case 2:
                this._itemColor = new Color(0.7f, 0.7f, 0.3f, 1);
                break;
            case 3:
                this._itemColor = new Color(0.2f, 0.7f, 0.7f, 1);
                break;
            case 4:
                this._itemColor = new Color(0.2f, 0.7f, 0.2f, 1);
                break;
            case 5:
                this._itemColor = new Color(0.2f, 0.3f, 0.2f, 1);
                break;
            case 6:
                this._itemColor = new Color(0.8f, 0.7f, 0.2f, 1);
                break;
            case 7:
                this._itemColor = new Color(0.2f, 0.7f, 0.9f, 1);
                break;
            case 8:
                this._itemColor = new Color(0.2f, 0.2f, 0.2f, 1);
                break;
            default:
                // groupIDs outside 0 to 8 get red and green 1 with blue groupID*10/50, e.g.
                // groupID 9 gives 90/50 = 1.8.
                this._itemColor = new Color(1, 1, (groupID * 10.0f / 50), 1);
                break;
        }

        // _itemColor is kept for the star effect in DisposeWithAnim.
        this.GetComponent<Image>().color = this._itemColor;
    }

    public void UpdateText()
    {
    }

    public bool canMove
    {
        get
        {
            return _canMove;
        }

        set
        {
            _canMove = value;
        }
    }

    private Vector2 _pos;
    private MoveCmdType _moveCmd;

    public Vector2 pos
    {
        get
        {
            return _pos;
        }

        set
        {
            _pos = value;
        }
    }

    public MoveCmdType moveCmd
    {
        get
        {
            return _moveCmd;
        }

        set
        {
            _moveCmd = value;
        }
    }

    public void resetPos(Vector2 pos)
    {
        // An unchanged target returns without killing tweens, so a tween already heading there
        // keeps running.
        if (this._pos.x == pos.x && this._pos.y == pos.y)
        {
            return;
        }
        // Any tween on the rect is killed first so it cannot pull the cell away after the jump.
        this.KillAnimation();
        this._pos = pos;
        this.rect.anchoredPosition = pos;
    }

    public void dropPos(Vector2 pos, float duration, float delayTime)
    {
        if (this._pos.x == pos.x && this._pos.y == pos.y)
        {
            return;
        }
        this.KillAnimation();
        // _pos is set to the destination at once, while the visible position reaches it only after
        // delayTime plus duration.
        this._pos = pos;
        var dotween = this.rect.DOAnchorPos(pos, duration);
        dotween.SetEase(Ease.Linear);
        dotween.SetDelay(delayTime);
        dotween.OnComplete(() =>
        {
        });
    }

    public void KillAnimation()
    {
        this.rect.DOKill();
    }

    private static TouchItemBind _lastTouch = null;
    public void OnPointerDown(PointerEventData eventData)
    {
        //上一次的如果存在
        if (TouchItemBind._lastTouch != null && TouchItemBind._lastTouch.gameObject != null)
        {
            _lastTouch.img_click_effect.SetActive(false);
        }
        this.img_click_effect.SetActive(true);

        TouchItemBind._lastTouch = this;

        this._canMove = true;
        this._moveDir = MouseMoveType.None;
        this.moveCmd = MoveCmdType.None;

        // MouseEventSender only checks that this payload is non-null before it starts tracking.
        EventMgr.instance.SendEvent(EventConst.CLICK_DOWN, new Dictionary<string, object>() { { "rect", this.rect.anchoredPosition } });
    }

   
    public void OnPointerUp(PointerEventData eventData)
    {
        this._canMove = false;
        this._moveDir = MouseMoveType.None;
        this.moveCmd = MoveCmdType.None;

        this.resetPos(this._pos);

        // MouseEventSender stops swipe detection on this event.
        EventMgr.instance.SendEvent(EventConst.ClICK_UP, null);
    }

    /// <summary>
    /// 交换元素各种消元（仅坐标层面）
    /// </summary>
    /// <param name="resObject"></param>
    public void ExChangeOther(TouchItemBind resObject, float delaySecond, Action changeCallback)
    {
        // Both cells stay flagged as exchanging until the swap tween completes.
        this.isExchange = true;
        resObject.isExchange = true;

        // This cell is then raised to the last sibling so it draws over the other cell while they
        // pass.
        this.moveCmd = MoveCmdType.MoveToward;

        // 交换父控件显示优先级
        this.rect.SetAsLastSibling();

        // 交换索引值
       
        int tempHang = this.keyInfo.hangNum;
        // The old hangNum and lieNum are saved before being overwritten, then given to resObject.
        int tempLie = this.keyInfo.lieNum;

        var oldKey = this.keyInfo;
        this.keyInfo.setHangNum(resObject.keyInfo.hangNum);
        this.keyInfo.setLieNum(resObject.keyInfo.lieNum);

        Logger.Log("zenvedexTODO 交换元素" + "id=" + this.id + "旧的的行=" + oldKey.hangNum + ",旧的列=" + oldKey.lieNum + ",现在的行=" + this.keyInfo.hangNum + ",列=" + this.keyInfo.lieNum);
        this.UpdateText();

        var oldKey2 = this.keyInfo;
        resObject.keyInfo.setHangNum(tempHang);
        resObject.keyInfo.setLieNum(tempLie);
        resObject.UpdateText();

        Logger.Log("zenvedexTODO 交换元素" + " 被动id=" + resObject.id + "旧的的行=" + oldKey2.hangNum + ",旧的列=" + oldKey2.lieNum + ",现在的行=" + resObject.keyInfo.hangNum + ",列=" + resObject.keyInfo.lieNum);

        // 交换两者位置
        Vector2 v = this.pos;
        // Both tweens use the same 0.2 s duration and delaySecond, so they end together and only
        // resObject's tween needs the completion callback.
        var duration = 0.2f;
        // DOKill stops any drop or earlier swap still moving either cell.
        resObject.rect.DOKill();
        var dotween = resObject.rect.DOAnchorPos(this.pos, duration);
        dotween.SetDelay(delaySecond);

        //这里要等待上述交换复原后从新检查两个物体是否可以消除

        this.rect.DOKill();
        var dotween2 = this.rect.DOAnchorPos(resObject.pos, duration);
        dotween2.SetDelay(delaySecond);

        // On completion both flags are cleared and changeCallback runs if it is not null.
        dotween.OnComplete(() =>
        {
            Logger.LogError("交换位置完毕，该判断是否可消除！");
            this.isExchange = false;
            resObject.isExchange = false;
            if (changeCallback != null)
            {
                changeCallback();
            }
        });

        // pos fields are swapped right away through v, so pos already holds the destination while
        // the tweens, started from the earlier values, are still moving.
        this.pos = resObject.pos;
        resObject.pos = v;
    }

    /// <summary>
    /// 判断两个元素是否相连，横向或者纵向
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool isItemContinue(TouchItemBind other)
    {
        // hangNum and lieNum must each differ by at most 1, so diagonal neighbours and the cell
        // itself count too: (2,3) vs (3,4) gives true, (2,3) vs (2,5) false.
        return Math.Abs(this.keyInfo.hangNum - other.keyInfo.hangNum) <= 1 && Math.Abs(this.keyInfo.lieNum - other.keyInfo.lieNum) <= 1;
    }

    /// <summary>
    /// 摧毁
    /// </summary>
    public void Dispose()
    {

        this._rect = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// 摧毁带有动画的
    /// </summary>
    public void DisposeWithAnim(Action callback)
    {
        EffectMgr.instance.playStarEffect(this.rect.anchoredPosition, this._itemColor);

        this.img_background.DOFade(0.5f, NumberConst.ITEM_DESTORY_TIME);
        // _rect is used directly because the rect access on the effect line above has already
        // filled it; fade and scale both run for ITEM_DESTORY_TIME (0.2 s), ending at half alpha
        // and 0.2 scale.
        var dotween = this._rect.DOScale(0.2f, NumberConst.ITEM_DESTORY_TIME);
        dotween.OnComplete(() =>
        {
            this._rect = null;
            Destroy(gameObject);
            // callback is called without a null check, so callers must pass one; Destroy takes
            // effect at the end of the frame.
            callback();
        });
    }
}

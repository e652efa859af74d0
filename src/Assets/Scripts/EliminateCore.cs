/*
 * Runs a match-three board on a 7x7 grid of pooled tiles, from setup through swipes, chained
 * matches and win or loss. StartGame builds the tiles in _objList and a fixed table of slot
 * positions in _posStateDic. A swipe event swaps two tiles and starts DealDestoryDropAndAdd. That
 * method scans every row and column for runs, then chains destroy, drop, refill and the goal check
 * through animation callbacks, and calls itself until nothing matches. _objList holds the live
 * tiles and their row/column keys, and every lookup scans it. Once _isGameOver is set, no further
 * cascades run.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Infos;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Grid coordinates use hang for the row, counted downward from 0 at the top, and lie for the
/// column, counted rightward from 0.
/// </summary>
public class EliminateCore
{
    /// <summary>
    /// Every tile is parented under this RectTransform.
    /// </summary>
    private RectTransform rect_parent;

    /// <summary>
    /// The template tile is only hidden in the constructor; new tiles come from CubePoolMgr.
    /// </summary>
    private TouchItemBind templeteChild0;
    /// <summary>
    /// Grows by one for each tile created and is never reset. It gives each tile its id and its
    /// "item_N" name, so ids stay unique across refills and restarts.
    /// </summary>
    private int _createId = 0;

    private bool _isGameOver = false;

    public static EliminateCore instance = null;

    /// <summary>
    /// The live tiles. A slot counts as empty when no tile in this list has its key, so destroyed
    /// tiles must be removed from it before the drop step runs.
    /// </summary>
    private List<TouchItemBind> _objList = new List<TouchItemBind>();
    /// <summary>
    /// The group (colour) ids a new tile may take, 1 to 4 after StartGame.
    /// </summary>
    private List<int> _totalGroupIdList = new List<int>();

    // <id, groupID>
    private Dictionary<int, int> _destoryDic = new Dictionary<int, int>();

    // <列号, 位置>
    private Dictionary<int, List<PosStateInfo>> _posStateDic;
    /// <summary>
    /// Distance between neighbouring slot centres: the tile size plus twice
    /// TouchItemBind.itemSub.x.
    /// </summary>
    private static int itemSubWidth;
    /// <summary>
    /// Goals checked after each cascade step and, for time goals, every frame.
    /// </summary>
    private List<GameTargetInfo> _winConditionList = new List<GameTargetInfo>();
    /// <summary>
    /// The diagonal keys (0,0) to (6,6). Each one gives one row and one column to scan, so together
    /// they cover every line of the board once.
    /// </summary>
    private List<IndexKeyInfo> _keyList = new List<IndexKeyInfo>();

    public EliminateCore(RectTransform rect_parent, TouchItemBind templeteChild0)
    {
        this.rect_parent = rect_parent;
        this.templeteChild0 = templeteChild0;
        // The template stays hidden so it never takes part in play.
        this.templeteChild0.gameObject.SetActive(false);
        // Swipes reach the board only through this MOUSE_SLIDE subscription.
        EventMgr.instance.RegisterEvent(EventConst.MOUSE_SLIDE, HandleOnMouseSlider);
        // The board is built as soon as the core is constructed.
        StartGame();
    }

    public void StartGame()
    {
        Logger.Log("开始游戏！");
        _isGameOver = false;

        // The goal list is rebuilt on each start, so counters from a previous game do not carry
        // over.
        _winConditionList = new List<GameTargetInfo>();
        _winConditionList.Add(new GameTargetInfoDestoryCount(GameTargetType.DestoryCount, 100, 3));
        _winConditionList.Add(new GameTargetInfoTime(GameTargetType.Time, 120, -1));
        _winConditionList.Add(new GameTargetInfoStep(GameTargetType.StepLimit, 100, -1));


        _totalGroupIdList = new List<int>();
        for (int groupID = 1; groupID < 5; groupID++)
        {
            _totalGroupIdList.Add(groupID);
        }

        // Returns the previous game's tiles to the pool before new ones are made.
        ClearAll(_objList);
        _objList = new List<TouchItemBind>();

        _posStateDic = new Dictionary<int, List<PosStateInfo>>();
        int hangCount = 7;
        int lieCount = hangCount;
        int final_width = 1080;
        var final_height = 1050f;
        // 1050 / 7 = 150, so each tile is 150 by 150.
        final_height /= hangCount;

        TouchItemBind.itemSize = new Vector2(final_height, final_height);
        itemSubWidth = (int) (TouchItemBind.itemSize.x + TouchItemBind.itemSub.x * 2);
        // The top-left slot centre sits half a stride inside the corner of a 1080-wide square
        // centred on the parent.
        Vector2 startPos = new Vector2(-final_width / 2.0f, final_width / 2.0f) +
                           new Vector2(itemSubWidth * 0.5f, -itemSubWidth * 0.5f);
        // Slots are laid out row by row. Because of this order, tiles to the left and above
        // already exist when createTouchItem checks for runs, and tiles to the right and below do
        // not yet.
        for (int i = 0; i < hangCount * lieCount; i++)
        {
            // For i = 10 this gives column 3 and row 1, at startPos + (3 * stride, -1 * stride).
            int lieIndex = i % lieCount;
            int hangIndex = i / lieCount;
            var itemPos = startPos + new Vector2(lieIndex * itemSubWidth, -hangIndex * itemSubWidth);

            IndexKeyInfo key = new IndexKeyInfo(hangIndex, lieIndex);
            var obj = createTouchItem(key, itemSubWidth, itemPos);
            _objList.Add(obj);
            // 位置和item无关，清完空跳后，应该是有空位的
            if (!_posStateDic.ContainsKey(lieIndex))
            {
                _posStateDic.Add(lieIndex, new List<PosStateInfo>());
            }

            _posStateDic[lieIndex].Add(new PosStateInfo(key, itemPos));
        }

        _keyList = new List<IndexKeyInfo>();
        // The diagonal keys are gathered from the position table, so a key exists only where a
        // slot does.
        List<int> ary = new List<int>(_posStateDic.Keys);

        for (int i = 0; i < ary.Count; i++)
        {
            List<PosStateInfo> posList = _posStateDic[ary[i]];

            for (int j = 0; j < posList.Count; j++)
            {
                if (posList[j].hangNum == posList[j].lieNum)
                {
                    _keyList.Add(new IndexKeyInfo(posList[j].hangNum, posList[j].lieNum));
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the debug text on every live tile.
    /// </summary>
    public void UpdateDebugMode(bool isDebug)
    {
        for (int i = 0; i < _objList.Count; i++)
        {
            _objList[i].txt_test.gameObject.SetActive(isDebug);
        }
    }

    /// <summary>
    /// Takes a tile from the pool, places it at itemPos under the board and gives it a group. The
    /// group avoids making an instant run of three with two same-coloured tiles in a line on any
    /// side. The caller must add the returned tile to _objList.
    /// </summary>
    private TouchItemBind createTouchItem(IndexKeyInfo key, int itemSubWidth, Vector2 itemPos)
    {
        TouchItemBind itemBind = CubePoolMgr.instance.CreateObject();

        itemBind.gameObject.SetActive(true);
        itemBind.rect.sizeDelta = TouchItemBind.itemSize;
        // Passing false keeps the local layout, so the anchored position set later is measured
        // inside the board.
        itemBind.rect.SetParent(rect_parent, false);
        itemBind.name = "item_" + _createId;
        itemBind.txt_test.gameObject.SetActive(Main.mainInstance.isNormalMode);
        // The candidate list is a fresh copy, so removing groups here never changes
        // _totalGroupIdList.
        List<int> groupIdList = new List<int>();
        groupIdList.AddRange(_totalGroupIdList);
        // getTouchItem returns null off the board or for empty slots, and the Unity bool check
        // then skips that side.
        TouchItemBind item_left1 = getTouchItem(key.hangNum, key.lieNum - 1);
        TouchItemBind item_left2 = getTouchItem(key.hangNum, key.lieNum - 2);
        // For example, if the two tiles to the left are both group 2, then group 2 is removed and
        // the new tile takes 1, 3 or 4.
        if (item_left1 && item_left2 && item_left1.groupID == item_left2.groupID)
        {
            groupIdList.Remove(item_left1.groupID);
        }

        TouchItemBind item_top1 = getTouchItem(key.hangNum - 1, key.lieNum);
        TouchItemBind item_top2 = getTouchItem(key.hangNum - 2, key.lieNum);
        if (item_top1 && item_top2 && item_top1.groupID == item_top2.groupID)
        {
            groupIdList.Remove(item_top1.groupID);
        }

        // The right and bottom checks only find tiles during refills. At first build those slots
        // have not been created yet.
        TouchItemBind item_right1 = getTouchItem(key.hangNum, key.lieNum + 1);
        TouchItemBind item_right2 = getTouchItem(key.hangNum, key.lieNum + 2);
        if (item_right1 && item_right2 && item_right1.groupID == item_right2.groupID)
        {
            groupIdList.Remove(item_right1.groupID);
        }

        TouchItemBind item_bottom1 = getTouchItem(key.hangNum + 1, key.lieNum);
        TouchItemBind item_bottom2 = getTouchItem(key.hangNum + 2, key.lieNum);
        if (item_bottom1 && item_bottom2 && item_bottom1.groupID == item_bottom2.groupID)
        {
            groupIdList.Remove(item_bottom1.groupID);
        }

        // 四边都有同色的一对时，四种都会连成线，任选一种，交给之后的连消
        if (groupIdList.Count == 0)
        {
            groupIdList.AddRange(_totalGroupIdList);
        }

        // Range with int bounds excludes the maximum, so every candidate index can be picked.
        int randomIndex = UnityEngine.Random.Range(0, groupIdList.Count);
        itemBind.SetGroup(_createId, groupIdList[randomIndex], key);
        // Moves the tile straight to itemPos. For refills this is the top of the column, and
        // appendItemList then animates the tile down from there.
        itemBind.resetPos(itemPos);
        _createId++;
        return itemBind;
    }

    /// <summary>
    /// Handles a swipe. It does nothing if the touched tile is locked or any tile is still in a
    /// swap animation. Otherwise it swaps with the neighbour in the swipe direction and starts
    /// match resolution.
    /// </summary>
    private void HandleOnMouseSlider(Dictionary<string, object> obj)
    {
        var info = obj["mouseInfo"] as MousePosInfo;
        // Here canMove acts as a per-touch lock. Each swap callback in this class sets it back to
        // false.
        if (!info.touchedObj.canMove)
        {
            return;
        }

        for (int i = 0; i < _objList.Count; i++)
        {
            if (_objList[i].isExchange)
            {
                Logger.Log("有元素=" + _objList[i].id + "位移动画，忽略指令！");
                return;
            }
        }

        // Returns null when the swipe points off the board, and then no swap happens.
        TouchItemBind resObject = GetDirNearItem(_objList, info.touchedObj.keyInfo, info.moveDir);

        if (resObject != null)
        {
            // The mask stays up through the whole cascade. One of the two HIDE_MASK branches in
            // DealDestoryDropAndAdd removes it.
            EventMgr.instance.SendEvent(EventConst.SHOW_MASK);
            // The swap has zero duration. The flags are cleared inside the callback so later
            // swipes are blocked until it finishes.
            info.touchedObj.ExChangeOther(resObject, 0, () =>
            {
                info.touchedObj.isExchange = false;
                resObject.isExchange = false;
                info.touchedObj.canMove = false;
                DealDestoryDropAndAdd(resObject, info, true);
            });
        }
    }

    /// <summary>
    /// Resolves matches after a swap. It scans the whole board rather than only the swapped tiles.
    /// With no match, a first-time call swaps the tiles back, while a cascade call just ends. With
    /// matches, it destroys the runs, drops tiles, refills, checks goals and calls itself with
    /// isFirstTime false. The loop stops when a pass finds nothing or the game is over.
    /// </summary>
    private void DealDestoryDropAndAdd(TouchItemBind resObject, MousePosInfo info, bool isFirstTime)
    {
        if (_isGameOver)
        {
            return;
        }

        List<ItemDestoryGroup> checkItemGroupList = new List<ItemDestoryGroup>();
        // Each diagonal key scans one full column and one full row through that cell.
        for (int i = 0; i < _keyList.Count; i++)
        {
            checkItemGroupList.AddRange(checkExchangeSuccess(_keyList[i]));
        }

        Logger.LogError("##滑动完毕！碰的元素hang=" + info.touchedObj.keyInfo.hangNum + ",lie=" +
                        info.touchedObj.keyInfo.lieNum +
                        ",触摸元素可消除=" + checkItemGroupList.Count + ",手动消除?" + isFirstTime);
        if (checkItemGroupList.Count == 0)
        {
            if (isFirstTime)
            {
                // The reverse swap uses 0.2 seconds, so the player can see the move being undone.
                resObject.ExChangeOther(info.touchedObj, 0.2f, () =>
                {
                    info.touchedObj.isExchange = false;
                    resObject.isExchange = false;
                    info.touchedObj.canMove = false;
                    Logger.Log("反交换完毕");
                    EventMgr.instance.SendEvent(EventConst.HIDE_MASK);
                });
            }
            else
            {
                EventMgr.instance.SendEvent(EventConst.HIDE_MASK);
            }
        }
        else
        {
            // Each cascade step starts with an empty record, so goals receive only this step's
            // destroyed tiles.
            _destoryDic = new Dictionary<int, int>();
            //dropItem已经修改了item的行列数据了
            destoryGroupList(checkItemGroupList, () =>
                {
                    dropItemList(() =>
                    {
                        appendItemList(() =>
                        {
                            updateGameOver();
                            //消除过之后，需要反复检测消除
                            DealDestoryDropAndAdd(resObject, info, false);
                        });
                    });
                }
            );
        }
    }

    /// <summary>
    /// Passes this step's destroyed tiles to each goal in order. The first goal that reports
    /// failure ends the game as a loss. If every goal reports a win, the game ends as a win,
    /// reported with the Time type.
    /// </summary>
    private void updateGameOver()
    {
        //重置次数限制的计数
        int count = 0;
        //更新消除目标
        for (int i = 0; i < _winConditionList.Count; i++)
        {
            _winConditionList[i].ExcuteStep(_destoryDic);

            if (_winConditionList[i].isWin())
            {
                count++;
            }

            if (_winConditionList[i].isFailed())
            {
                SetGameStop(_winConditionList[i].TargetType, false);
                return;
            }
        }

        if (count == _winConditionList.Count)
        {
            SetGameStop(GameTargetType.Time, true);
            return;
        }
    }

    /// <summary>
    /// Sends GAME_OVER with the goal type and the result. The _isGameOver guard means the event is
    /// sent only once until StartGame resets it.
    /// </summary>
    private void SetGameStop(GameTargetType failedType, bool isWin)
    {
        if (_isGameOver)
        {
            return;
        }

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["failedType"] = failedType;
        dic["isWin"] = isWin;
        EventMgr.instance.SendEvent(EventConst.GAME_OVER, dic);
        _isGameOver = true;
    }

    /// <summary>
    /// Fills each empty slot with a new tile. The tile starts at the highest slot position of its
    /// column and is dropped into place with a staggered delay. The callback runs after a total
    /// wait of DROP_INTERVAL for each new tile plus DROP_ITEM_TIME for each list processed.
    /// </summary>
    private void appendItemList(Action callback)
    {
        float toDelay = 0;

        //产生一个空位与这个空位的位置，内置shadow拿到这个位置，拿到行列位置，加些id，group，还是不改curKeyInfo
        //插入_objList之后刷新一次,要附上时间
        var posHangNumList = getPosHangNumList();
        for (int i = 0; i < posHangNumList.Count; i++)
        {
            var newItemList = new List<TouchItemBind>();
            var curPosInfoList = new List<PosStateInfo>();

            var posList = _posStateDic[posHangNumList[i]];

            for (int j = 0; j < posList.Count; j++)
            {
                var curPosState = posList[j];
                // getItem returns null only when no live tile has this key, which is true right
                // after destoryGroupList and dropItemList.
                var isSpace = getItem(curPosState.hangNum, curPosState.lieNum) == null; //如果是空位则开启等待
                if (isSpace)
                {
                    IndexKeyInfo nextInfo = new IndexKeyInfo(curPosState.hangNum, curPosState.lieNum);
                    PosStateInfo nextPosInfo = getPosInfo(nextInfo); //实际里面没有存item

                    var lieList = getPosLieList(curPosState.lieNum);

                    // The largest y is the topmost slot of the column, because rows go down the
                    // screen.
                    Vector2 maxVal = new Vector2(float.MinValue, float.MinValue);
                    for (int k = 0; k < lieList.Count; k++)
                    {
                        maxVal = lieList[k].pos.y > maxVal.y ? lieList[k].pos : maxVal;
                    }

                    // The new tile already carries its final slot key, so later scans treat the
                    // slot as filled before the drop animation ends.
                    var obj = createTouchItem(nextInfo, itemSubWidth, maxVal);
                    obj.txt_test.color = Color.red;
                    _objList.Add(obj);
                    newItemList.Add(obj);

                    curPosInfoList.Add(nextPosInfo);
                    toDelay += NumberConst.DROP_INTERVAL;
                }
            }

            // After reversing, the last-found empty slot drops first. Each later tile waits
            // DROP_INTERVAL longer. For example, three new tiles start at 0, 1 and 2 intervals.
            newItemList.Reverse();
            curPosInfoList.Reverse();
            float dropDelay = 0;
            for (int j = 0; j < newItemList.Count; j++)
            {
                newItemList[j].dropPos(curPosInfoList[j].pos, NumberConst.DROP_ITEM_TIME, dropDelay);
                dropDelay += NumberConst.DROP_INTERVAL;
            }

            toDelay += NumberConst.DROP_ITEM_TIME;
        }

        var seq = DOTween.Sequence();

        // The callback waits for the estimated total of all drop animations started above.
        seq.AppendInterval(toDelay);
        seq.AppendCallback(() => { callback.Invoke(); });
    }

    /// <summary>
    /// Collects the slot records of one row from every column list.
    /// </summary>
    private List<PosStateInfo> getPosHangList(int hangIndex)
    {
        List<PosStateInfo> posList = new List<PosStateInfo>();
        List<int> posKeyAry = new List<int>(_posStateDic.Keys);
        for (int i = 0; i < posKeyAry.Count; i++)
        {
            var sAry = _posStateDic[posKeyAry[i]];

            for (int j = 0; j < sAry.Count; j++)
            {
                var posA = sAry[j];
                if (posA.hangNum == hangIndex)
                {
                    posList.Add(posA);
                }
            }
        }

        return posList;
    }

    /// <summary>
    /// Collects the slot records of one column by searching all lists, not only the list under that
    /// key.
    /// </summary>
    private List<PosStateInfo> getPosLieList(int lieIndex)
    {
        List<PosStateInfo> posList = new List<PosStateInfo>();
        List<int> posKeyAry = new List<int>(_posStateDic.Keys);
        for (int i = 0; i < posKeyAry.Count; i++)
        {
            var sAry = _posStateDic[posKeyAry[i]];

            for (int j = 0; j < sAry.Count; j++)
            {
                var posA = sAry[j];
                if (posA.lieNum == lieIndex)
                {
                    posList.Add(posA);
                }
            }
        }

        return posList;
    }

    /// <summary>
    /// Moves each tile down into the empty slots below it. Rows are handled from the bottom up, and
    /// within a row by column. For each column, a DropItemInfo keeps the empty rows found so far. A
    /// tile above a gap takes the row at the front of hangNumList, which is then given the row just
    /// above the tile's new slot.
    /// </summary>
    private void dropItemList(Action callback)
    {
        //掉落创建的 hang生成数组，向lasPos移动数组
        //之后向数组里加item
        bool isSpace = true;

        var dic = new Dictionary<int, DropItemInfo>();
        var keyList = new List<int>(_posStateDic.Keys);
        // Sorting in descending order starts at the bottom row, so gaps are found before the tiles
        // above them.
        keyList.Sort((a, b) => b - a);

        float toDelay = 0;

        for (int i = 0; i < keyList.Count; i++)
        {
            var posList = getPosHangNumList(keyList[i]);
            //按照lieNum排序
            posList.Sort((a, b) => { return a.lieNum - b.lieNum; });

            for (int j = 0; j < posList.Count; j++)
            {
                var posA = posList[j];
                var item = getItem(posA.hangNum, posA.lieNum);
                bool isItem = item != null;
                var lieIndex = posA.lieNum;

                if (!dic.ContainsKey(lieIndex))
                {
                    dic.Add(lieIndex, new DropItemInfo());
                }

                // isSpace is never changed, so curState is true exactly when this slot holds a
                // tile.
                var curState = isItem == isSpace; //前面的值是头次入口


                if (posA.hangNum == 0)
                {
                    //暂时推测，顶行的第一个，自动下移一格
                    curState = true;
                }

                if (!isItem)
                {
                    dic[lieIndex].totalSpaceCount++;
                    dic[lieIndex].lastPosValList.Add(posA.pos);
                    dic[lieIndex].hangNumList.Add(posA.hangNum);
                }

                // Example for one column: rows 6 and 5 are empty and rows 4 and 3 hold tiles. Row
                // 6 gives [6] and row 5 gives [6,5]. The tile in row 4 moves to row 6, and row 5
                // is put in front. The tile in row 3 then moves to row 5.
                if (curState && dic[lieIndex].totalSpaceCount > 0)
                {
                    if (item == null)
                    {
                        continue;
                    }

                    var lastPos = item.pos;
                    // The tile's key changes at once, before its drop animation, so later getItem
                    // calls see the new slot.
                    item.keyInfo.setHangNum(dic[lieIndex].hangNumList[0]);
                    // Bottom with distance 0 returns the target slot itself, which supplies the
                    // position to drop to.
                    PosStateInfo state = getNextStateInfo(item.keyInfo, PosDirType.Bottom, 0);
                    item.dropPos(state.pos, NumberConst.DROP_ITEM_TIME, toDelay);
                    toDelay += NumberConst.DROP_INTERVAL;
                    item.UpdateText();
                    PosStateInfo nextInfo = getNextStateInfo(item.keyInfo, PosDirType.Top, 1);
                    dic[lieIndex].hangNumList.Insert(0, nextInfo.hangNum);
                    dic[lieIndex].lastPosValList.RemoveAt(0);
                    dic[lieIndex].lastPosValList.Add(lastPos);
                    dic[lieIndex].totalSpaceCount = 1;
                }
            }

            toDelay += NumberConst.DROP_ITEM_TIME;
        }

        var seq = DOTween.Sequence();
        // The callback is held back by the summed time: one DROP_INTERVAL per moved tile and one
        // DROP_ITEM_TIME per row.
        seq.SetDelay(toDelay);
        seq.AppendCallback(() => { callback.Invoke(); });
    }

    // 获取所有行数
    private List<int> getPosHangNumList()
    {
        // Returns each row number once, in the order it is first met while walking the table.
        List<int> hangNumList = new List<int>();

        List<int> posKeyAry = new List<int>(_posStateDic.Keys);
        for (int i = 0; i < posKeyAry.Count; i++)
        {
            var sAry = _posStateDic[posKeyAry[i]];

            for (int j = 0; j < sAry.Count; j++)
            {
                var posA = sAry[j];
                if (!hangNumList.Contains(posA.hangNum))
                {
                    hangNumList.Add(posA.hangNum);
                }
            }
        }

        return hangNumList;
    }

    // 获取指定行数的所有站位情况数组
    private List<PosStateInfo> getPosHangNumList(int hangNum)
    {
        // Returns the slot records of one row, unsorted. dropItemList sorts them by column.
        List<PosStateInfo> posList = new List<PosStateInfo>();

        List<int> posKeyAry = new List<int>(_posStateDic.Keys);
        for (int i = 0; i < posKeyAry.Count; i++)
        {
            var sAry = _posStateDic[posKeyAry[i]];

            for (int j = 0; j < sAry.Count; j++)
            {
                var pos = sAry[j];
                if (pos.hangNum == hangNum)
                {
                    posList.Add(pos);
                }
            }
        }

        return posList;
    }

    /// <summary>
    /// Plays the destroy animation for every tile in the groups and records each one in
    /// _destoryDic. It also removes the tiles from _objList right away, so the drop and refill
    /// steps see their slots as empty. The callback runs once, after the last animation ends, and a
    /// tile that belongs to both a row run and a column run is counted once through the set.
    /// </summary>
    private void destoryGroupList(List<ItemDestoryGroup> groupList, Action destoryCallback)
    {
        //本轮最后一个元素销毁后才回调一次，同时在两条线上的元素只算一次
        var leftItems = new HashSet<TouchItemBind>();
        for (int i = 0; i < groupList.Count; i++)
        {
            for (int j = 0; j < groupList[i].list.Count; j++)
            {
                var keyInfo = groupList[i].list[j].keyInfo;
                var item = groupList[i].list[j];
                leftItems.Add(item);
                _destoryDic[groupList[i].list[j].id] = groupList[i].list[j].groupID; //缓存消除的元素
                //销毁复杂动画
                groupList[i].list[j].DisposeWithAnim(() =>
                {
                    // Remove returns false for a tile already taken out, so a second animation
                    // callback for the same tile cannot set off the callback again.
                    if (leftItems.Remove(item) && leftItems.Count == 0)
                    {
                        destoryCallback();
                    }
                });
                for (int cid = 0; cid < _objList.Count; cid++)
                {
                    if (_objList[cid].keyInfo.Equals(keyInfo))
                    {
                        // Matching is by key, so whatever tile holds this slot is dropped from the
                        // live list.
                        _objList.RemoveAt(cid);
                    }
                }
            }

            // The group lists are emptied after their tiles have been handled.
            groupList[i].list.Clear();
        }

        groupList.Clear();
    }

    /// <summary>
    /// Returns the runs found in the column and in the row through this cell. A tile at a crossing
    /// can appear in both.
    /// </summary>
    private List<ItemDestoryGroup> checkExchangeSuccess(IndexKeyInfo keyInfo)
    {
        var lieNum = keyInfo.lieNum;
        var hangNum = keyInfo.hangNum;
        List<ItemDestoryGroup> ary = new List<ItemDestoryGroup>();

        var lieList = getLieList(lieNum);
        var lieDestoryGroup = getDestoryList(lieList);

        if (lieDestoryGroup.Count > 0)
        {
            ary.AddRange(lieDestoryGroup);
        }

        var hangList = getHangList(hangNum);
        var hangDestoryGroup = getDestoryList(hangList);

        if (hangDestoryGroup.Count > 0)
        {
            ary.AddRange(hangDestoryGroup);
        }

        return ary;
    }

    /// <summary>
    /// Items the can destroy.
    /// </summary>
    /// <returns>The can destroy.</returns>
    /// <param name="list">Item list.</param>
    private List<ItemDestoryGroup> getDestoryList(List<TouchItemBind> list)
    {
        // Splits a board-ordered line into runs of the same group that isItemContinue also treats
        // as adjacent. It keeps runs of at least DESTROY_COUNT tiles and darkens their
        // backgrounds. For groups [1,1,1,2,2] with a DESTROY_COUNT of 3, only the first three
        // tiles form a run.
        List<ItemDestoryGroup> destoryGroupArray = new List<ItemDestoryGroup>();
        if (list.Count == 0)
        {
            return destoryGroupArray;
        }

        ItemDestoryGroup itemDestoryGroup = new ItemDestoryGroup();
        // int.MinValue matches no group, so the first tile always starts a new run.
        int groupID = int.MinValue;
        for (int i = 0; i < list.Count; i++)
        {
            var item = list[i];
            if (item.groupID != groupID || (itemDestoryGroup.list.Count > 0 &&
                                            !itemDestoryGroup.list[itemDestoryGroup.list.Count - 1].isItemContinue(item))
            )
            {
                // A finished run long enough is stored and a new list is started. A shorter run is
                // cleared and its list reused.
                if (itemDestoryGroup.list.Count >= NumberConst.DESTROY_COUNT)
                {
                    destoryGroupArray.Add(itemDestoryGroup);
                    itemDestoryGroup = new ItemDestoryGroup();
                }

                itemDestoryGroup.list.Clear();
                groupID = item.groupID;
            }

            itemDestoryGroup.list.Add(item);
        }

        // The last run is added here whatever its length, and the check below removes it if it is
        // too short.
        destoryGroupArray.Add(itemDestoryGroup);

        for (int i = 0; i < destoryGroupArray.Count; i++)
        {
            if (destoryGroupArray[i].list.Count < NumberConst.DESTROY_COUNT)
            {
                destoryGroupArray.RemoveAt(i);
            }
        }

        for (int i = 0; i < destoryGroupArray.Count; i++)
        {
            foreach (var info in destoryGroupArray[i].list)
            {
                // Each colour channel is scaled by 0.7, so white (1,1,1) becomes (0.7,0.7,0.7).
                // Alpha is kept.
                var color = info.img_background.color;
                color.r *= 0.7f;
                color.g *= 0.7f;
                color.b *= 0.7f;
                info.img_background.color = color;
            }
        }

        return destoryGroupArray;
    }

    /// <summary>
    /// Live tiles of one column, sorted top to bottom so that getDestoryList reads them in board
    /// order.
    /// </summary>
    private List<TouchItemBind> getLieList(int lieNum)
    {
        List<TouchItemBind> ary = new List<TouchItemBind>();
        for (int i = 0; i < _objList.Count; i++)
        {
            var item = _objList[i];
            if (item != null && item.keyInfo.lieNum == lieNum)
            {
                ary.Add(item);
            }
        }

        ary.Sort((TouchItemBind a, TouchItemBind b) => { return a.keyInfo.hangNum - b.keyInfo.hangNum; });
        return ary;
    }

    /// <summary>
    /// Live tiles of one row, sorted left to right.
    /// </summary>
    private List<TouchItemBind> getHangList(int hangNum)
    {
        List<TouchItemBind> ary = new List<TouchItemBind>();
        for (int i = 0; i < _objList.Count; i++)
        {
            var item = _objList[i];
            if (item != null && item.keyInfo.hangNum == hangNum)
            {
                ary.Add(item);
            }
        }

        ary.Sort((TouchItemBind a, TouchItemBind b) => { return a.keyInfo.lieNum - b.keyInfo.lieNum; });
        return ary;
    }


    /// <summary>
    /// Called once per frame. It advances only the goals of type Time, and ends the game as a loss
    /// as soon as one of them reports failure.
    /// </summary>
    public void Update()
    {
        //重置次数限制的计数
        int count = 0;
        //更新消除目标
        for (int i = 0; i < _winConditionList.Count; i++)
        {
            if (_winConditionList[i].TargetType != GameTargetType.Time)
            {
                continue;
            }

            _winConditionList[i].ExcuteFrameUpdate();

            if (_winConditionList[i].isWin())
            {
                count++;
            }

            if (_winConditionList[i].isFailed())
            {
                SetGameStop(_winConditionList[i].TargetType, false);
                return;
            }
        }

        if (count == _winConditionList.Count)
        {
            SetGameStop(GameTargetType.Time, true);
            return;
        }
    }

    /// <summary>
    /// Gets the cube.
    /// </summary>
    private TouchItemBind getTouchItem(int hangNum, int lieNum)
    {
        IndexKeyInfo keyInfo = new IndexKeyInfo(hangNum, lieNum);
        for (int i = 0; i < _objList.Count; i++)
        {
            var item = _objList[i];
            if (item.keyInfo.Equals(keyInfo))
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the cube.
    /// </summary>
    /// <returns>The cube.</returns>
    private TouchItemBind getItem(int hangNum, int lieNum)
    {
        IndexKeyInfo keyInfo = new IndexKeyInfo(hangNum, lieNum);
        for (int i = 0; i < _objList.Count; i++)
        {
            if (keyInfo.Equals(_objList[i].keyInfo))
            {
                return _objList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// // 上右下左,dis代表距离,距离为1代表上下左右中的任一四个
    /// </summary>
    /// <returns>The dir near item.</returns>
    public PosStateInfo getNextStateInfo(IndexKeyInfo curKey, PosDirType dir,
        int distance = 1)
    {
        PosStateInfo cur = new PosStateInfo(curKey);
        //行列精确查找
        if (dir == PosDirType.Left || dir == PosDirType.Right)
        {
            foreach (var info in _posStateDic)
            {
                if (info.Key == curKey.hangNum)
                {
                    var index = info.Value.IndexOf(cur);
                    if (dir == PosDirType.Left)
                    {
                        if (index - distance >= 0)
                        {
                            return info.Value[index - distance];
                        }
                    }
                    else
                    {
                        if (index + distance < info.Value.Count)
                        {
                            return info.Value[index + distance];
                        }
                    }
                }
            }
        }
        else
        {
            //hang寻找
            List<PosStateInfo> ary = new List<PosStateInfo>();
            foreach (var info in _posStateDic)
            {
                foreach (var loc in info.Value)
                {
                    if (loc.lieNum == curKey.lieNum)
                    {
                        ary.Add(loc);
                    }
                }
            }

            var index = ary.IndexOf(cur);
            if (dir == PosDirType.Top)
            {
                if (index - distance >= 0)
                {
                    return ary[index - distance];
                }
            }
            else
            {
                if (index + distance < ary.Count)
                {
                    return ary[index + distance];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Finds the fixed slot record for a row and column, or null if the board has no such slot.
    /// </summary>
    public PosStateInfo getPosInfo(IndexKeyInfo curKey)
    {
        var keyAry = new List<int>(_posStateDic.Keys);

        for (int i = 0; i < keyAry.Count; i++)
        {
            var lieAry = _posStateDic[keyAry[i]];
            for (int j = 0; j < lieAry.Count; j++)
            {
                var cInfo = lieAry[j];
                if (cInfo.hangNum == curKey.hangNum && cInfo.lieNum == curKey.lieNum)
                {
                    return cInfo;
                }
            }
        }

        return null;
    }


    /// <summary>
    /// Returns every tile in the given list to the pool, then empties the list.
    /// </summary>
    public void ClearAll(List<TouchItemBind> objDic)
    {
        for (int i = 0; i < objDic.Count; i++)
        {
            CubePoolMgr.instance.Destroy(objDic[i]);
        }

        objDic.Clear();
    }

    /// <summary>
    /// Gets the dir near item.
    /// </summary>
    /// <returns>The dir near item.</returns>
    public TouchItemBind GetDirNearItem(List<TouchItemBind> objDic, IndexKeyInfo keyInfo, MouseMoveType moveType)
    {
        IndexKeyInfo nextKey = new IndexKeyInfo(keyInfo.hangNum, keyInfo.lieNum);
        switch (moveType)
        {
            case MouseMoveType.ToRight:
                nextKey.setLieNum(nextKey.lieNum + 1);
                break;
            case MouseMoveType.ToLeft:
                nextKey.setLieNum(nextKey.lieNum - 1);
                break;
            case MouseMoveType.ToDown:
                nextKey.setHangNum(nextKey.hangNum + 1);
                break;
            case MouseMoveType.ToUp:
                nextKey.setHangNum(nextKey.hangNum - 1);
                break;
        }

        for (int i = 0; i < objDic.Count; i++)
        {
            if (objDic[i].keyInfo.Equals(nextKey))
            {
                return objDic[i];
            }
        }

        Logger.Log("位置hang=" + keyInfo.hangNum + ",lie=" + keyInfo.lieNum + ",附近的hang=" + nextKey.hangNum + ",lie=" +
                   nextKey.lieNum + "不存在");
        // A null result tells HandleOnMouseSlider to ignore the swipe.
        return null;
    }

    /// <summary>
    /// Step directions used by getNextStateInfo. dropItemList uses Bottom and Top.
    /// </summary>
    public enum PosDirType
    {
        Top = 0,
        Left = 1,
        Right = 2,
        Bottom = 3
    }
}

/*
 * Keeps a count and two index-matched lists, positions and row numbers, that getPosListStr joins
 * into one comma-ended string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DropItemInfo
{
    public int totalSpaceCount = 0;
    public List<Vector2> lastPosValList = new List<Vector2>();
    public List<int> hangNumList = new List<int>();

    public String getPosListStr()
    {
        string str = string.Empty;
        for (int i = 0; i < lastPosValList.Count; i++)
        {
            // hangNumList must be at least as long as lastPosValList, or this index throws.
            str += lastPosValList[i] + "#行=" + hangNumList[i] + ",";
        }

        return str;
    }
}

public class DropItemHisInfo
{
}

/*
 * Grid coordinate of a row (hang) and a column (lie), used as a value-style key. Equality compares
 * both numbers, and the hash packs them into a single int. Each adjacency test checks only one
 * axis.
 */
using UnityEngine;
using System;

/// <summary>
/// 矩阵坐标信息，是一个base类
/// </summary>
public class IndexKeyInfo
{

    /// <summary>
    /// 行坐标，行在左侧的坐标数轴上
    /// </summary>
    private int _hangNum = 0;

    /// <summary>
    /// 列坐标，列在顶部的坐标数轴上
    /// </summary>
    public int _lieNum = 0;

    public IndexKeyInfo()
    {

    }

    public IndexKeyInfo(int hangNum, int lieNum)
    {
        setHangNum(hangNum);
        setLieNum(lieNum);
    }

    /// <summary>
    /// 行坐标，行在左侧的坐标数轴上
    /// </summary>
    public int hangNum
    {
        get
        {
            return _hangNum;
        }
    }

    /// <summary>
    /// 列坐标，列在顶部的坐标数轴上
    /// </summary>
    public int lieNum
    {
        get
        {
            return _lieNum;
        }
    }


    public void setHangNum(int hangNum)
    {
        this._hangNum = hangNum;
    }

    public void setLieNum(int lieNum)
    {
        this._lieNum = lieNum;
    }


    public override int GetHashCode()
    {
        // For example, row 3 and column 7 give 30007. Keys stay distinct only while the column is
        // within 0–9999; (1,0) and (0,10000) both hash to 10000.
        return this.hangNum.GetHashCode() * 10000 + this.lieNum.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (!(obj is IndexKeyInfo))
        {
            return false;
        }
        var other = obj as IndexKeyInfo;
        if (other.hangNum == hangNum && other.lieNum == lieNum)
        {
            return true;
        }
        // The coordinates differ on this path, so reference equality also yields false here.
        return base.Equals(obj);
    }

    /// <summary>
    /// 与另一个元素相邻是上下相邻
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool isNearVertical(IndexKeyInfo other)
    {
        // Only the row gap is tested, so (2,0) and (3,5) also pass; callers needing a true
        // vertical neighbour must compare the columns themselves.
        return Math.Abs(hangNum - other.hangNum) == 1;
    }

    /// <summary>
    /// 与另一个元素相邻是左右相邻
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool isNearHorizontal(IndexKeyInfo other)
    {
        // Only the column gap is tested; the rows are not compared.
        return Math.Abs(lieNum - other.lieNum) == 1;
    }

    public override string ToString()
    {
        return "行=" + this.hangNum + ",列=" + this.lieNum;
    }

}

/*
 * Grid cell that carries the Vector2 position an element should sit at. Row and column come from
 * IndexKeyInfo. Equality ignores the position and matches only another PosStateInfo.
 */
using UnityEngine;

namespace Assets.Scripts.Infos
{
    /// <summary>
    /// 坐标信息,是一个map中 hang-lie做key，pos做value的字典。
    /// </summary>
    public class PosStateInfo : IndexKeyInfo
    {
        /// <summary>
        /// 期望的坐标
        /// </summary>
        private Vector2 _pos;


        public PosStateInfo(int hangNum, int lieNum) : base(hangNum, lieNum)
        {
        }

        /// <summary>
        /// Copies the coordinates only; pos keeps its default of Vector2.zero until it is assigned.
        /// </summary>
        public PosStateInfo(IndexKeyInfo baseInfo)
        {
            setHangNum(baseInfo.hangNum);
            setLieNum(baseInfo.lieNum);
        }

        public PosStateInfo(IndexKeyInfo baseInfo, Vector2 pos)
        {
            setHangNum(baseInfo.hangNum);
            setLieNum(baseInfo.lieNum);
            this.pos = pos;
        }

        /// <summary>
        /// 获取或者设置元素应该所在的正确的坐标
        /// </summary>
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

        public override int GetHashCode()
        {
            // Every instance hashes to 1, so all entries in a hash set or dictionary share one
            // bucket and matches are decided by Equals.
            return 1;
        }

        public override bool Equals(object obj)
        {
            // A plain IndexKeyInfo for the same cell is never equal under this override, even
            // though IndexKeyInfo.Equals would accept this object.
            if (obj is PosStateInfo)
            {
                var other = obj as PosStateInfo;
                return other.hangNum == hangNum && other.lieNum == lieNum;
            }
            return false;
        }

        public override string ToString()
        {
            return "行=" + this.hangNum + ",列=" + this.lieNum + ",pos=" + this.pos;
        }
    }
}

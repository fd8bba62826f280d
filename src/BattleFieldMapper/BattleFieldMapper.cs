/*
 * Lays out a tree of battlefield points on a grid three columns wide, placing each node relative
 * to its parent's cell. Map collects the nodes in enumerator order, places the root from a start
 * point above row 0, then moves forward when a node is placed and back one node when it fails,
 * until every node is placed or the walk falls back to the root. Each NodeData receives this
 * mapper, whose public CalcNewPoint, Set and Unset work on the shared occupancy list and node
 * cache that Clear resets at the start of every Map. The tree's data gets the found points only on
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleTree;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BattleFieldMapper
{
    /// <summary>
    /// 战场布局算法
    /// </summary>
    public class BattleFieldMapper
    {
        /// <summary>
        /// 宽度
        /// </summary>
        public const int COLUMN = 3;

        /// <summary>
        /// 最大列索引 从0开始算
        /// </summary>
        public const int MAX_COLUMN_INDEX = COLUMN - 1;

        /// <summary>
        /// 坐标点
        /// </summary>
        readonly List<NodeData> _pointToNodeData = new List<NodeData>();

        /// <summary>
        /// One NodeData per tree node, keyed by m_nIdx, so revisiting a node while stepping back
        /// reuses the same object and its state.
        /// </summary>
        readonly IDictionary<int, NodeData> _nodeDatas = new Dictionary<int, NodeData>();
        /// <summary>
        /// Scratch list reused by CalcNewPoint; its contents only mean something inside one call.
        /// </summary>
        readonly List<Point> _potentialPoints = new List<Point>();
        /// <summary>
        /// Used when the base point has negative y: the only move is one row down in the same
        /// column.
        /// </summary>
        Point[] _topPointOffsets = { new Point(0, 1) };

        /// <summary>
        /// Indexed by the base point's x, so x must be 0, 1 or 2; the edge columns omit moves that
        /// would leave the grid. No offset has negative y, so a child never lands in a row above
        /// its parent.
        /// </summary>
        Point[][] _pointOffsetsGroup = {
            new [] { new Point(1, 0), new Point(0, 1), new Point(1, 1) },
            new [] { new Point(-1, 0), new Point(1, 0), new Point(-1, 1), new Point(0, 1), new Point(1, 1) },
            new [] { new Point(-1, 0), new Point(0, 1), new Point(-1, 1) }
        };


        /// <summary>
        /// Map计算总次数， 默认为0
        /// </summary>
        public int calCount { get; private set; }

        /// <summary>
        /// 运算新坐标
        /// </summary>
        /// <param name="root">道具树</param>
        /// <returns>如果运算成功就返回true, 否则返回false</returns>
        public bool Map(TreeNode<BattleFieldPointData> root)
        {
            Clear();
            var nodeList = new List<TreeNode<BattleFieldPointData>>();
            using (var enumerator = new BFSEnumerator<BattleFieldPointData>(root))
            {
                while (enumerator.MoveNext())
                {
                    nodeList.Add(enumerator.Current);
                }
            }
            int nodeCount = nodeList.Count;
            NodeData rootNodeData = GetNodeData(root);
            // COLUMN / 2 is 1, giving base (1,-1) above the middle column; a negative y makes
            // CalcNewPoint use _topPointOffsets, whose only candidate from here is (1,0).
            var startPoint = new Point(COLUMN / 2, -1);
            for (int i = 0; i < _topPointOffsets.Length; i++)
            {
                if (rootNodeData.FindPoint(startPoint, false))
                {
                    // Index 0 is the root, handled above; parentNodeData.point is read as the
                    // base, so each parent must come earlier in nodeList than its children.
                    int index = 1;
                    bool isForward = true;
                    while (index >= 1 && index < nodeCount)
                    {
                        TreeNode<BattleFieldPointData> curNode = nodeList[index];
                        NodeData curNodeData = GetNodeData(curNode);
                        NodeData parentNodeData = GetNodeData(curNode.parent);
                        // The result is fed back as isForward on the next call, so a node
                        // revisited after its successor failed is called with false.
                        isForward = curNodeData.FindPoint(parentNodeData.point, isForward);
                        index += isForward ? 1 : -1;
                    }
                    // The loop ends at nodeCount when every node is placed, or at 0 after stepping
                    // back into the root, which is failure.
                    if (index == nodeCount)
                    {
                        // 相当于计算成功
                        foreach (var data in _nodeDatas.Values)
                        {
                            // Points reach the tree only here, so a failed Map leaves the tree's
                            // points unchanged.
                            data.node.data.point = data.point;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        public bool Map(BattleFieldPointTree tree)
        {
            return Map(tree.root);
        }

        void Clear()
        {
            // Because calCount restarts here, it counts CalcNewPoint calls for the latest Map
            // only.
            calCount = 0;
            _pointToNodeData.Clear();
            _nodeDatas.Clear();
            _potentialPoints.Clear();
}

        /// <summary>
        /// 计算坐标点
        /// </summary>
        /// <param name="basePoint">基础坐标点</param>
        /// <param name="excludePoints">不能选择的坐标点</param>
        /// <param name="point">计算得到的坐标点</param>
        /// <returns>是否运算得到成功</returns>
        public bool CalcNewPoint(Point basePoint, HashSet<Point> excludePoints, out Point point)
        {
            // Counted before any check, so failed searches are included.
            calCount++;
            // Example: base (2,3) uses column 2's offsets and yields candidates (1,3), (2,4) and
            // (1,4).
            var points = (basePoint.y < 0) ? _topPointOffsets : _pointOffsetsGroup[basePoint.x];
            _potentialPoints.Clear();
            for (int i = 0; i < points.Length; i++)
            {
                var newPoint = points[i] + basePoint;
                // A candidate must be free, not in the caller's exclude set, and not a diagonal
                // crossing an existing parent-child link.
                if (!Ocuppied(newPoint) && !excludePoints.Contains(newPoint) && !Crossed(basePoint, newPoint))
                {
                    _potentialPoints.Add(newPoint);
                }
            }
            int count = _potentialPoints.Count;
            if (count > 0)
            {
                // The int overload of Random.Range excludes the maximum, so r is 0..count-1 and
                // the chosen cell varies between runs.
                int r = UnityEngine.Random.Range(0, count);
                point = _potentialPoints[r];
                return true;
            }
            point = new Point();
            return false;
        }

        /// <summary>
        /// Only diagonal moves can cross. For base (0,0) and new (1,1) the corner cells (0,1) and
        /// (1,0) are checked; if both are occupied and one node is the other's parent, the diagonal
        /// would cut their link and is rejected.
        /// </summary>
        bool Crossed(Point basePoint, Point newPoint)
        {
            if (basePoint.y == newPoint.y || basePoint.x == newPoint.x)
            {
                return false;
            }
            var neighbourPoint1 = new Point(basePoint.x, newPoint.y);
            var neighbourPoint2 = new Point(newPoint.x, basePoint.y);
            var node1 = GetNodeData(neighbourPoint1);
            var node2 = GetNodeData(neighbourPoint2);
            if (node1 == null || node2 == null)
            {
                return false;
            }
            if (node1.node.parent != node2.node && node2.node.parent != node1.node)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Creates and caches a NodeData on first request; nodes sharing an m_nIdx share one entry.
        /// </summary>
        NodeData GetNodeData(TreeNode<BattleFieldPointData> node)
        {
            int nIdx = node.data.data.m_nIdx;
            if (_nodeDatas.ContainsKey(nIdx))
            {
                return _nodeDatas[nIdx];
            }
            else
            {
                var nodeData = new NodeData(this, node);
                _nodeDatas[nIdx] = nodeData;
                return nodeData;
            }
        }

        public void Set(Point point, NodeData nodeData)
        {
            // Cells are stored row by row, e.g. (2,1) maps to 5.
            int index = point.y * COLUMN + point.x;
            if (index >= 0)
            {
                if (index > _pointToNodeData.Count - 1)
                {
                    // Pads with nulls so the index exists, e.g. count 2 and index 5 adds four
                    // nulls.
                    _pointToNodeData.AddRange(Enumerable.Repeat(element: (NodeData)null, 
                                                                count: index + 1 - _pointToNodeData.Count));
                }
                _pointToNodeData[index] = nodeData;
            }
            else
            {
                // Negative indices, such as (1,-1) giving -2, are logged and not stored.
                Debug.LogWarning("Set NodeData at Point error, " + point);
            }
        }

        public void Unset(Point point)
        {
            int index = point.y * COLUMN + point.x;
            if (index >= 0 && index < _pointToNodeData.Count)
            {
                _pointToNodeData[index] = null;
            }
        }

        bool Ocuppied(Point point)
        {
            // A cell beyond the list's current length counts as free.
            return GetNodeData(point) != null;
        }


        NodeData GetNodeData(Point point)
        {
            int index = point.y * COLUMN + point.x;
            if (index >= 0 && index < _pointToNodeData.Count)
            {
                return _pointToNodeData[index];
            }
            return null;
        }
    }
}

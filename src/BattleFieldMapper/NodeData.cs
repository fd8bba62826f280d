/*
 * Holds one tree node's placement state while a BattleFieldMapper lays the tree out on grid
 * points. It copies the node's children at construction, remembers the points tried during the
 * current search, and claims its cell in the mapper. FindPoint either starts a new search or
 * releases its current cell before asking the mapper for another candidate.
 */
using System.Collections.Generic;
using SimpleTree;

namespace BattleFieldMapper
{
    //站位数据
    public class NodeData
    {
        private BattleFieldMapper mapper;
        HashSet<Point> pointsPassedby = new HashSet<Point>();//遍历过程中，经过过的点

        List<TreeNode<BattleFieldPointData>> childNodes = new List<TreeNode<BattleFieldPointData>>();
        
        public NodeData(BattleFieldMapper mapper, TreeNode<BattleFieldPointData> node)
        {
            this.mapper = mapper;
            // Children are copied once here, so later changes to the node's children are not seen
            // through childNodes.
            childNodes.AddRange((IEnumerable<TreeNode<BattleFieldPointData>>)node);
            this.node = node;
        }

        public Point point { get; private set; }

        public TreeNode<BattleFieldPointData> node { get; private set; }

        /// <summary>
        /// 找到属于本节点的位置
        /// </summary>
        public bool FindPoint(Point basePoint, bool newSearch)
        {
            // A new search forgets earlier tries. A continued search first releases the current
            // point in the mapper, so the node never holds two cells.
            if(newSearch)
            {
               pointsPassedby.Clear();
            }
            else
            {
               mapper.Unset(point);
            }
            Point p;
            // The tried set is handed to the mapper with each request. On success the point is
            // recorded as tried, claimed in the mapper and stored.
            if(mapper.CalcNewPoint(basePoint, pointsPassedby, out p))
            {
                pointsPassedby.Add(p);
                mapper.Set(p, this);
                point = p;
                return true;
            }
            // On failure the point still takes whatever the mapper wrote to p, but nothing is
            // claimed.
            point = p;
            return false;
        }
    }
}

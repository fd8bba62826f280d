/*
 * Builds a single-rooted tree of battlefield points by linking each point under the point whose
 * index equals its predecessor index. The tree can then be walked breadth-first or searched by
 * index. A small helper decides from match data whether a point id is a fight point. Build must
 * succeed before Search or enumeration yield anything, since a failed build leaves root null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using SimpleTree;
using System.Linq;
using Assets.GameLogic.Data;

public static class BattleFieldHelper
{    
    /// <summary>
    /// An id with no match data counts as a fight point; otherwise only normal and boss level types
    /// do.
    /// </summary>
    public static bool IsFightPoint(int id)
    {
        BattlefieldMatchData mData = GameLayer.BattleFieldSystem.GetFieldMathData(id);
        if(mData != null)
            return mData.levelType == (int)EMasterlevelType.AT_Normal || mData.levelType == (int)EMasterlevelType.AT_Boss;
        return true;
    }
}

public class BattleFieldPointTree : IEnumerable<TreeNode<BattleFieldPointData>>
{
    #region IEnumerable
    IEnumerator IEnumerable.GetEnumerator()
    {
        if (root == null)
            return null;

        return new BFSEnumerator<BattleFieldPointData>(root);
    }

    IEnumerator<TreeNode<BattleFieldPointData>> IEnumerable<TreeNode<BattleFieldPointData>>.GetEnumerator()
    {
        if (root == null)
            return null;

        return new BFSEnumerator<BattleFieldPointData>(root);
    }
    #endregion

    /// <summary>
    /// Each new node is compared with every earlier node, and links are made in both directions, so
    /// input order does not matter. For example, points 1 (pre 0), 2 (pre 1) and 3 (pre 1) give
    /// root 1 with children 2 and 3. The build fails if any node would get a second parent or if
    /// the result does not have exactly one parentless node.
    /// </summary>
    public bool Build(IEnumerable<BattleFieldPointData> datas)
    {
        root = null;

        var list = new LinkedList<TreeNode<BattleFieldPointData>>();
        foreach (var d in datas)
        {
            var node = new TreeNode<BattleFieldPointData>(d);
            foreach (var n in list)
            {
                if (d.data.m_nPreIdx == n.data.data.m_nIdx)
                {
                    // The node already hung under an earlier node with the same index, so this
                    // would be a second parent.
                    if(node.parent != null)
                        return false;

                    n.AddChild(node);
                }
                else if (n.data.data.m_nPreIdx == d.data.m_nIdx)
                {
                    if(n.parent != null)
                        return false;

                    node.AddChild(n);
                }
            }
            list.AddLast(node);
        }

        var rootNodes = list.Where(n => n.parent == null);

        var count = rootNodes.Count();
        if (count != 1)
        {
            var rootIds = rootNodes.Select(n => n.data.data.m_nIdx.ToString()).ToArray();
            return false;
        }

        root = rootNodes.First();

        return true;
    }

    public TreeNode<BattleFieldPointData> Search(int idx)
    {
        if (root == null)
            return null;

        // A linear breadth-first scan through the explicit generic enumerator, returning the first
        // node with that index.
        return this.FirstOrDefault(data => data.data.data.m_nIdx == idx);
    }

    public TreeNode<BattleFieldPointData> root { get; private set; }

    /// <summary>
    /// foreach binds to this public method rather than to the explicit interface ones.
    /// </summary>
    public BFSEnumerator<BattleFieldPointData> GetEnumerator()
    {
        if (root == null)
            return default(BFSEnumerator<BattleFieldPointData>);

        return new BFSEnumerator<BattleFieldPointData>(root);
    } 
}

/*
 * Builds the battlefield map scene from the field system's point tree. Each opened point becomes a
 * copy of commonLevel, placed in one of three column tables and linked to its drawn parent by a
 * stretched line widget. Awake subscribes to reset, reward and point-update events, which
 * OnDestroy removes, and draws once; SceneStart redraws on every reset. Drawn levels are indexed
 * by point idx so that reward and update events can refresh a single level and FocusOnNewestNode
 * can scroll to one. Clicking a level opens either the level info popup or the reward flow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using CProto;
using Assets.Core.Helper;
using BattleFieldMapper;
using SimpleTree;

public class BattleFieldMapController : MonoBehaviour {
	public UIWidget mapCenterWidget;
    public BattleZoneLevel commonLevel;
    public UIScrollView hudScrollview;
    public Transform bgAnchor;
	public CellTable[] nodeAnchorRoots;
	public Transform lineAnchorRoot;
	public UIWidget linePrefab;
	
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; BattleFieldMapUI reads it in its Start.
    /// </summary>
    public static BattleFieldMapController Instance;
    IBattleFieldSystem battleFieldSystem;

    GameObject _anchorPrefab;
    IDictionary<int, BattleZoneLevel> _battleZoneLevelDict = new Dictionary<int, BattleZoneLevel>();

    BattleFieldPointTree _pointTree;
    /// <summary>
    /// When non-null, SceneStart draws from this node instead of the tree's own root.
    /// </summary>
    public static TreeNode<BattleFieldPointData> _root;

	void Awake()
	{
		Instance = this;
        battleFieldSystem = GameLayer.BattleFieldSystem;
		battleFieldSystem.resetEvent += SceneStart;
        battleFieldSystem.rewardEvent += BattleZoneLevelChange;
        EventManager.Instance.AddListener<BattleFieldPointUpdateEvent>(OnPointUpdate);
		SceneStart();
        AudioManager.Instance.PlayMusic(AudioGame.Instance.musicCamp, 0.0f, 1.0f, 1.0f);
        UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/BattleFieldMapUI");
	}

    void OnDestroy()
    {
        battleFieldSystem.resetEvent -= SceneStart;
        battleFieldSystem.rewardEvent -= BattleZoneLevelChange;
        EventManager.Instance.RemoveListener<BattleFieldPointUpdateEvent>(OnPointUpdate);
        Instance = null;
        if(UIManager.HUDRoot)
        {
            UIManager.HUDRoot.transform.ClearAllChildren();
        }
    }

    void SceneStart()
    {
        // GetPointAnchor uses point.x as a column index, so drawing is skipped entirely unless
        // exactly three columns are wired.
        if(!AssertNodeColumns())
        {
            return;
        }

        // Cleared before the redraw so that no idx still maps to a level destroyed by ClearNodes.
        _battleZoneLevelDict.Clear();
        _pointTree = battleFieldSystem.battleFieldData.pointTree;
        var rootNode = _root ?? _pointTree.root;
        ClearNodes();
        DrawNode(rootNode);
        AdjustBackground();
    }

    bool AssertNodeColumns()
    {
        return nodeAnchorRoots.Length == 3;
    }
	
	void ClearNodes()
	{
        foreach(var anchorRoot in nodeAnchorRoots)
        {
            foreach(Transform level in anchorRoot.transform)
            {
                level.ClearAllChildren(true);
            }
        }
		lineAnchorRoot.ClearAllChildren(true);
	}

	/// <summary>
	/// Pre-order recursion: a node is placed, then each child. Returning false for an unopened node
	/// means no arrow points at it, and its whole subtree is skipped, even descendants whose own
	/// flag is set.
	/// </summary>
	bool DrawNode(TreeNode<BattleFieldPointData> node)
	{
		if (ShouldDrawNode(node))
		{
            ResetNode(node.data);

			foreach (TreeNode<BattleFieldPointData> child in node)
			{
                if(DrawNode(child))
                {
                    DrawArrow(node, child);
                }
			}
			return true;
		}
		return false;
	}

	bool ShouldDrawNode(TreeNode<BattleFieldPointData> node)
	{
        // Only points with a nonzero flag are drawn.
        return node.data.data.m_nFlag != 0;
	}
	
	void ResetNode(BattleFieldPointData pointData)
	{
        var pointAnchor = GetPointAnchor(pointData.point);
        var goLevel = NGUITools.AddChild(pointAnchor.gameObject, commonLevel.gameObject);
        goLevel.SetActive(true);
        var zoneLevel = goLevel.GetComponent<BattleZoneLevel>();
        zoneLevel.ResetLevelData(pointData);
        zoneLevel.OnClickEvent = ShowBattleZoneLevel;
        zoneLevel.name = "Point_" + pointData.data.m_nId;
        // The lookup is keyed by m_nIdx, which is what the reward and update events pass, while
        // the object name uses m_nId.
        _battleZoneLevelDict[pointData.data.m_nIdx] = zoneLevel;
	}

	void DrawArrow(TreeNode<BattleFieldPointData> from, TreeNode<BattleFieldPointData> to)
	{
        var fromAnchor = GetPointAnchor(from.data.point);
        var toAnchor = GetPointAnchor(to.data.point);
        var line = NGUITools.AddChild(lineAnchorRoot.gameObject, linePrefab.cachedGameObject);
        line.SetActive(true);
        var lineTrans = line.transform;
		// The line is placed at the parent anchor and rotated so its local up points at the child.
		// Its height is the gap measured in its own local scale. For example, with the child 300
		// local units straight above the parent, the rotation stays identity and the height is
		// 300.
		var up = lineTrans.parent.TransformDirection(Vector3.up);
		var pos1 = toAnchor.parent.TransformPoint(toAnchor.localPosition);
		var pos2 = fromAnchor.parent.TransformPoint(fromAnchor.localPosition);
		var dir = pos1 - pos2;
		lineTrans.position = pos2;
		lineTrans.rotation = Quaternion.FromToRotation(up, dir);
        var widget = line.GetComponent<UIWidget>();
        widget.height = (int)lineTrans.InverseTransformVector(dir).magnitude;
	}

	Transform GetPointAnchor(BattleFieldMapper.Point point)
	{
        // Returns null when x is outside the three columns or y is negative.
        if(point.x >= 0 && nodeAnchorRoots.Length > point.x)
        {
            var anchorRoot = nodeAnchorRoots[point.x];
            if(point.y >= 0)
            {
                // A row past the current cell count grows every column, not only this one, so the
                // columns keep the same number of rows.
                if (point.y >= anchorRoot.CellCount)
                {
                    EnsurePointCapacity(point.y+1);
                }
                return anchorRoot.GetCell(point.y);
            }
        }
        return null;
	}

    void EnsurePointCapacity(int capacity)
    {
        // Only column 0's count is compared, because EnsurePointCapacity always sets all columns
        // to the same count.
        if(capacity > nodeAnchorRoots[0].CellCount)
        {
            if(_anchorPrefab == null)
            {
                _anchorPrefab = new GameObject("Anchor");
                _anchorPrefab.layer = gameObject.layer;
            }
            // Rounds capacity up to a multiple of the current count. For example, with 4 cells and
            // capacity 6: (5/4+1)=2, so 8 cells.
            var realCapacity = nodeAnchorRoots[0].CellCount * ((capacity-1)/nodeAnchorRoots[0].CellCount + 1);
            foreach(var t in nodeAnchorRoots)
            {
                // New cells are cloned from a bare "Anchor" object on the controller's layer, so
                // they serve only as positions.
                t.CellObject = _anchorPrefab;
                t.SetCellCount(realCapacity);
            }
        }
    }

    void AdjustBackground()
    {
        var screenSize = DRAVEVANHelper.GetFullScreenSize();
        // diff is the scroll content height plus the screen height minus the panel's clip height.
        // The centre widget gets diff minus 1475, clamped at zero.
        int diff = (int)(hudScrollview.bounds.size.y + screenSize.y - hudScrollview.panel.finalClipRegion.w);
        int add = Mathf.Max(0, diff - 1527 + 52);
        mapCenterWidget.height = add;
        mapCenterWidget.MarkAsChanged();
        int manualHeight = UIManager.uiRoot.manualHeight;
        // Shifts the background by half the gap between the real screen height and the root's
        // manual height.
        bgAnchor.localPosition = new Vector3(0, ((float)screenSize.y - manualHeight) / 2);
        // Waits one frame so the new layout is applied before the scroll view resets, then waits
        // 0.4 s before focusing.
        BootScript.Instance.DelayActionForFrames(delegate(){
            hudScrollview.ResetPosition();
            BootScript.Instance.DelayAction(FocusOnNewestNode, 0.4f);
        }, 1);
    }

    void FocusOnNewestNode()
    {
        // Candidates are opened fight points whose flag is exactly 1.
        var realNodes = from n in _pointTree where BattleFieldHelper.IsFightPoint(n.data.data.m_nId) && n.data.data.m_nFlag == 1 select n;

        TreeNode<BattleFieldPointData> focusNode = null;
        foreach (var node in realNodes)
        {
            if (focusNode != null)
            {
                // Keeps the candidate with the largest y. Ties keep the earliest in tree order, so
                // for ys 0, 2, 2, 1 the first node with y 2 wins.
                if (node.data.point.y <= focusNode.data.point.y)
                {
                    continue;
                }
            }
            focusNode = node;
        }
        if (focusNode != null)
        {
            // The focused node is looked up by its idx in the drawn-level dictionary.
            var levelUI = _battleZoneLevelDict[focusNode.data.data.m_nIdx];
            DRAVEVANHelper.FocusOnTargetInScrollView(hudScrollview, levelUI.transform);
        }
    }

	void ShowBattleZoneLevel(BattleZoneLevel zoneLevel)
	{
        // A level node opens the info popup only when it is available. While the field system
        // reports a battle mercenary, a confirm box is shown instead.
        if(zoneLevel.isLevel)
        {
            if(zoneLevel._available)
            {
                if (GameLayer.BattleFieldSystem.hasBattleMer)
                {
                    UIManager.ShowConfirmBox(Localization.Get("battlezone_mentionReset_desc"));
                }
                else
                {
                    UIManager.ShowPopupUI<BattleFieldLevelInfoUI>("UIPrefabs/BattleFieldLevelInfoUI", delegate(BattleFieldLevelInfoUI box)
                        {
                            box.ShowPointData(zoneLevel);
                        });
                }
            }
        }
        else
        {
            OnShowOrGainReward(zoneLevel);
        }
	}

    /// <summary>
    /// Opened points with an unclaimed reward open the buff popup or the general reward popup,
    /// depending on reward type. Claimed points show a tip only for the 救急招募 reward type. Null or
    /// unopened points always show the tip.
    /// </summary>
    void OnShowOrGainReward(BattleZoneLevel zoneLevel)
    {
        var data = zoneLevel.pointData;
        if (data != null && data.data.m_nFlag == 1)
        {
            if(data.data.m_nRewardFlag == 0)
            {
                if(data.data.m_nRewardType == (int)RewardType.Buff)
                {
                    UIManager.ShowPopupUI<GainBuffUI>("UIPrefabs/GainBuffUI", delegate(GainBuffUI box)
                        {
                            box.ShowBuffData(data);
                        }
                      );
                }
                else
                {
					UIManager.ShowPopupUI<GainRewardUI>("UIPrefabs/GainRewardUI", delegate(GainRewardUI box)
                        {
                            box.ShowRewardData(data);
                        }
                     );
                }
            }
            else
            {
                if (data.data.m_nRewardType == (int)RewardType.救急招募)
                {
                    UIManager.ShowRewardTip(zoneLevel);
                }
            }
        }
        else
        {
            UIManager.ShowRewardTip(zoneLevel);
        }
    }

    void OnPointUpdate(BattleFieldPointUpdateEvent e)
    {
        BattleZoneLevelChange(e.pointIdx);
    }

	void BattleZoneLevelChange(int idx)
	{
        // An idx with no drawn level, such as an unopened point, is ignored.
        if(_battleZoneLevelDict.ContainsKey(idx))
        {
		    _battleZoneLevelDict[idx].FireLevelChange();
        }
	}
}

/*
 * Previews a scroll spell presentation in a test scene with two teams of three. Awake collects the
 * anchors under Anchors. StartPrivate spawns casters on one side and targets on the other,
 * replacing any earlier set. Update respawns on _restart and fires on F1 or 点击预览. The spell is
 * handed only the targets, with no caster.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 卷轴技能表现预览
/// </summary>
public class SpellPreview : MonoBehaviour
{
    //卷轴释放者prefab
    public GameObject 释放者Prefab;
    //卷轴目标prefab
    public GameObject 目标Prefab;
    //释放者和目标的位置和朝向
    public PosIndex 释放者位置;
    public PosIndex 挨打者位置;
    public CasterDir 朝向;

    public enum CasterDir
    {
        近方,//玩家在近方
        远方,//玩家在远方
    }
    public enum PosIndex
    {
        左,
        中,
        右,
    }

    /// <summary>
    /// Excluded from serialization; Awake fills them from PF and EF.
    /// </summary>
    [System.NonSerialized]
    public Transform enemyIndicator, playerIndicator; // 点击选定的人的标记

    public static SpellPreview _Ins;

    private List<Transform> _playerPos = new List<Transform>(); // 玩家的三个站位的位置的点
    private List<Transform> _enemyPos = new List<Transform>(); // 敌人方的三个站位的位置的点

    /// <summary>
    /// Assumes a scene object named Anchors; index 0, 1, 2 in each list matches PosIndex 左, 中, 右.
    /// </summary>
    void Awake()
    {
        _Ins = this;
        var anchors = GameObject.Find("Anchors");
        // 玩家
        _playerPos.Add(anchors.transform.FindChild("P0"));
        _playerPos.Add(anchors.transform.FindChild("P1"));
        _playerPos.Add(anchors.transform.FindChild("P2"));
        playerIndicator = anchors.transform.FindChild("PF"); // 玩家选定指示箭头

        // 敌人
        _enemyPos.Add(anchors.transform.FindChild("E0"));
        _enemyPos.Add(anchors.transform.FindChild("E1"));
        _enemyPos.Add(anchors.transform.FindChild("E2"));
        enemyIndicator = anchors.transform.FindChild("EF"); // 玩家选定指示箭头
    }

    /// <summary>
    /// Immediate destruction clears the old characters before the new ones spawn, so a rerun leaves
    /// only the new set.
    /// </summary>
    private void StartPrivate()
    {
        foreach (var c in _casters)
        {
            DestroyImmediate(c.gameObject);
        }
        foreach (var t in _targets)
        {
            DestroyImmediate(t.gameObject);
        }
        _casters.Clear();
        _targets.Clear();

        // 近方 puts casters on P0–P2 and targets on E0–E2; 远方 swaps the sides.
        var casterPos = 朝向 == CasterDir.近方 ? _playerPos : _enemyPos; // 释放技能方的位置的集合
        var targetPos = 朝向 == CasterDir.近方 ? _enemyPos : _playerPos; // 目标方的位置的集合

        for (int i = 0; i < casterPos.Count; i++)
        {
            var go = Instantiate(释放者Prefab) as GameObject;
            go.transform.parent = casterPos[i];
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            var c = go.GetComponent<Character>();
            c.isPlayerTeam = 朝向 == CasterDir.近方;
            _casters.Add(c);
        }

        for (int i = 0; i < targetPos.Count; i++)
        {
            var go = Instantiate(目标Prefab) as GameObject;
            go.transform.parent = targetPos[i];
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            var c = go.GetComponent<Character>();
            // The opposite of the casters' value, so the two teams always differ.
            c.isPlayerTeam = 朝向 == CasterDir.远方;
            _targets.Add(c);
        }
    }

    void Start()
    {
        StartPrivate();
    }

    /// <summary>
    /// Spawns a fresh presentation per call and passes all targets plus the one at 挨打者位置; for
    /// example, 中 gives _targets[1].
    /// </summary>
    public void Fire()
    {
        var go = Instantiate(卷轴表现Prefab.gameObject) as GameObject;
        var sp = go.GetComponent<SpellPresentation>();
        sp.Preview( _targets, _targets[(int)挨打者位置]);
    }

    void Update()
    {
        if (_restart)
        {
            StartPrivate();
            _restart = false;
        }

        // 点击预览 is cleared after firing, so ticking it in the inspector fires once.
        if (点击预览 || Input.GetKeyUp(KeyCode.F1))
        {
            Fire();
            点击预览 = false;
        }
    }

    public SpellPresentation 卷轴表现Prefab;
    public bool 点击预览;

    private List<Character> _casters = new List<Character>();
    private List<Character> _targets = new List<Character>();

    /// <summary>
    /// Set in the inspector to respawn both teams on the next frame; Update clears it.
    /// </summary>
    public bool _restart;
}

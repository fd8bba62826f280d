/*
 * Previews a skill or buff presentation in a test scene with two teams of three. Awake gathers six
 * anchor points and two indicators under Anchors. StartPrivate then spawns one caster per anchor
 * on the casting side and one target per anchor on the other, replacing any earlier spawn. Update
 * respawns when _restart is set, fires a skill on F1 or 点击预览, toggles a buff on F2 and keeps the
 * buff label in step. Awake must run first, since the spawn reads the lists it fills.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能表现预览
/// </summary>
public class SkillPreview : MonoBehaviour
{
    //释放技能者prefab
    public GameObject 释放者Prefab;
    //这次技能影响的目标prefab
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
    /// Excluded from serialization, so they are never saved with the scene; Awake fills them from
    /// PF and EF.
    /// </summary>
    [System.NonSerialized]
    public Transform enemyIndicator, playerIndicator; // 点击选定的人的标记

    public static SkillPreview _Ins;

    private List<Transform> _playerPos = new List<Transform>(); // 玩家的三个站位的位置的点
    private List<Transform> _enemyPos = new List<Transform>(); // 敌人方的三个站位的位置的点

    /// <summary>
    /// Assumes a scene object named Anchors; list index 0, 1, 2 lines up with PosIndex 左, 中, 右,
    /// which Fire relies on.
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
    /// Destroys the previous characters at once rather than at frame end, so a rerun through
    /// _restart leaves only the new set.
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
       
        for (int i=0; i<casterPos.Count; i++)
        {
            var go = Instantiate(释放者Prefab) as GameObject;
            go.transform.parent = casterPos[i];
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            var c = go.GetComponent<Character>();
            // Casters and targets always get opposite isPlayerTeam values, whichever side casts.
            c.isPlayerTeam = 朝向 == CasterDir.近方;
            _casters.Add(c);
        }

        for (int i=0; i<targetPos.Count; i++)
        {
            var go = Instantiate(目标Prefab) as GameObject;
            go.transform.parent = targetPos[i];
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            var c = go.GetComponent<Character>();
            c.isPlayerTeam = 朝向 == CasterDir.远方;
            _targets.Add(c);
        }

        _uiBuffLabel = GameObject.Find("BuffLabel").GetComponent<UILabel>();
    }

	void Start ()
	{
        StartPrivate();
    }
	
    /// <summary>
    /// Each call spawns a new presentation; for example, 释放者位置 右 casts to 2, so the caster is
    /// _casters[2], and all targets are passed along with the one at 挨打者位置.
    /// </summary>
    public void Fire()
    {
        var go = Instantiate(技能表现Prefab.gameObject) as GameObject;
        var sp = go.GetComponent<SkillPresentation>();
        sp.Preview(_casters[(int)释放者位置], _targets, _targets[(int)挨打者位置]); // 传入的是释放技能者的Character组件
    }

    /// <summary>
    /// Toggles: a showing buff is destroyed, otherwise one is mounted on the chosen caster, but
    /// only if a buff prefab is set.
    /// </summary>
    public void FireBuff()
    {
        if (_showingBuffPresentation)
        {
            Destroy(_showingBuffPresentation.gameObject);
            _showingBuffPresentation = null;
        }
        else if(Buff表现Prefab)
        {
            var go = Instantiate(Buff表现Prefab.gameObject) as GameObject;
             _showingBuffPresentation = go.GetComponent<BuffPresentation>();
            _showingBuffPresentation.Mount(_casters[(int)释放者位置], Buff自动删除);
        }
    }

    void Update ()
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
        if (Input.GetKeyUp(KeyCode.F2))
        {
            FireBuff();
        }
        // Unity treats a destroyed object as false, so the label also resets if the buff removes
        // itself.
        _uiBuffLabel.text = _showingBuffPresentation ? "停止Buff" : "播放Buff";
    }

    public SkillPresentation 技能表现Prefab;
    public bool 点击预览;

    public BuffPresentation Buff表现Prefab;
    public bool Buff自动删除;
    private BuffPresentation _showingBuffPresentation;

    private UILabel _uiBuffLabel;

    private List<Character> _casters = new List<Character>();
    private List<Character> _targets = new List<Character>();

    /// <summary>
    /// Set in the inspector to respawn both teams on the next frame; Update clears it.
    /// </summary>
    public bool _restart;
}

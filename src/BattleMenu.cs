/*
 * Pops a button menu over a clicked map level point and sends each button to the matching
 * level-info, patrol, resource or invasion screen. ShowBattleMenu lazily builds one shared
 * instance under the HUD root and hands off to RealShowBattleMenu. That method picks buttons from
 * the level's type and subtype, lays them out on three slot positions captured in Awake, and can
 * hook a callback onto the slowest button tween. For invasion levels it instead shows the attack
 * and refresh buttons and starts a coroutine that counts down to the next enemy refresh. Every
 * button handler hides the menu after dispatching.
 */
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleMenu : UITipBase
{
    /// <summary>
    /// Single shared menu, created on the first ShowBattleMenu call and reused afterwards.
    /// </summary>
    private static BattleMenu _inst;

    public GameObject NormalBattle;
    public GameObject HardBattle;
    public GameObject PatrolBattle;
    public GameObject ResInfo;
    public GameObject _invasionAtkBtn;
    public GameObject _invasionRefreshBtn;
    public GameObject _invasionTimeRoot;
    public UILabel _invasionRefreshTimeLabel;

    /// <summary>
    /// Slot positions of the normal, hard and patrol buttons as placed in the prefab; layouts for
    /// one to three buttons are derived from them.
    /// </summary>
    private readonly Vector3[] _poses = new Vector3[3];
    /// <summary>
    /// All six buttons, used to hide everything before the visible set is switched on.
    /// </summary>
    private readonly List<GameObject> _allBtns = new List<GameObject>(6);
    /// <summary>
    /// Buttons chosen for the current level, in display order; also the source of the tweens
    /// checked for the finish callback.
    /// </summary>
    private readonly List<GameObject> _activeBtns = new List<GameObject>(3);
    private readonly List<Vector3> _activePoses = new List<Vector3>(3);
    /// <summary>
    /// Runtime data of the level point being shown; handlers cast it to the resource or invasion
    /// subtype they need.
    /// </summary>
    private DynamicMapLevelData _levelPoint;
    private LevelPoint _targetLevelPoint;
    /// <summary>
    /// Running countdown, kept so a later show can stop it before starting a new one.
    /// </summary>
    private IEnumerator _invasionRefreshTimeCoroutine;

    /// <summary>
    /// Opening the menu on a level whose static data is a one-time map does nothing, and
    /// onShowFinished is not called.
    /// </summary>
    public static void ShowBattleMenu(LevelPoint levelPoint, Action onShowFinished = null)
    {
        var levelInfo = GameLayer.MapSystem.GetLevelDataByID(levelPoint.levelID);
        if (levelInfo.subtype == (int)LevelSubType.OnceMap)
        {
            return;
        }

        // The prefab is loaded and instantiated only while no instance exists; Unity's bool check
        // also treats a destroyed instance as missing.
        if (!_inst)
        {
            var go = ResourceMgr.Load<GameObject>("Prefabs/UI/Map/BattleMenu");
            GameObject go2 = UnityEngine.Object.Instantiate(go) as GameObject;
            go2.transform.parent = UIManager.Inst.hudRoot.transform;
            _inst = go2.GetComponent<BattleMenu>();
        }
        _inst.RealShowBattleMenu(levelPoint, onShowFinished);
    }

    public void OnBattle()
    {
        // An emptied resource level goes to its enemy info, and every other level opens the
        // normal-difficulty info. The cast relies on the type check before it.
        if (this._levelPoint.data.type == (int)MapLevelDataType.Res && (this._levelPoint as DynamicResMapLevelData).m_bResStatus == (int)ResMapStata.Empty)
        {
            _targetLevelPoint.StartShowResLevelEnemyInfo();
        }
        else
        {
            _targetLevelPoint.ShowCommonLevelInfoUI((int)DIFFICULTY_TYPE.NORMAL);
        }

        Show(false);
    }

    public void OnPatrol()
    {
        // The patrol popup reads its target from the battle system, so the battle type and level
        // are set before it opens.
        GameLayer.BattleSystem.battleType = (byte)(DIFFICULTY_TYPE.PATROL);
        GameLayer.BattleSystem.currentLevelPoint = this._levelPoint;
        UIManager.TogglePopupUI("UIPrefabs/Patrol", null);
        Show(false);
    }

    public void OnHardBattle()
    {
        _targetLevelPoint.ShowCommonLevelInfoUI((int)DIFFICULTY_TYPE.HARD);
        Show(false);
    }

    public void OnResInfo()
    {
        _targetLevelPoint.ShowResInfo();
        Show(false);
    }

    public void OnInvasionAtk()
    {
        this._targetLevelPoint.ShowInvasionEnemyInfo();
        Show(false);
    }

    public void OnInvasionRefresh()
    {
        var dynLevelData = this._levelPoint as DynamicInvasionMapLevelData;
        // Once the refresh time has passed, a free change needs only a yes/no confirmation; before
        // that, the change costs crystals.
        if (dynLevelData.m_uRefreshTime <= DateTime.Now)
        {
            // refresh enemy immediately
            UIManager.ShowConfirmBox(Localization.Get("invasion_change_enemy_instantly"), UIConfirmBox.ButtonType.YESNO, (result) =>
            {
                if (result == UIConfirmBox.ResultID.YES)
                {
                    GameLayer.MapSystem.RequestInvasionEnemyChange(this._levelPoint.m_nLevelID);
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_invasion_enemy_change"));
        }
        else
        {
            int totalCD = GlobalConf.GetValue(CProto.CONSTANT.GLOBAL_CONFIG_INVASION_REFRESH_CD);
            int totalCost = GlobalConf.GetValue(CProto.CONSTANT.GLOBAL_CONFIG_INVASION_REFRESH_COST);
            float leftCD = (float)(dynLevelData.m_uRefreshTime - DateTime.Now).TotalSeconds;
            // Cost scales with the remaining cooldown and is rounded to the nearest whole number.
            // With totalCD 3600, totalCost 100 and 900 seconds left, cost = round(900 * 100 /
            // 3600) = 25.
            int cost = Mathf.RoundToInt(leftCD * totalCost / totalCD);
            UIManager.ShowCostCrystalBox(Localization.Format("invasion_change_enemy_cost_crystal", (int)cost),
                (int)cost,
                () =>
                {
                    // refresh enemy immediately
                    GameLayer.MapSystem.RequestInvasionEnemyChange(this._levelPoint.m_nLevelID);
                });
        }
    }

    protected override void LocatePosition()
    {
        // Reuses an existing follow component or adds one, then points it at the clicked level
        // point.
        var uiFollowTarget = this.gameObject.AddMissingComponent<UIFollowTarget>();
        uiFollowTarget.target = this._targetLevelPoint.transform;
        uiFollowTarget.ResetCamera();
        // Call Update to refresh position of the ui tip
        uiFollowTarget.Update();
    }

    void Awake()
    {
        // The three base buttons' local positions are read before any layout moves them, which
        // keeps the slots fixed for all later shows.
        this._poses[0] = this.NormalBattle.transform.localPosition;
        this._poses[1] = this.HardBattle.transform.localPosition;
        this._poses[2] = this.PatrolBattle.transform.localPosition;

        this._allBtns.Add(this.NormalBattle);
        this._allBtns.Add(this.HardBattle);
        this._allBtns.Add(this.PatrolBattle);
        this._allBtns.Add(this.ResInfo);
        this._allBtns.Add(this._invasionAtkBtn);
        this._allBtns.Add(this._invasionRefreshBtn);
    }

    private void RealShowBattleMenu(LevelPoint levelPoint, Action onShowFinished)
    {
        // If the menu is already on screen for another point, its root is switched off (and its
        // first child switched on) so Show(true) starts again from a hidden menu.
        if (this.gameObject.activeInHierarchy)
        {
            this.transform.GetChild(0).gameObject.SetActive(true);
            this.gameObject.SetActive(false);
        }
        this._targetLevelPoint = levelPoint;
        this._levelPoint = levelPoint.dynData;
        this.Show(true);

        MapLevelData data = this._levelPoint.data;
        // Only one countdown may run, so a previous one is stopped whatever the type of the new
        // level.
        if (this._invasionRefreshTimeCoroutine != null)
        {
            this.StopCoroutine(this._invasionRefreshTimeCoroutine);
            this._invasionRefreshTimeCoroutine = null;
        }

        // Invasion levels show only attack and refresh, which become the active buttons for the
        // finish callback below.
        if (data.type == (int)MapLevelDataType.Invasion)
        {
            foreach (var go in this._allBtns)
            {
                this.SetActive(go, false);
            }

            this._activeBtns.Clear();
            this._activeBtns.Add(this._invasionAtkBtn);
            this._activeBtns.Add(this._invasionRefreshBtn);
            // These two buttons are switched on directly and keep their prefab positions; the slot
            // layout below is not applied to them.
            this._invasionAtkBtn.SetActive(true);
            this._invasionRefreshBtn.SetActive(true);
            this._invasionRefreshTimeCoroutine = this.RefreshInvasionTimeCoroutine();
            this.StartCoroutine(this._invasionRefreshTimeCoroutine);
        }
        else
        {
            this._activeBtns.Clear();
            this._activePoses.Clear();
            // Only one-time and repeated common levels and resource levels add buttons; any other
            // type or subtype leaves the list empty, and the menu then shows no buttons.
            if (data.type == (int)MapLevelDataType.Common)
            {
                if (data.subtype == (int)LevelSubType.OnceMap)
                {
                    this.OncePoint();
                }
                else if (data.subtype == (int)LevelSubType.RepeatedLevel)
                {
                    this.RepeatPoint();
                }
            }
            else if (data.type == (int)MapLevelDataType.Res)
            {
                this.ResPoint();
            }

            // One button sits in the middle slot, two sit at the midpoints between slots 0-1 and
            // 1-2, and three take the slots as they are. For example, slots at x = -100, 0, 100
            // place two buttons at x = -50 and 50.
            if (this._activeBtns.Count == 1)
            {
                this._activePoses.Add(_poses[1]);
            }
            else if (this._activeBtns.Count == 2)
            {
                this._activePoses.Add((_poses[0] + _poses[1]) * 0.5f);
                this._activePoses.Add((_poses[1] + _poses[2]) * 0.5f);
            }
            else if (this._activeBtns.Count == 3)
            {
                this._activePoses.AddRange(_poses);
            }

            // Everything is hidden first so that buttons from the previous level do not stay
            // visible.
            foreach (var go in this._allBtns)
            {
                this.SetActive(go, false);
            }

            for (int i = 0; i < this._activeBtns.Count; i++)
            {
                this._activeBtns[i].transform.localPosition = this._activePoses[i];
                this.SetActive(this._activeBtns[i], true);
            }
        }

        if (onShowFinished != null)
        {
            // The callback is tied to the tween that ends last, measured by delay plus duration:
            // tweens of 0+0.3 s and 0.1+0.3 s pick the second. With no active buttons or no
            // tweener, the callback never fires.
            UITweener longestTweener = null;
            foreach (UITweener tweener in this._activeBtns.Select(g => g.GetComponent<UITweener>()))
            {
                if (!longestTweener || longestTweener.delay + longestTweener.duration < tweener.delay + tweener.duration)
                {
                    longestTweener = tweener;
                }
            }

            if (longestTweener)
            {
                EventDelegate ed = new EventDelegate(onShowFinished.Invoke);
                // One-shot, so the callback runs once and does not fire again on later plays of
                // the same tween.
                ed.oneShot = true;
                longestTweener.SetOnFinished(ed);
            }
        }

        GameLayer.GuideSystem.ShowGuide(26, 1, HardBattle);
        GameLayer.GuideSystem.ShowGuide(35, 1, _invasionAtkBtn);
    }

    /// <summary>
    /// One-time common levels offer only the normal battle.
    /// </summary>
    private void OncePoint()
    {
        this._activeBtns.Add(this.NormalBattle);
    }

    /// <summary>
    /// Repeated levels always offer the normal battle. Hard appears only when the main-map data's
    /// difficulty is hard, and patrol also needs three stars on normal difficulty, giving up to
    /// three buttons.
    /// </summary>
    private void RepeatPoint()
    {
        this.OncePoint();
        var levelPoint = this._levelPoint as DynamicMainMapLevelData;
        if (levelPoint != null && levelPoint.m_bDifficulty == (int)DIFFICULTY_TYPE.HARD)
        {
            this._activeBtns.Add(this.HardBattle);

            if (levelPoint.m_szStar[(int)DIFFICULTY_TYPE.NORMAL] == (int)LEVEL_STAR_TYPE.THREE_STAR)
            {
                this._activeBtns.Add(this.PatrolBattle);
            }
        }
    }

    private void ResPoint()
    {
        var dynamicResMapLevelData = this._levelPoint as DynamicResMapLevelData;
        if (dynamicResMapLevelData != null)
        {
            // Battle and info appear when the point is locked but available, or empty; an occupied
            // point shows info only, and any other status adds nothing. Since && binds tighter
            // than ||, the availability flag only qualifies the locked case.
            if ((ResMapStata)dynamicResMapLevelData.m_bResStatus == ResMapStata.Lock
                && dynamicResMapLevelData.m_bAvail == 1
                || (ResMapStata)dynamicResMapLevelData.m_bResStatus == ResMapStata.Empty)
            {
                this._activeBtns.Add(this.NormalBattle);
                this._activeBtns.Add(this.ResInfo);
            }
            else if ((ResMapStata)dynamicResMapLevelData.m_bResStatus == ResMapStata.Occupied)
            {
                this._activeBtns.Add(this.ResInfo);
            }
        }
    }

    private void SetActive(GameObject go, bool active)
    {
        // Compares against activeInHierarchy, so a button whose parent is inactive counts as
        // already off and is not switched.
        if (go.activeInHierarchy != active)
        {
            go.SetActive(active);
        }
    }

    /// <summary>
    /// Counts down to the refresh time captured when the coroutine starts, checking once per frame
    /// while the refresh button stays visible.
    /// </summary>
    private IEnumerator RefreshInvasionTimeCoroutine()
    {
        var dynInvasionLevelData = this._levelPoint as DynamicInvasionMapLevelData;
        if (dynInvasionLevelData != null)
        {
            var nextRefreshTime = dynInvasionLevelData.m_uRefreshTime;
            int refreshLeftTime = -1;
            while (this._invasionRefreshBtn.activeInHierarchy)
            {
                this._invasionTimeRoot.SetActive(true);
                var time = System.DateTime.Now;
                if (nextRefreshTime > time)
                {
                    int leftTime = (int)(nextRefreshTime - time).TotalSeconds;
                    // The label is rewritten only when the whole-second count changes, not on
                    // every frame.
                    if (refreshLeftTime != leftTime)
                    {
                        refreshLeftTime = leftTime;
                        this._invasionRefreshTimeLabel.text = DRAVEVANHelper.Time2String(leftTime);
                    }
                }
                else
                {
                    // At or past the refresh time the countdown hides itself and ends; leaving the
                    // loop because the button was hidden also hides it.
                    this._invasionTimeRoot.SetActive(false);
                    yield break;
                }

                yield return 0;
            }

            this._invasionTimeRoot.SetActive(false);
        }
    }
}

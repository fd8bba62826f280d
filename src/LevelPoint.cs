/*
 * Represents one clickable level entry on a mainland map. It keeps the static and dynamic data for
 * its level ID, creates a HUD for it under the shared HUD root, and places the single shared
 * LevelPointSign marker. MainlandController calls Reset(DynamicMapLevelData) whenever level info
 * changes. OnClick then routes by level type and availability to the level info popup or the
 * battle menu, and most show methods open a popup only after CheckMapLevelContidion passes. Raise
 * and Dismiss pass their callbacks through the sign's single animation-finished field, so each
 * call overwrites whatever handler a previous call left there.
 */
using UnityEngine;
using System;
using Assets.GameLogic.Data;

/// <summary>
/// Do not modify the levelID after it has been put into MainlandController's level dict.
/// 主城的公用战斗关卡组件，一个对象代表一个战斗关卡或功能入口
/// </summary>
public class LevelPoint : MonoBehaviour
{
    /// <summary>
    /// Key in MainlandController's level dictionary, set on the scene object; Reset looks up static
    /// data by it.
    /// </summary>
    public int levelID;
    
    /// <summary>
    /// False while this point holds the sign after an availability change; Dismiss or the next
    /// Reset sets it back, and OnClick ignores clicks until then.
    /// </summary>
    private bool _interactive;
    public DynamicMapLevelData dynData { get; private set; }
    public LevelPointHUD HUD { get; private set; }
    public MapLevelData mapLevelData { get; private set; }

    /// <summary>
    /// Orders points for road drawing. When both or neither have subtype 5, they go by ascending
    /// levelID. When only one does, that one goes after the other if its preLevel is at or above
    /// the other's ID, and before it otherwise. Example: a is subtype 5 with preLevel 1005 and b
    /// has ID 1003, so a sorts after b; with b's ID at 1010, a sorts before.
    /// </summary>
    public static int SortLevelPoint(LevelPoint a, LevelPoint b)
    {
        if (a.mapLevelData.subtype == 5 && b.mapLevelData.subtype == 5)
        {
            if (a.levelID < b.levelID)
                return -1;
            else
                return 1;
        }
        else if (a.mapLevelData.subtype == 5 || b.mapLevelData.subtype == 5)
        {
            if (a.mapLevelData.subtype == 5)
            {
                if (a.mapLevelData.preLevel >= b.levelID)
                    return 1;
                else
                    return -1;
            }
            else
            {
                if (b.mapLevelData.preLevel >= a.levelID)
                    return -1;
                else
                    return 1;
            }
        }
        else
        {
            if (a.levelID < b.levelID)
                return -1;
            else
                return 1;
        }
    }

    // 供配置地图UI预览用的重置函数
    public void Reset(MapLevelData data, Transform parent, GameObject prefab)
    {
        // Editor preview path: adds a marker from prefab under parent at this point's position.
        // Subtype 6 gets a fixed 30 by 20 sprite, while others use the data's sprite scaled by
        // iconScale as a percentage, so iconScale 150 gives scale 1.5.
        var pointerGo = NGUITools.AddChild(parent.gameObject, prefab);
        var sprite = pointerGo.GetComponent<UISprite>();
        if (sprite == null) return;
        if (data == null) return;
        if (data.subtype == 6)
        {
            sprite.spriteName = "level_point_once";
            sprite.SetDimensions(30, 20);
        }
        else
        {
            sprite.spriteName = data.spriteName;
            sprite.MakePixelPerfect();
            sprite.transform.localScale = Vector3.one * data.iconScale / 100f;
        }
        sprite.transform.position = transform.position;
        pointerGo.name = "MapLevel_" + data.ID;
    }

    /// <summary>
    /// Rebuilds display state from fresh dynamic data. The renderer and collider are switched off,
    /// and a null dynData leaves the point interactive with no HUD change.
    /// </summary>
    public void Reset(DynamicMapLevelData data)
    {
        dynData = data;

        var renderer = this.renderer;
        if (renderer) renderer.enabled = false;

        var collider = this.collider;
        if (collider) collider.enabled = false;

        _interactive = true;
        if (dynData != null)
        {
            // Static data is looked up again on every reset. If the ID has none, no HUD is built
            // and the sign logic is skipped.
            mapLevelData = GameLayer.MapSystem.GetLevelDataByID(levelID);
            if (mapLevelData == null) return;

            if (mapLevelData.subtype == 6 || mapLevelData.subtype == 12) 			// if it's invincation level or tower, make it invisible
            {
                if (dynData.m_bAvail == 2) // available 状态的不可见
                {
                    // do nothing
                }
                else
                {
                    ResetHUD();
                }
            }
            else
            {
                ResetHUD();
            }

            // Right after an availability change, the point of the level just fought gets the sign
            // and stays non-interactive. Otherwise the sign marks the open main level.
            if (GameLayer.MapSystem.availLevelChanged)
            {
                if (GameLayer.BattleSystem.currentLevelID == levelID)
                {
                    ResetHUD();
                    LevelPointSign.Show(true, this);
                    _interactive = false;
                }
            }
            else
            {
                if (GameLayer.MapSystem.availableMainLevel == levelID)
                {
                    LevelPointSign.Show(true, this);
                }
            }
        }
    }

    /// <summary>
    /// Shows the shared sign on this point and plays its rise animation. The finish handler clears
    /// itself before invoking onRaiseFinished, so the callback fires once.
    /// </summary>
    public void Raise(Action onRaiseFinished = null)
    {
        LevelPointSign.Show(true, this);

        var animator = LevelPointSign.Inst.GetComponent<Animator>();
        var animEvent = animator.GetComponent<AnimationEvents>();
        animEvent.onAnimationFinished = () =>
        {
            animEvent.onAnimationFinished = null;
            if(onRaiseFinished != null)
            {
                onRaiseFinished();
            }
        };
        animator.Play("LevelPointSignUp");
    }

    /// <summary>
    /// Builds one callback that hides a subtype 6 HUD, clears the finish handler, hides the sign
    /// and restores interactivity, then runs onFinished one frame later.
    /// </summary>
    public void Dismiss(Action onFinished)
    {
        var cb = new Action(() =>
        {
            if(mapLevelData.subtype == 6 && HUD){
                HUD.gameObject.SetActive(false);
            }
			
			var animEvent = LevelPointSign.Inst.GetComponent<AnimationEvents>();
			animEvent.onAnimationFinished = null;
			LevelPointSign.Show(false, null);
			_interactive = true;
		});

		cb += () =>
		{
		    BootScript.Instance.DelayActionForFrames(onFinished, 1);
		};

		// The down animation plays only when LevelPointSign.target is this point's HUD; otherwise
		// the callback runs at once.
		if (LevelPointSign.target == HUD)
		{
			var animator = LevelPointSign.Inst.GetComponent<Animator>();
			var animEvent = animator.GetComponent<AnimationEvents>();
			animEvent.onAnimationFinished = cb;
			animator.Play("LevelPointSignDown");
		}
		else
		{
			cb();
		}
    }

    /// <summary>
    /// Each show path sets its own battleType before its popup: 0 here, 1 for resource enemy info
    /// and 10 for invasion enemy info.
    /// </summary>
    public void ShowCommonLevelInfoUI(byte difficulty)
    {
        if (!GameLayer.MapSystem.CheckMapLevelContidion(levelID))
        {
            return;
        }
        GameLayer.BattleSystem.battleType = 0;
        UIManager.ShowPopupUI<LevelInfoUI>("UIPrefabs/LevelInfoUI", (levelInfoUI) => {
            levelInfoUI.Show(dynData, difficulty);
        });
    }

    /// <summary>
    /// Marks the resource level as inspected before requesting enemy data. The popup opens only if
    /// the request callback finds enemyData set.
    /// </summary>
    public void StartShowResLevelEnemyInfo()
    {
        if (!GameLayer.MapSystem.CheckMapLevelContidion(levelID))
        {
            return;
        }
		
        GameLayer.MapSystem.InspectLostResLevel(levelID);
        var dynResMapLevelData = dynData as DynamicResMapLevelData;
        GameLayer.BattleSystem.RequestEnemyData(dynResMapLevelData.m_enemyGuid, CProto.CONSTANT.Version, () => {
            if (GameLayer.BattleSystem.enemyData != null)
            {
                GameLayer.BattleSystem.battleType = 1;
                UIManager.ShowPopupUI<BattleInfoUI>("UIPrefabs/BattleInfoUI", (battleInfoUI) => {
                    battleInfoUI.Show(dynResMapLevelData, GameLayer.BattleSystem.enemyData);
                });

            }

        });

    }

    public void ShowResInfo()
    {
        if( !GameLayer.MapSystem.CheckMapLevelContidion(levelID))
        {
            return;
        }
        MapLevelData levelData = GameLayer.MapSystem.GetLevelDataByID(levelID);
        UIManager.ShowPopupUI<ResInfoUI>("UIPrefabs/ResInfoUI", ((ui) => ui.ShowResInfo(levelData)));
    }

    /// <summary>
    /// This path calls no CheckMapLevelContidion, and battleType 10 is set only inside the request
    /// callback.
    /// </summary>
    public void ShowInvasionEnemyInfo()
    {
        GameLayer.BattleSystem.RequestInvasionEnemyInfo(
          dynData.m_nLevelID,
          () => 
          {
              GameLayer.BattleSystem.battleType = 10;
              UIManager.ShowPopupUI<UIInvasionEnemyInfo>("UIPrefabs/UIInvasionEnemyInfo", (ui) => ui.Show(dynData as DynamicInvasionMapLevelData));
          });
    }

    /// <summary>
    /// Creates the HUD once, picking the prefab by the first matching rule: type 1 with subtype 12,
    /// other type 1, subtype 5, subtype 6, type 2, then subtype 13. A level matching none gets no
    /// HUD, and later calls only rerun HUD.Reset.
    /// </summary>
    private void ResetHUD()
    {
        if (!HUD)
        {
            string prefabPath = null;
            if (mapLevelData.type == 1 && mapLevelData.subtype == 12)   // 战术关
            {
                prefabPath = "Prefabs/UI/Map/LevelPointTacticHUD";
            }
            else if (mapLevelData.type == 1)    // 资源关
            {
                prefabPath = "Prefabs/UI/Map/LevelPointResHUD";
            }
            else if (mapLevelData.subtype == 5)
            {
                prefabPath = "Prefabs/UI/Map/LevelPointRepeatHUD";
            }
            else if (mapLevelData.subtype == 6)
            {
                prefabPath = "Prefabs/UI/Map/LevelPointHUD";
            }
            else if (mapLevelData.type == 2)
            {
                prefabPath = "Prefabs/UI/Map/LevelPointInvasionHUD";
            }
            else if (mapLevelData.subtype == 13)
            {
                prefabPath = "Prefabs/UI/Map/LevelPointBossTowerHUD";
            }

            if (prefabPath != null)
            {
                var prefab = ResourceMgr.Load<GameObject>(prefabPath);
                HUD = NGUITools.AddChild(UIManager.HUDRoot, prefab).GetComponent<LevelPointHUD>();
                NGUITools.SetLayer(HUD.gameObject, UIManager.HUDRoot.layer);
            }
        }

        if (HUD)
        {
            HUD.Reset(this);
        }
    }

    /// <summary>
    /// Reached by click events and by TravelToInvasionLevel through SendMessage. Type 0 at m_bAvail
    /// 1 and type 1 subtype 12 open level info at difficulty 0. Every other available level opens
    /// the battle menu, except an invasion level whose enemy GUID is 0.
    /// </summary>
    private void OnClick()
    {
        if (_interactive
            && dynData != null
            && dynData.m_bAvail != 0)
        {
            if( (mapLevelData.type == 0 && dynData.m_bAvail == 1)
                || (mapLevelData.type == 1 && mapLevelData.subtype == 12)	// 战术关
            )
            {
                ShowCommonLevelInfoUI(0);
            }
            else
            {
                var dynInvasionLevel = dynData as DynamicInvasionMapLevelData;
                if (dynInvasionLevel == null || dynInvasionLevel.m_uEnemyGUID != 0u)
                {
                    BattleMenu.ShowBattleMenu(this);
                }
            }
        }
    }
}

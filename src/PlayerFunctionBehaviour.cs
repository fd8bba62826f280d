/*
 * Runs the player function bar and decides whether it is in the camp from whether MainUI.Instance
 * is set. Start subscribes to item, quest, mercenary and activity events, refreshes the quest, map
 * and mercenary prompts once, and sets the switch button's sprite and label. OnDestroy removes the
 * same five subscriptions. The click handlers open popups or load scenes, using the in-camp check
 * to choose between camp and map behaviour.
 */
using UnityEngine;

public class PlayerFunctionBehaviour : MonoBehaviour {
    public GameObject _questPrompt, _mapButtonGo, _campButtonGo, _heroHallBtnGo, _questBtnGo;
    public UIPrompt _battlePrompt, _mercenaryHallPrompt, _mapPrompt;
    public UILabel _realtimePvpStateLabel;
    public UILabel _questPromptNumLabel;
    public UISprite _dynamicSprite;
    public UILabel _funcLabel;
    string _backScene;

    /// <summary>
    /// MainUI's Start clones this component after MainUI's Awake has set Instance, so in the camp
    /// this is already true when this Start runs.
    /// </summary>
    bool _inCamp { get { return MainUI.Instance != null; } }

	void Start () {
        GameLayer.ItemSystem.ItemChangedEvent += MercenaryHallChangeEvent;
        GameLayer.QuestSystem.QuestOverChangedEvent += QuestChangeEvent;
        GameLayer.MercenarySystem.merExchangedEvent += MercenaryHallChangeEvent;
        GameLayer.ActivitySystem.OnActivityChangeEvent += QuestChangeEvent;
        GameLayer.ActivitySystem.OnActivityDataChangeEvent += QuestChangeEvent;

        FireAllEvent();

        ThereIsMapOrCamp();
	}

    /// <summary>
    /// In the camp the button offers battle; elsewhere it offers the camp, which matches what
    /// OnBattleClick loads.
    /// </summary>
    void ThereIsMapOrCamp() {
        if (_inCamp) {
            _dynamicSprite.spriteName = "widget_battle_btn";
            _funcLabel.text = Localization.Get("btn_label_battle");
        } else {
            _dynamicSprite.spriteName = "btn_camp";
            _funcLabel.text = Localization.Get("label_camp");
        }
        _dynamicSprite.MakePixelPerfect();
    }

    void FireAllEvent() {
        QuestChangeEvent();
        MapResLevelLostEvent();
        MercenaryHallChangeEvent();
    }

    void QuestChangeEvent() {
        // The badge count is completed quests plus finished activities; for example, 2 and 1 show
        // 3. SetActive is called only when visibility actually changes.
        int sumCount = GameLayer.QuestSystem.questOverNum + GameLayer.ActivitySystem.FinishActivityCount;
        if (sumCount > 0) {
            if (!_questPrompt.activeInHierarchy)
                _questPrompt.SetActive(true);
            _questPromptNumLabel.text = sumCount.ToString();
        } else {
            if (_questPrompt.activeInHierarchy)
                _questPrompt.SetActive(false);
        }
    }

    void MapResLevelLostEvent() {
        // The map prompt can only be enabled in the camp.
        _mapPrompt.Enable(_inCamp && GameLayer.MapSystem.isThereResLevelLost());
    }

    void MercenaryHallChangeEvent() {
        _mercenaryHallPrompt.Enable(GameLayer.MercenarySystem.MercenaryNotification(-1));
    }

    public void SetBackScene(string backScene) {
        _backScene = backScene;
    }

    public void OnRealtimePvpClick() {
        UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/UIRealtimePvpPortalNew");
    }

    public void OnQuestClick() {
        UIManager.TogglePopupUI("UIPrefabs/QuestUI");
    }
  

    public void OnMercenaryHallClick() {
        // The return scene follows where the bar currently is.
        MercenaryHall.scene = _inCamp ? MercenaryHall.BackScene.CAMP : MercenaryHall.BackScene.MAP;
        Application.LoadLevelAdditive("MercenaryScene");
    }

    public void OnTravellerBarClick() {
        Application.LoadLevelAdditive(CF.SCENE_ALTARSCENE);
    }

    public void OnBattleClick() {
        IMapSystem mapSys = GameLayer.MapSystem;
        mapSys.focus = MapFocusType.None;
        // In the camp it selects mainland 1 and loads the map; elsewhere it loads the camp scene.
        // The map focus is cleared in both cases.
        if (_inCamp) {
            mapSys.currentMainlandID = 1;
            SceneLoading.inst.LoadScene("MapScene");
        } else {
            SceneLoading.inst.LoadScene("CampScene");
        }
    }

    public void OnGuildClick() {
        // With a corps, the management popup opens and is refreshed; without one, navigation opens
        // only when CorpsEnterLevelLimit is true, and otherwise nothing happens.
        if (GameLayer.CorpsSystem.obtainCorps)
        {
            UIManager.TogglePopupUI<CorpsManageUI>("UIPrefabs/CorpsManangeUI", box =>
            {
                box.Refresh();
            });

        }
        else
        {
            if (GameLayer.CorpsSystem.CorpsEnterLevelLimit)
            {
                UIManager.TogglePopupUI("UIPrefabs/CorpsNavigationUI");
            }
        }
    }

    void OnDestroy() {
        GameLayer.ItemSystem.ItemChangedEvent -= MercenaryHallChangeEvent;
        GameLayer.QuestSystem.QuestOverChangedEvent -= QuestChangeEvent;
        GameLayer.MercenarySystem.merExchangedEvent -= MercenaryHallChangeEvent;
        GameLayer.ActivitySystem.OnActivityChangeEvent -= QuestChangeEvent;
        GameLayer.ActivitySystem.OnActivityDataChangeEvent -= QuestChangeEvent;
    }
}

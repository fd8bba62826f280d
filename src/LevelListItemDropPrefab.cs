/*
 * One row of a drop-source list. Reset stores a level and a difficulty, then labels the row with
 * the level name and the difficulty text, adding a not-open note when the level can't be entered
 * yet, and fits the underline to the printed text. Clicking an enterable level closes the
 * enclosing box and loads the map scene focused on that level; clicking any other level shows a
 * warning bubble.
 */
using Assets.GameLogic.Data;
using UnityEngine;

public class LevelListItemDropPrefab : MonoBehaviour
{
    public UISprite _mapLevelSprite;
    public UISprite _lineSprite;
    public UILabel _textLabel;

    private MapLevelData _mapLevelData;
    private byte _difficulty;
    private bool _levelApproachable;

    public void Reset(MapLevelData levelData, int difficulty)
    {
        _mapLevelData = levelData;
        // Any non-zero difficulty is labelled hard; the byte cast keeps only the low eight bits.
        _difficulty = (byte)difficulty;
        _mapLevelSprite.spriteName = levelData.spriteName;
        string difficultyDesc = Localization.Get(_difficulty > 0 ? "dialog_difficulty_hard_desc" : "dialog_difficulty_normal_desc");
        DynamicMainMapLevelData dynamicLevel = GameLayer.MapSystem.GetDynamicMapLevel(_mapLevelData.ID) as DynamicMainMapLevelData;
        // The level is enterable only when its live map entry exists, its m_bAvail is 1 or 2, and
        // its m_bDifficulty is at least the requested one; for example, difficulty 1 needs
        // m_bDifficulty of 1 or more.
        _levelApproachable = dynamicLevel != null
            && (dynamicLevel.m_bAvail == 1 || dynamicLevel.m_bAvail == 2)
            && dynamicLevel.m_bDifficulty >= _difficulty;
        if (_levelApproachable)
        {
            _textLabel.text = "[9EED4A]" + Localization.Get(_mapLevelData.name) + "(" + difficultyDesc + ")";
        }
        else
        {
            _textLabel.text = "[9EED4A]" + Localization.Get(_mapLevelData.name) + "(" + difficultyDesc + ")(" + Localization.Get("dialog_level_unopen") + ")";
        }
        // The underline width follows the label's printed width, so this must run after the text
        // is set.
        _lineSprite.width = (int)_textLabel.printedSize.x;
    }

    void OnClick()
    {
        IMapSystem mapSystem = GameLayer.MapSystem;
        if (_levelApproachable)
        {
            GetComponentInParent<UIBoxBase>().OnClose();
            // Difficulty and the map link fields are set before the scene load, so they are
            // already in place when MapScene loads.
            GameLayer.BattleSystem.difficulty = _difficulty;
            mapSystem.LinkToPointID = _mapLevelData.ID;
            mapSystem.focus = MapFocusType.Linkfight;
            mapSystem.currentMainlandID = 1;
            SceneLoading.inst.LoadScene("MapScene", true);
        }
        else
        {
            UIManager.ShowBubbleWidget(Localization.Get("dialog_level_not_visible"), Color.yellow, 20, null);
        }
    }
}

using UnityEngine;
using System;

/// <summary>
/// HUD for a repeatable main-map level. m_szStar[0] holds normal stars and m_szStar[1] holds hard
/// stars. OnReset picks the icon, shows at most one star row, positions and reveals the stars, and
/// places the name under them. ShowStarStateChange replays the visible row's tween. It then
/// animates stars from MapSystem.preStar up to the current count and calls the action after the
/// last one.
/// </summary>
public class LevelPointRepeatHUD : LevelPointHUD {
	public UILabel levelName;
	public UISprite[] starsNormal;
	public UISprite[] starsDifficult;

    public UISprite _sprite;
    public GameObject _normalStarRoot;
    public GameObject _hardStarRoot;
    public Transform[] _poses;

    public Transform _bottomTrans;

    /// <summary>
    /// Caches the label's x from the first OnReset. Later layouts start from it instead of adding
    /// the bottom offset again.
    /// </summary>
    private float? _nameBaseX;
    
	protected override void OnReset () {
		DynamicMainMapLevelData dynData = GameLayer.MapSystem.GetDynamicMapLevel(target.levelID) as DynamicMainMapLevelData;
		levelName.enabled = false;
		if (dynData == null) {
			_sprite.enabled = false;
			_normalStarRoot.SetActive (false);
			_hardStarRoot.SetActive (false);
		} else {
			_sprite.enabled = true;
			// Any hard star switches the level to the hard icon and star row.
			bool itemRepeat = dynData.m_szStar [1] > 0;
			Assets.GameLogic.Data.MapLevelData levelData = GameLayer.MapSystem.GetLevelDataByID(target.levelID);

			string iconResource = null;
			iconResource = levelData.spriteName;
			// A configured sprite name wins. The built-in repeat icons are used only when it is
			// empty.
			if(string.IsNullOrEmpty(iconResource))
				iconResource = itemRepeat ? "level_point_repeat_hard" : "level_point_repeat_normal" ;

            _sprite.spriteName = iconResource;
            _sprite.MakePixelPerfect();
			_sprite.transform.localScale = Vector3.one * target.mapLevelData.iconScale / 100f;

            _hardStarRoot.SetActive(itemRepeat);
            // The normal row shows only with no hard stars and at least one normal star. With both
            // counts zero, neither row shows.
            _normalStarRoot.SetActive(!itemRepeat && dynData.m_szStar[0] > 0);

            int normalStar = dynData.m_szStar[0];
            int difficulStar = dynData.m_szStar[1];
			//把星星放到相应位置
            if (_normalStarRoot.activeSelf) {
            	PositionStar(normalStar, starsNormal);
			}
			if(_hardStarRoot.activeSelf) {
				PositionStar(difficulStar, starsDifficult);
			}

			int normalShow = normalStar;
			int difficulShow = difficulStar;
			// When stars just changed and this is the level last battled, only preStar stars are
			// revealed, leaving the rest for ShowStarStateChange. For example, preStar 1 with 3
			// earned shows one star.
			if (GameLayer.MapSystem.levelStarChanged) {
				if (GameLayer.BattleSystem.currentLevelID == target.levelID) {
					difficulShow = normalShow = GameLayer.MapSystem.preStar;
				}
			}
			if (_normalStarRoot.activeSelf) {
                for (int i = 0; i < starsNormal.Length; i++)
				{
					starsNormal [i].cachedGameObject.SetActive (i < normalShow);
				}
			}
			if (_hardStarRoot.activeSelf) {
				for(int i=0; i<starsDifficult.Length; ++i) {
					starsDifficult[i].cachedGameObject.SetActive(i < difficulShow);
				}
			}

            // show level name
            if (dynData.m_bAvail != 0)
            {
                levelName.enabled = true;
                levelName.text = Localization.Get(levelData.name);
            }

            // Star rows sit on the sprite's bottom edge with the name 30 units lower. With no
            // stars the name sits on the edge. The name is shifted by the bottom offset.
            Bounds bounds = _sprite.CalculateBounds();
            if (_nameBaseX == null)
                _nameBaseX = levelName.cachedTransform.localPosition.x;
            
            _bottomTrans.transform.localPosition = new Vector3(target.mapLevelData.offsetX, target.mapLevelData.offsetY, 0);
            if (_normalStarRoot.activeSelf || _hardStarRoot.activeSelf)
            {
                Vector3 p = _normalStarRoot.transform.localPosition;
                p.y = bounds.min.y;
                _normalStarRoot.transform.localPosition = p;
                _hardStarRoot.transform.localPosition = p;

                p = levelName.cachedTransform.localPosition;
                p.x = _nameBaseX.Value;
                p.y = bounds.min.y - 30;
                p += _bottomTrans.transform.localPosition;
                levelName.cachedTransform.localPosition = p;
            }
            else
            {
                Vector3 p = levelName.cachedTransform.localPosition;
                p.x = _nameBaseX.Value;
                p.y = bounds.min.y;
                p += _bottomTrans.transform.localPosition;
                levelName.cachedTransform.localPosition = p;
            }
        }
    }

	/// <summary>
	/// Uses five pose slots: 1 star goes to slot 2, 2 stars to slots 1 and 3, 3 stars to slots 0, 2
	/// and 4. Other counts leave positions unchanged.
	/// </summary>
	private void PositionStar(int star, UISprite[] sprites) {
		if (star == 1) {
			sprites[0].cachedTransform.localPosition = _poses[2].localPosition;
		} else if (star == 2) {
			sprites[0].cachedTransform.localPosition = _poses[1].localPosition;
			sprites[1].cachedTransform.localPosition = _poses[3].localPosition;
		} else if (star == 3) {
			sprites[0].cachedTransform.localPosition = _poses[0].localPosition;
			sprites[1].cachedTransform.localPosition = _poses[2].localPosition;
			sprites[2].cachedTransform.localPosition = _poses[4].localPosition;
		}
	}

    public void ShowStarStateChange(Action action)
    {
        bool normalShowing = _normalStarRoot.activeSelf;
        bool difficulShowing = _hardStarRoot.activeSelf;
        UITweener tweener = null;
        UISprite[] workingStars = null;
        int star = 0;
        // OnReset leaves at most one row active. If both were active, the hard row's values would
        // win since they are assigned last.
        if (normalShowing)
        {
            tweener = _normalStarRoot.GetComponent<UITweener>();
            workingStars = starsNormal;
            star = (GameLayer.MapSystem.GetDynamicMapLevel(target.levelID)
                as DynamicMainMapLevelData).m_szStar[0];
        }
        if (difficulShowing)
        {
            tweener = _hardStarRoot.GetComponent<UITweener>();
            workingStars = starsDifficult;
			star = (GameLayer.MapSystem.GetDynamicMapLevel(target.levelID)
				as DynamicMainMapLevelData).m_szStar[1];
        }

        if (tweener)
        {
            EventDelegate e = new EventDelegate(()=>{
            	int preStar = GameLayer.MapSystem.preStar;
                // Counts the new stars, and each finished star tween decrements the count. With
                // preStar 1 and star 3, stars 1 and 2 play and the action runs after the second.
                // If star equals preStar, no star tween plays and the action is not called.
                int playTwCnt = star - preStar;
                EventDelegate exitAction = new EventDelegate(()=>
                {
                    if (--playTwCnt == 0
                        && action != null)
                        action();
                });
                exitAction.oneShot = true;
                for (int i = preStar; i < star; ++i)
                {
                    UIPlayTween pTween = workingStars[i].GetComponent<UIPlayTween>();
                    // Set makes this delegate the only finish handler of each new star's play
                    // tween.
                    EventDelegate.Set(pTween.onFinished, exitAction);
                    pTween.Play(true);
                }
            });
            e.oneShot = true;
            // The row tween is started, rewound and started again, so it plays from its beginning.
            // The one-shot handler that starts the star tweens runs when it finishes.
            tweener.PlayForward();
            tweener.ResetToBeginning();
            tweener.SetOnFinished(e);
            tweener.PlayForward();
        }
    }
}

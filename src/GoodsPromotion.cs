/*
 * Runs the promotion carousel: it builds one scroll cell per entry in the pay system's promotion
 * list, pairs each cell with a tab button, and scrolls the panel to a cell when its tab is
 * clicked. A coroutine moves the carousel one cell to the left after each idle interval. Any drag,
 * tab click or purchase in a cell sets forbiddenAutoCircle, which restarts that interval. The
 * static dragging flag is shared with the cells, which select their own tab when they pass the
 * centre while it is set. The static Instance lets the cells reach this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.Helper;
using CProto;
using System;

public class GoodsPromotion : MonoBehaviour
{
    public Transform _tabRoot;
    public TabButton[] _tabButtons;
    public UICenterOnChild _centerOnChild;
    public UIScrollView _scrollview;
    public GameObject _promotionCell;
    public UIPanel _panel;
    public PromotionDetailUI _detail;
    public UIWrapContent _wrapContent;

    /// <summary>
    /// Realtime timestamp of the last user activity or reset. The auto-cycle measures its idle
    /// interval from this value.
    /// </summary>
    float _ticker;
    /// <summary>
    /// Set once the cells and the tab-to-cell map have been built, so that later promotion changes
    /// only refresh cell data.
    /// </summary>
    bool _init;
    public static bool dragging;
    bool _forbiddenAutoCircle;

    private float offset = 20f;

    public float _interval = 3.0f;

    IDictionary<TabButton, GoodsPromotionCell> tabPromotionDict = new Dictionary<TabButton, GoodsPromotionCell>();
    public static GoodsPromotion Instance = null;

    public void OnUIToggle(bool open)
    {
        if (open)
        {
            // The coroutine is started by its string name so that the string form of StopCoroutine
            // in the close branch can stop it.
            GameLayer.PaySystem.goodsPromotionEvent += OnGoodsPromotionChange;
            StartCoroutine("TabAutoCircle");
            OnGoodsPromotionChange();
        }
        else
        {
            GameLayer.PaySystem.goodsPromotionEvent -= OnGoodsPromotionChange;
            StopCoroutine("TabAutoCircle");
            dragging = false;
            // On close the carousel goes back to the first tab, so it opens there next time.
            RedirectToFirstTab();
        }
    }

    [ContextMenu("redirect to first")]
    void RedirectToFirstTab()
    {
        _tabButtons[0].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // The snap happens after the first tab's OnClick message, so the panel ends on that tab's
        // cell without a spring animation.
        ScrollToTargetImediatly();
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _ticker = Time.realtimeSinceStartup;
        OnGoodsPromotionChange();
    }

    void OnGoodsPromotionChange()
    {
        dragging = false;
        // The drag callbacks are reassigned on every change. A drag suppresses the auto-cycle
        // until the scroll view stops moving.
        _scrollview.onDragStarted = delegate { dragging = true; forbiddenAutoCircle = true; };
        _scrollview.onStoppedMoving = delegate { dragging = false; forbiddenAutoCircle = false; };

        var goodsDataList = GameLayer.PaySystem.goodPromotionList;
        int promotionCnt = goodsDataList.Count;
        // With fewer than three promotions the scroll view does not spring back at its edges.
        if (promotionCnt < 3)
        {
            _scrollview.dragEffect = UIScrollView.DragEffect.Momentum;
        }
        else
        {
            _scrollview.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
        }
        // Wrapping is only enabled with two or more cells, so a single cell cannot be cycled.
        _wrapContent.enabled = promotionCnt > 1;

        for (int i = 0; i < _tabButtons.Length; i++)
        {
            _tabButtons[i].gameObject.SetActive(i < promotionCnt);
        }
        _tabRoot.RecenterWidget(false);
        for (int i = 0; i < promotionCnt; i++)
        {
            // Each visible tab takes the position number of the promotion at the same list index.
            _tabButtons[i].id = goodsDataList[i].m_nPos;
        }

        Array.ForEach(_tabButtons, (tab) =>
        {
            tab.onChangeEvent = () =>
            {
                OnTabClick();
            };
        });
        // The list is passed by ref to ResetTable, which only reads it.
        ResetTable(promotionCnt, ref goodsDataList);
    }

    void ResetTable(int promotionCnt, ref List<GoodsPromotionCliData> goodsDataList)
    {
        // After the first build the cell-to-tab pairing is kept, and only the promotion data
        // inside each cell is reloaded.
        if (_init)
        {
            foreach (GoodsPromotionCell cell in tabPromotionDict.Values)
            {
                cell.RefreshPromotionData();
            }
            return;
        }

        // Resizes the scroll view's children to one cell per promotion. Each cell is 490 units
        // wide, the same step CirclePromotion moves by.
        _scrollview.transform.ResetListCount(_promotionCell, 490, promotionCnt, DRAVEVANHelper.ListDirection.LEFT, true);
        _wrapContent.SortBasedOnScrollMovement();
        _scrollview.ResetPosition();

        tabPromotionDict.Clear();

        _centerOnChild.Recenter();
        // If no child is centred, _init stays false, so the next promotion change tries the build
        // again.
        if (_centerOnChild.centeredObject == null)
        {
            return;
        }
        var centered = _centerOnChild.centeredObject.transform;
        int siblingIndex = centered.GetSiblingIndex();
        for (int i = 0; i < promotionCnt; i++)
        {
            // Walks the cells from the centred one and pairs them with the tabs in reverse order.
            // For example, with 3 promotions and the centred child at index 1: i=0 gives child 1
            // and tab 0, i=1 gives child 2 and tab 2, i=2 gives child 0 and tab 1.
            var cell = _scrollview.transform.GetChild((siblingIndex + i) % promotionCnt).GetComponent<GoodsPromotionCell>();
            int idx = (promotionCnt - i) % promotionCnt;
            tabPromotionDict.Add(_tabButtons[idx], cell);

            GoodsPromotionCliData itemData = goodsDataList.Find((data) =>
            {
                // Tab index k shows the promotion whose m_nPos is k+1.
                return data.m_nPos == idx + 1;
            });

            cell.ResetPromotion(itemData, _tabButtons[idx]);
            cell.name = " GoodsPromotion" + (i + 1);

            if (i == 0)
            {
                // The centred cell always pairs with tab 0, so the first tab starts selected.
                _tabButtons[idx].value = true;
            }
        }
        _init = true;
    }

    void ResetListCount(Transform parent, GameObject prefab, int count)
    {
        while (parent.childCount > count)
        {
            Transform indicator = parent.GetChild(parent.childCount - 1);
            DestroyImmediate(indicator.gameObject);
        }
        for (int indicatorCnt = parent.childCount; indicatorCnt < count; indicatorCnt++)
        {
            NGUITools.AddChild(parent.gameObject, prefab);
        }
    }

    void ScrollToTargetImediatly()
    {
        // Setting the property also restarts the idle timer.
        forbiddenAutoCircle = false;
        if (!tabPromotionDict.ContainsKey(_tabButtons[0]))
        {
            return;
        }
        var target = tabPromotionDict[_tabButtons[0]].transform;

        var offsetOff = _panel.transform.localPosition;
        // The target x is the negated position of the first tab's cell in panel space. Moving by
        // the difference from the current position puts that cell at the panel's centre.
        offsetOff.x = -_panel.transform.InverseTransformPoint(target.position).x;

        var scrollView = _panel.GetComponent<UIScrollView>();
        scrollView.MoveRelative(offsetOff - _panel.transform.localPosition);
    }

    void OnTabClick()
    {
        forbiddenAutoCircle = false;
        // Tab changes that the cells raise while the panel is moving are ignored, so a drag is not
        // fought by a spring.
        if (dragging)
        {
            return;
        }

        Transform target;

        if (tabPromotionDict.ContainsKey(TabButton.current))
        {
            target = tabPromotionDict[TabButton.current].transform;
        }
        else
        {
            // When the clicked tab has no cell, the panel goes to the first cell in the map.
            var enumerator = tabPromotionDict.Values.GetEnumerator();
            enumerator.MoveNext();
            target = enumerator.Current.transform;
        }

        var targetPos = _panel.transform.localPosition;
        targetPos.x = -_panel.transform.InverseTransformPoint(target.position).x;

        // Springs the panel with strength 12 until the target cell is centred, then clears both
        // flags.
        SpringPanel.Begin(_panel.gameObject, targetPos, 12).onFinished = () =>
        {
            dragging = false;
            forbiddenAutoCircle = false;
        };
    }

    public bool forbiddenAutoCircle
    {
        get { return _forbiddenAutoCircle; }
        set
        {
            // Any write, true or false, resets _ticker, so the carousel always waits a full
            // interval after the latest interaction.
            _ticker = Time.realtimeSinceStartup;
            _forbiddenAutoCircle = value;
        }
    }

    IEnumerator TabAutoCircle()
    {
        while (true)
        {
            // While paused, or with one cell or fewer, the loop polls every frame and keeps the
            // timer fresh.
            if (forbiddenAutoCircle || _scrollview.transform.childCount <= 1)
            {
                _ticker = Time.realtimeSinceStartup;
                yield return null;
                continue;
            }
            yield return new WaitForSeconds(_interval);

            // Checked again after the wait, because an interaction during the wait either sets the
            // flag or moves _ticker forward.
            if (!forbiddenAutoCircle && Time.realtimeSinceStartup - _ticker >= _interval)
            {
                CirclePromotion();
            }
        }
    }

    void CirclePromotion()
    {
        // Setting dragging lets each cell's OnPanelMove select its tab as it crosses the centre
        // during the spring.
        dragging = true;

        // Moves exactly one cell width (490) to the left, so the next cell comes to the centre.
        var target = _scrollview.transform.localPosition + Vector3.left * 490;

        SpringPanel.Begin(_scrollview.gameObject, target, 12).onFinished = () =>
            {
                dragging = false;
                forbiddenAutoCircle = false;
            };
    }

    void OnDestroy()
    {
        // Clears the static reference so the cells do not reach a destroyed carousel.
        _init = false;
        Instance = null;
    }
}

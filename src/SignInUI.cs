/*
 * Shows a month of daily sign-in rewards in a table, with a detail box for rewards that cannot be
 * claimed and a reward box for the claimable day. SignInUI.Refresh reads the sign-in state and
 * fills one SignInCell per day of the current month. It remembers the cell flagged onGet as
 * today's, fits the table's collider to the laid-out cells and scrolls toward that cell. Clicking
 * a cell rechecks its state and opens either the reward box or SignDetailBox. reward sends the
 * sign-in request, and its callback closes the reward box and flies the clicked reward.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class SignDetailBox : UIBoxBase
{
    public UIScrollText itemInfoLabel;
    public UILabel getInfoLabel;

    public ItemCell itemSpirit;
    public UILabel nameLabel;
    public GameObject itemRoot;

    void Awake()
    {
        // Replaces the prefab reference with an instance created under itemRoot, so later Show
        // calls edit that copy.
        itemSpirit = NGUITools.AddChild(itemRoot, itemSpirit.gameObject).GetComponent<ItemCell>();
    }

    public void Show(SignInCell data)
    {
        this.itemSpirit.Reset(data.rewardItem);
        this.itemSpirit.CountLabel.text = data.rewardNum.ToString();
        this.itemSpirit.CountLabel.enabled = true;
        nameLabel.text = Localization.Get(data.rewardItem.name);
        itemInfoLabel.text = Localization.Get(data.rewardItem.desc);
        // signDay is shown plus one, so day index 0 reads as day 1.
        getInfoLabel.text = Localization.Format("sign_in_get_desc", data.signDay + 1);
        this.Show(true);
    }
}

public class SignInUI : UIBoxBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static SignInUI Instance;
    public SignDetailBox detailBox;
    public SignRewardBox rewardBox;
    public SignInfoBox infoBox;
    public UILabel signNumLabel;
    public CellTable cellTable;
    public GameObject _curSignSpAnimation;

    private UIScrollView _scrollview;

    void Awake()
    {
        Instance = this;
        this._scrollview = this.cellTable.GetComponentInParent<UIScrollView>();
    }
    void OnDestroy()
    {
        Instance = null;
    }

    SignInCell _todaySign;
    void Refresh()
    {
        _todaySign = null;
        //得到当前的月份.
        SignInInfo info = GameLayer.QuestSystem.singIn;
        // curSignMonth is raised by one before the lookup, so a stored 0 looks up month 1.
        int curMonth = info.curSignMonth + 1;

        int num = info.monthSignNum;
        signNumLabel.text = Localization.Format("sign_in_month", num);

        SignInData signInData = GameLayer.QuestSystem.GetSignInData(curMonth);
        int max = signInData.days;
        cellTable.SetCellCount(max);

        for (int i = 0; i < max; i++)
        {
            SignInCell data = cellTable.GetCell(i).GetComponent<SignInCell>();
            data.Reset(signInData, info, i);
            data.rewardItemCell.onCellClickEvent = OnSignCellClick;
            // If several cells report onGet, the last one becomes today's cell.
            if(data.onGet)
            {
                _todaySign = data;
            }
        }
        detailBox.gameObject.SetActive(false);
        rewardBox.gameObject.SetActive(false);
        infoBox.gameObject.SetActive(false);

        // The collider is resized only after every cell is reset, so its bounds cover the whole
        // laid-out table.
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.cellTable.transform);
        BoxCollider box = this.cellTable.GetComponent<BoxCollider>();
        box.center = bounds.center;
        box.size = bounds.size;

        GameLayer.RoleSystem.sign = true;
        this._scrollview.ResetPosition();

        // The marker is shown only when a claimable cell exists, and it is placed on that cell.
        this._curSignSpAnimation.gameObject.SetActive(_todaySign != null);
        if (_todaySign != null)
        {
            _curSignSpAnimation.transform.position = _todaySign.transform.position;
        }
        
        ScrollTable();
    }

    void ScrollTable()
    {
        // Only when today's cell has a sibling index above 19 does the view move up by 304 units
        // from its reset position.
        if (_todaySign == null) return;
        int siblingIndex = _todaySign.transform.GetSiblingIndex();
        //写死的限制
        if (siblingIndex > 19)
        {
            _scrollview.MoveRelative(Vector3.up * 304f);
        }
    }

    SignInCell clickCell;
    void OnSignCellClick(IconCell iconCell)
    {
        // CalcOnGet runs before onGet is read, so the choice uses fresh state. The cell is stored
        // only on the claim path, for reward to use.
        SignInCell cell = iconCell.GetComponentInParent<SignInCell>();
        cell.CalcOnGet();
        if (cell.onGet)
        {
            this.clickCell = cell;
            rewardBox.Show(cell);
        }
        else
        {
            detailBox.Show(cell);
        }
    }
    protected override void OnUIToggle(bool open)
    {
        if(open)
        {
            Refresh();
        }
    }
    public void reShow()
    {
        Refresh();
    }
    //显示提示框
    public void onShowInfo()
    {
        infoBox.Show();
    }
    public void reward()
    {
        // The callback hides the reward box. If a cell was clicked, it sets notifyDelay for reward
        // types 101, 103 or 104 and flies the reward from this panel.
        GameLayer.QuestSystem.RequestSignIn(()=> {
            rewardBox.gameObject.SetActive(false);
			if(clickCell)
			{
                GameLayer.RoleSystem.notifyDelay = clickCell.rewardItem.type == 101 ||
                    clickCell.rewardItem.type == 103 || clickCell.rewardItem.type == 104;
				DRAVEVANHelper.AddFly(this.gameObject, this.clickCell.rewardItem, this.clickCell.rewardNum, null);
			}
            
        });
    }
}

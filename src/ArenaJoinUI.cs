/*
 * Offers three ways to join the arena, paid with coins, diamonds or a ticket item, and shows the
 * price of each. Prices come from GlobalConf in Start and are loaded again in Refresh if still
 * zero when the box opens. Each join button opens a confirm box; only after YES does it check the
 * balance and, if enough, call RequestArenaJoin with 1, 2 or 3 for the chosen payment.
 */
using Assets.Core.Helper;

public class ArenaJoinUI : UIBoxBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no join box exists.
    /// </summary>
    public static ArenaJoinUI Instance;
    public UILabel joinExplain;
    public UILabel joinWelcome;
    public UILabel joinTicket;

    public UILabel coinLabel;
    public UILabel diamondLabel;
    public UILabel cureLabel;

    int _coinCost = 0;
    int _diamondCost = 0;
    int _cureCost = 0;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Start()
    {
        // Prices are read once here; Refresh reads them again only when the coin or diamond price
        // is still zero.
        _coinCost = GlobalConf.GetValue(CProto.CONSTANT.Version);
        _diamondCost = GlobalConf.GetValue(CProto.CONSTANT.OBJMERCENARY);
        _cureCost = GlobalConf.GetValue(CProto.CONSTANT.OBJMONSTER);
    }

    void Refresh()
    {
        // Covers an open event that arrives before Start has filled the prices, so the labels
        // never show 0 because of call order.
        if (_coinCost == 0 || _diamondCost == 0)
        {
            _coinCost = GlobalConf.GetValue(CProto.CONSTANT.Version);
            _diamondCost = GlobalConf.GetValue(CProto.CONSTANT.OBJMERCENARY);
            _cureCost = GlobalConf.GetValue(CProto.CONSTANT.OBJMONSTER);
        }
        // The three blank lines separate the two explanation paragraphs in one label.
        joinExplain.text = Localization.Get("arena_join_explain_01_desc")+"\n\n\n"+Localization.Get("arena_join_explain_02_desc");
        joinWelcome.text = Localization.Get("arena_join_welcome_01_desc");
        joinTicket.text = Localization.Get("arena_join_ticket_01_desc");
        coinLabel.text = ""+ _coinCost;
        diamondLabel.text = "" + _diamondCost;
        cureLabel.text = "" + _cureCost;

    }

    public void OnTicketCoin()
    {
        UIManager.ShowConfirmBox(Localization.Format("arena_coinjoin_ask_desc", _coinCost), UIConfirmBox.ButtonType.YESNO,
            (UIConfirmBox.ResultID resultID) =>
            {
                if (resultID == UIConfirmBox.ResultID.YES)
                {
                    // The balance is checked after YES rather than before the dialog, so the price
                    // is shown even to a player who can't pay; a shortfall opens the lack-of-coin
                    // box and sends no request.
                    if (GameLayer.RoleSystem.coin < _coinCost)
                    {
                        UIManager.ShowLackCoinBox(Localization.Get("warning_coin_notenough"));
                        return;
                    }

                    GameLayer.ArenaSystem.RequestArenaJoin(1);
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_join"), null);
    }

    public void OnTicketDiamond()
    {
        UIManager.ShowConfirmBox(Localization.Format("arena_crystaljoin_ask_desc", _diamondCost), UIConfirmBox.ButtonType.YESNO,
            (UIConfirmBox.ResultID resultID) =>
            {
                if (resultID == UIConfirmBox.ResultID.YES)
                {
                    // Diamonds are checked against tokenCoin; a shortfall opens the diamond shop
                    // prompt instead of joining.
                    if (GameLayer.RoleSystem.tokenCoin < _diamondCost)
                    {
                        UIManager.ShowLackDiamondBox(Localization.Get("warning_diamond_notenough_ticket"));
                        return;
                    }

                    GameLayer.ArenaSystem.RequestArenaJoin(2);
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_join"), null);
    }

    public void OnTicketVoucher()
    {

        UIManager.ShowConfirmBox(Localization.Format("arena_ticketjoin_ask_desc", _cureCost), UIConfirmBox.ButtonType.YESNO,
            (UIConfirmBox.ResultID resultID) =>
            {
                if (resultID == UIConfirmBox.ResultID.YES)
                {
                    // The ticket price is compared with the count of that item in the inventory; a
                    // shortfall only shows a plain message.
                    if (GameLayer.ItemSystem.GetItemObjNum(1070001) < _cureCost)
                    {
                        UIManager.ShowConfirmBox(Localization.Get("warning_ticket_notenough"), UIConfirmBox.ButtonType.YES);
                        return;
                    }

                    // Payment type 3 marks the ticket join for the arena system.
                    GameLayer.ArenaSystem.RequestArenaJoin(3);
                }
            }, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_join"), null);
    }

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            Refresh();
        }
    }

}

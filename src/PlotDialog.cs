/*
 * Displays one plot entry from the drama system and turns the player's choice into a call to the
 * drama controller. Reset looks up the PlotData by id, tells the DramaUIController the option
 * count and follow-up plot, then places the speaker portrait left or right, fills the name and
 * dialogue text, and sets up to two option buttons with an optional item price. ShowBtn stores
 * each option's pay item id and count in private fields, and the click handlers pass these on with
 * the option number. Awake must run before Reset, because it swaps itemIcon for a fresh child
 * instance under itemRoot.
 */
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.Data;


/// <summary>
/// 剧情面板（主界面）
/// </summary>
public class PlotDialog : MonoBehaviour
{

    /// <summary>
    /// 剧情对话文本
    /// </summary>
    public UILabel dialogText;
    /// <summary>
    /// 剧情选项按钮1
    /// </summary>
    public UIDisableButton disBtn1;
    /// <summary>
    /// 剧情选项按钮2
    /// </summary>
    public UIDisableButton disBtn2;
    /// <summary>
    /// 剧情选项购买道具数量文本
    /// </summary>
    public UILabel itemNum;
    /// <summary>
    /// 剧情选项购买道具
    /// </summary>
    public ItemCell itemIcon;
    /// <summary>
    /// 剧情选项购买道具父亲节点
    /// </summary>
    public GameObject itemRoot;
    /// <summary>
    /// 名字和图标区域
    /// </summary>
    public Transform nameIconArea;
    /// <summary>
    /// 名称
    /// </summary>
    public UILabel name;
    /// <summary>
    /// 图标
    /// </summary>
    public UISprite iconSprite;
    /// <summary>
    /// 怪物图标
    /// </summary>
    public UI2DSprite monsterIconSprite;
    /// <summary>
    /// 剧情基础面板
    /// </summary>
    public DramaUIController dramaController;
    /// <summary>
    /// 左边坐标
    /// </summary>
    public Vector3 LeftPos;
    /// <summary>
    /// 右边坐标
    /// </summary>
    public Vector3 RightPos;

    public GameObject btnRoot;
    public UIWidget chatBg;

    private Transform _transform;
    private PlotData _plotData;
    private int _opt1ItemId;
    private int _opt1ItemCnt;
    private int _opt2ItemId;
    private int _opt2ItemCnt;

    public int itemBGHeight = 102;
    public int chatBGheight = 177;

    void Awake()
    {
        // Empties itemRoot so the instance added on the next line is its only child.
        DRAVEVANHelper.ClearAllChildren(itemRoot.transform, false);
        // Instantiates the referenced ItemCell under itemRoot and rebinds the field to that copy,
        // so later ShowItem calls update the copy.
        itemIcon = NGUITools.AddChild(itemRoot, itemIcon.gameObject).GetComponent<ItemCell>();
    }

    /// <summary>
    /// Zeroing the option item fields first matters because ShowBtn only fills them when an option
    /// has a cost; otherwise a previous plot's price would be passed on click.
    /// </summary>
    public void Reset(int plotID)
    {
        Show(true);
        _opt1ItemCnt = 0;
        _opt2ItemCnt = 0;
        _opt1ItemId = 0;
        _opt2ItemId = 0;

        _plotData = GameLayer.DramaSystem.GetPlotDataById(plotID);
        dramaController.ShowPlotType(_plotData.optionNum, _plotData.postPlot);
        // A position of 1 puts the portrait on the right; any other value puts it on the left.
        ShowAppearance(_plotData.image3D,_plotData.position == 1 ? true : false);
        ShowDialogText(Localization.Get(_plotData.name), Localization.Get(_plotData.dialogueText));
        // Option indices 0 and 1 are read whatever optionNum is, so plot data needs at least two
        // option entries.
        ShowBtn(_plotData.optionNum, _plotData.option[0], _plotData.option[1]);

        //例0-0-0 没有对话时检测发送接口
        if (_plotData.finish == 1 && _plotData.optionNum == 0)
        {
            GameLayer.DramaSystem.SendOverFlag(plotID);
        }
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    /// <summary>
    /// 显示对话文本
    /// </summary>
    /// <param name="nametext"></param>
    /// <param name="text"></param>
    void ShowDialogText(string nametext, string text)
    {
        dialogText.text = text;
        // The typewriter component is optional; when present it is restarted so the new text is
        // revealed from the first character.
        TypewriterEffect te = dialogText.gameObject.GetComponent<TypewriterEffect>();
        if (te != null)
        {
            te.ResetToBeginning();
        }
        name.text = nametext;
    }

    /// <summary>
    /// 显示外形
    /// </summary>
    /// <param name="iconName"></param>
    void ShowAppearance(string iconName, bool right)
    {
        // Whether a sprite exists under Images/IconMonster decides between the monster 2D sprite
        // and the atlas icon. When it exists, it is loaded again below.
        bool isMonster = ResourceMgr.Load<Sprite>("Images/IconMonster/" + iconName) != null;
        iconSprite.enabled = !isMonster;
        monsterIconSprite.enabled = isMonster;

        if (!isMonster)
        {
            iconSprite.spriteName = iconName;
        } 
        else
        {
            monsterIconSprite.sprite2D = ResourceMgr.Load<Sprite>("Images/IconMonster/" + iconName);
        }

        // The right side uses the identity rotation, and the left side uses a 180 degree turn
        // around Y. The same rotation is applied to the area, the active icon, the name and the
        // dialogue text.
        nameIconArea.transform.localPosition = right ? RightPos : LeftPos;

        Quaternion q = Quaternion.Euler(right ? new Vector3(0, 0, 0) : new Vector3(0, 180, 0));

        nameIconArea.localRotation = q;
        if (!isMonster)
            iconSprite.transform.localRotation = q;
        else
            monsterIconSprite.transform.localRotation = q;
        name.transform.localRotation = q;
        dialogText.transform.localRotation = q;
    }

    /// <summary>
    /// 显示购买物品
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="itemCount"></param>
    void ShowItem(bool show, int itemID = 0, int itemCount = 0)
    {
        // The count label's parent is the item display. It stays visible only when show is true
        // and both id and count are nonzero. For example, ShowItem(true, 5, 0) ends up hidden.
        itemNum.transform.parent.gameObject.SetActive(show);
        if (show && itemID != 0 && itemCount != 0)
        {
            itemIcon.Reset(GameLayer.ItemSystem.GetItemData(itemID));
            itemNum.text = "X "+ itemCount;
        }
        else
        {
            itemNum.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With no options, the button row is hidden and the background uses chatBGheight (177 by
    /// default); with any option it uses the shorter itemBGHeight (102). Counts other than 0, 1 or
    /// 2 only set the row and the height.
    /// </summary>
    void ShowBtn(int BtnCount, string Btn1, string Btn2)
    {
        btnRoot.SetActive(BtnCount != 0);
        chatBg.height = (BtnCount == 0) ? chatBGheight : itemBGHeight;
        if (BtnCount == 0)
        {
            ShowItem(false, 0, 0);
            disBtn1.Enable(false);
            disBtn1.gameObject.SetActive(false);
            disBtn2.Enable(false);
            disBtn2.gameObject.SetActive(false);
        }
        else if (BtnCount == 1)
        {
            disBtn1.gameObject.SetActive(true);
            disBtn1.Enable(true);
            // A zero cost means the option is free. A nonzero cost is resolved into a pay item id
            // and count, which are shown beside the button.
            if (_plotData.cost[0] != 0)
            {
                GameLayer.DramaSystem.GetOptionPayItemId(_plotData.cost[0],out _opt1ItemId,out _opt1ItemCnt);
                ShowItem(true, _opt1ItemId, _opt1ItemCnt);
            }
            else
            {
                ShowItem(false, 0, 0);
            }
            disBtn2.Enable(false);
            disBtn2.gameObject.SetActive(false);
        }
        else if (BtnCount == 2)
        {
            disBtn1.gameObject.SetActive(true);
            disBtn1.Enable(true);
            if (_plotData.cost[0] != 0)
            {
                GameLayer.DramaSystem.GetOptionPayItemId(_plotData.cost[0],out _opt1ItemId,out _opt1ItemCnt);
                ShowItem(true, _opt1ItemId, _opt1ItemCnt);
            }
            else
            {
                ShowItem(false, 0, 0);
            }
            disBtn2.gameObject.SetActive(true);
            disBtn2.Enable(true);
            // The second option's price is resolved into the _opt2 fields used by OnBtnTwoClick;
            // ShowItem is not called for it here.
            if (_plotData.cost[1] != 0)
            {
                GameLayer.DramaSystem.GetOptionPayItemId(_plotData.cost[1],out _opt2ItemId,out _opt2ItemCnt);
            }
        }
    }

    /// <summary>
    /// Sends option number 2 with its stored pay item and count, and the follow-up plot at
    /// op_postPlot index 1.
    /// </summary>
    public void OnBtnTwoClick()
    {
        dramaController.plotChoose(_plotData.ID, 2, _opt2ItemId, _opt2ItemCnt, _plotData.op_postPlot[1]);
    }

    /// <summary>
    /// Sends option number 1 with its stored pay item and count, and the follow-up plot at
    /// op_postPlot index 0.
    /// </summary>
    public void OnBtnOneClick()
    {
        dramaController.plotChoose(_plotData.ID, 1, _opt1ItemId, _opt1ItemCnt, _plotData.op_postPlot[0]);
    }
}

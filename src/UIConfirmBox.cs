using UnityEngine;

/// <summary>
/// 通用确认框（UIManager.ShowConfirmBox），共用一个实例
/// </summary>
public class UIConfirmBox : UIBoxBase
{
    public enum ButtonType
    {
        NONE,
        YES,
        YESNO,
    }

    public enum ResultID
    {
        None,
        YES,
        NO,
        All,
    }

    public delegate void OnConfirmBoxResult(ResultID result);

    public UILabel msgLabel;
    public GameObject yesBtn;
    public GameObject noBtn;
    public UILabel yesBtnLabel;
    public UILabel noBtnLabel;

    private OnConfirmBoxResult _onResult;
    private ResultID _closeWhenClickBtn;
    private string _yesDefaultTxt;
    private string _noDefaultTxt;

    // 打开动画播放中
    public bool isAniOpened { get; private set; }

    public void ShowMsg(string msg, ButtonType btnType, OnConfirmBoxResult onConfirmBoxResult, ResultID closeWhenClickBtn, bool isModal, string yesBtnTxt, string noBtnTxt)
    {
        // The prefab's captions are the defaults for a null text.
        if (_yesDefaultTxt == null)
        {
            _yesDefaultTxt = yesBtnLabel.text;
            _noDefaultTxt = noBtnLabel.text;
        }
        msgLabel.text = msg;
        yesBtn.SetActive(btnType != ButtonType.NONE);
        noBtn.SetActive(btnType == ButtonType.YESNO);
        yesBtnLabel.text = yesBtnTxt ?? _yesDefaultTxt;
        noBtnLabel.text = noBtnTxt ?? _noDefaultTxt;
        _onResult = onConfirmBoxResult;
        _closeWhenClickBtn = closeWhenClickBtn;
        // A box without buttons closes on a click on it, unless it is modal.
        hideType = btnType == ButtonType.NONE && !isModal ? HideType.LoseFocus : HideType.Manual;

        if (!showing)
        {
            isAniOpened = true;
            Show(true);
        }
    }

    protected override void OnAnimationFinished(bool open)
    {
        if (open)
        {
            isAniOpened = false;
        }
    }

    public void OnYes()
    {
        OnBtnClick(ResultID.YES);
    }

    public void OnNo()
    {
        OnBtnClick(ResultID.NO);
    }

    void OnBtnClick(ResultID id)
    {
        var onResult = _onResult;
        // Closed before the delegate runs, so a box the delegate opens is not closed with it.
        if (_closeWhenClickBtn == ResultID.All || _closeWhenClickBtn == id)
        {
            _onResult = null;
            Show(false);
        }
        if (onResult != null)
        {
            onResult(id);
        }
    }
}

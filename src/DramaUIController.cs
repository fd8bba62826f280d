/*
 * Runs a chain of plot steps identified by ID. The nextPlotID setter also fetches that plot's
 * PlotData. showNextPlot sends type 0 plots to PlotDialog and other types to CGDialog once their
 * prefab has loaded asynchronously. ShowUI starts a run and stores the finish callback, and
 * clicks, choices and DramaSystem reward events advance it. _optBtnValide blocks clicks while a
 * choice or reward is pending, and only then does ShowRewardItem act. The static current is set in
 * Start and used by CGDialog.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class DramaUIController : MonoBehaviour {

 
	public ItemCell Reward; 
	public PlotDialog plotDia; 
	public CGDialog cgPlotDialog; 
	/// <summary>
	/// ShowUI sets this to 1, so each showNextPlot call toggles it 0, 1, 0, and so on.
	/// </summary>
	private int _currentPlotDiaIndex = 0;
	private int _nextPlotID;
	private bool _optBtnValide = false;
	private PlotData _curPlotData;
	private bool _isFinish;
	private System.Action _onTriggerFinished;

	public static DramaUIController current;

    /// <summary>
    /// Every assignment reloads _curPlotData, including the value 0 that ends a run.
    /// </summary>
    int nextPlotID { get {return _nextPlotID; } set { _nextPlotID = value; _curPlotData = GameLayer.DramaSystem.GetPlotDataById(_nextPlotID); } }
    System.Action onTriggerFinishEvent { get { return _onTriggerFinished; } set { _onTriggerFinished = value; } }

	void Awake()
	{
		// The inspector template is replaced by a clone whose collider is removed, so the reward
		// icon catches no clicks; it stays hidden until a reward arrives.
		Reward = NGUITools.AddChild( this.gameObject, this.Reward.gameObject ).GetComponent<ItemCell>();
		GameObject.Destroy(this.Reward.GetComponent<BoxCollider>());
		this.Reward.gameObject.SetActive( false );

	}

	void Start () 
	{
		current = this;

	}

    public void ShowUI(int plotID,System.Action onTriggerFinished)
	{
        this.gameObject .SetActive( true);
		_isFinish = false;
        _currentPlotDiaIndex = 1;
        nextPlotID = plotID;
        showNextPlot();
		SetRewardItem(false,0);
        GameLayer.DramaSystem.rewardItemEvent = ShowRewardItem;
        onTriggerFinishEvent = onTriggerFinished;
	}

    /// <summary>
    /// 剧情分为3大类 类型0普通剧情 类型1 CG大图推剧情 类型2 选择剧情
    /// 类型为CG大图推剧情 取消(点击)阅读功能 播放声音 展示图片
    /// </summary>
    /// <param name="type">the type of plot</param>
    public void ShowPlotType(int type, int _nextPlotID)
    {
        // Type 0 stores the next ID and re-enables clicks. Any other type sets _optBtnValide,
        // which blocks OnClick and lets ShowRewardItem respond.
        if (type == 0)
        {
            _optBtnValide = false;
            this.nextPlotID = _nextPlotID;
            if (this.nextPlotID == 0)
            {
                _isFinish = true;
            }
        }
        else
        {
            _optBtnValide = true;
        }
    }

	public void plotChoose(int plotID,int option,int itemID,int itemCount,int _nextPlotID)
	{
		this.nextPlotID =_nextPlotID;
		if (this.nextPlotID == 0)
		{
			_isFinish = true;
		}
		GameLayer.DramaSystem.SendChoose(plotID,option,itemID,itemCount,null);
	}

	private void SetRewardItem(bool show,int itemID)
	{
		this.Reward.gameObject.SetActive( show );
		if(show)
		{
			this.Reward.Reset(GameLayer.ItemSystem.GetItemData(itemID));
			this.Reward.IconSprite.enabled = true;
			this.Reward.BGSprite.enabled = false;
			this.Reward.selectable = false;
		}
	}

	public void ShowRewardItem(int itemID, int itemCnt)
	{
		if (!_optBtnValide) return;
		
		this.plotDia.gameObject.SetActive(false);
		// An item ID or count of 0 means no reward, so the run restarts at the next plot.
		// Otherwise the item is shown, and the next click sees Reward active and calls ShowUI.
		if (itemID == 0 || itemCnt == 0)
		{
			ShowUI(this.nextPlotID,this.onTriggerFinishEvent);
		}
		else
		{
			SetRewardItem(true,itemID);
		}
		_optBtnValide = false;
	}

	void OnClick()
	{
		// Clicks are ignored while a non-zero next plot is a CG type, because CGDialog advances
		// itself. Once CGDialog sets the ID to 0, this guard passes.
		if (nextPlotID != 0 && _curPlotData.plotType != 0)
			return;
		if (!_optBtnValide)
		{
			if (this.Reward.gameObject.activeSelf)
			{
				ShowUI(this.nextPlotID,this.onTriggerFinishEvent);
			}
			else
			{
				showNextPlot();
			}
		}
	}
	void OnClose()
	{
		this.gameObject.SetActive(false);
	}
    public void showNextPlot()
	{
		_currentPlotDiaIndex = (_currentPlotDiaIndex + 1) % 2;
        if (_isFinish || nextPlotID == 0)
		{
			GameLayer.DramaSystem.rewardItemEvent = null;
			// Without a callback the UI simply closes. With one, during the first-battle show the
			// UI closes only if that show has not finished; otherwise it always closes. The
			// callback runs in both cases.
			if(this.onTriggerFinishEvent == null){
            OnClose();
					}
			if (this.onTriggerFinishEvent != null)
			{
				if (BattleController.Instance != null && BattleController.Instance.isFirstBattleShow)
				{
					if (!BattleController.Instance.firstBattleShowFinish)
					{
						OnClose();
					}
				}
				else
				{
					OnClose();
				}
				this.onTriggerFinishEvent();
			}
		}
		else
        {
            if (_curPlotData.plotType == 0)
			{
                this.cgPlotDialog.gameObject.SetActive(false);
                this.plotDia.gameObject.SetActive(true);
                this.plotDia.Reset(nextPlotID);
            }
            else
            {
				// Game music is stopped here because CGDialog starts its own background source.
				AudioManager.Instance.TerminateMusic();
                GameObject go = null;
                this.plotDia.gameObject.SetActive(false);
				// The prefab path comes from image3D; the CG dialog is activated and reset only
				// when the load completes.
				ResourceMgr.LoadAsync<GameObject>("Prefabs/UI/CG/" + _curPlotData.image3D, (prefab) =>
				{
					go = prefab;
	                this.cgPlotDialog.gameObject.SetActive(true);
	                this.cgPlotDialog.ResetCgDialog(_curPlotData, go);
				});
            }
		}
	}

}

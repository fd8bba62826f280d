/*
 * Runs the alchemy building panel. It shows two building resource counts, the alchemy level and a
 * scrollable grid of formula cells, and keeps them current through system events it subscribes to
 * on open and drops on close. Clicking a filled cell opens a detail or decompose box, and clicking
 * a locked cell offers to buy the next grid slot. When an investigation result arrives, the panel
 * sets _lock, blocks interaction and, after a delay, plays one particle flight from the stone to a
 * grid cell per success entry and then per exceed entry. _lock stays set until OnRoleInfoSynced
 * refreshes every view and re-enables the button.
 */
using UnityEngine;
using System.Collections;
using CProto;
using System.Collections.Generic;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using System.Linq;

public class UIAlchemy : UIBoxBase 
{
	#region const
	private const int buildingID = 12;
	#endregion

	#region UI
	/// <summary>
	/// Static handle to the live panel, assigned in Awake and cleared in OnDestroy, so it is null
	/// whenever no panel exists.
	/// </summary>
	public static UIAlchemy Instance;
	public UILabel _alchemyRes1Label;
	public UILabel _alchemyRes2Label;
	public UILabel _alchemyLvLabel;
	public Transform _alchemyGridTrans;
	public Transform _stoneTrans;
	public UIDisableButton _button;
	public GameObject _particleRoot;
	/// <summary>
	/// Set when an investigation result arrives and cleared only in OnRoleInfoSynced; while set,
	/// the buttons and the filled-cell detail click do nothing.
	/// </summary>
	private bool _lock;
	public Transform _gridMask;
	/// <summary>
	/// True while the grid mask is shown, which SwitchToFormulaInvestigate turns on and
	/// FormulaDecomposeComplete turns off; in this state a cell click opens a decompose box instead
	/// of a detail box.
	/// </summary>
	public bool IsBeingInvestigate{
		get{
			return _gridMask.gameObject.activeInHierarchy;
		}
	}
	/// <summary>
	/// Starts true so the first grid rebuild after opening also resets the scroll view;
	/// RepositionGrid clears it after that reset.
	/// </summary>
	private bool _scrollviewReposition = true;
	#endregion

	#region Prefab
	public GameObject _investigateFormulaParticle;
	public GameObject _formulaFlyParticle;
	public GameObject _gridFlashParticle;
	public GameObject _researchBtn;
	#endregion

	private GameObject investigateParticle;
	private GameObject flyParticle;
	private GameObject boomParticle;
	/// <summary>
	/// With _resultSucCnt, picks the grid slot a successful formula flies to; see DevelopResult.
	/// </summary>
	private int _resultIdx;
	private int _resultSucCnt;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	#region State
	/// <summary>
	/// Read by the exceed branch of DevelopResult to choose between flying to a new grid slot,
	/// shifting cells after a decompose, or just continuing.
	/// </summary>
	private ExceedDeal _deal;
	public ExceedDeal Deal{
		get { return _deal; }
		set { _deal = value; }
	}
	public bool openNewGrid{
		get{
			return Deal == ExceedDeal.OpenNewGrid;
		}
	}
	#endregion

	#region UI
	/// <summary>
	/// Removing each static box handler before adding it keeps one subscription even if the panel
	/// is opened twice without closing in between.
	/// </summary>
	protected override void OnUIToggle(bool open)
	{
		if (open) {
			ShouldRepositionScrollview = true;
			ResetBuildingRes();
			ResetBuildingRes2();
			ResetAlchemyData();
			ResetAlchemyGridData();

			GameLayer.RoleSystem.roleInfoChangeEvent += ResetBuildingRes;
			GameLayer.ItemSystem.ItemChangedEvent += ResetBuildingRes2;
			GameLayer.AlchemySystem.OnFormulaInvestigateResult += OnFormulaInvestigateResult;
			GameLayer.AlchemySystem.OnFormulaGridChangeEvent += ResetAlchemyGridData;
			GameLayer.AlchemySystem.OnAlchemyUpdradeEvent += ResetAlchemyData;

			AlchemyFormulaDetail.onBoxClosed -= OnDetailBoxClosed;       
			AlchemyFormulaDetail.onBoxClosed += OnDetailBoxClosed;       

			UIAlchemyFormulaInvestigateResult.onBoxClosed -= OnResultBoxClosed;       
			UIAlchemyFormulaInvestigateResult.onBoxClosed += OnResultBoxClosed;

			GameLayer.GuideSystem.ShowGuide(30, 2, _researchBtn);
		}else{
			ShouldRepositionScrollview = false;
			GameLayer.AlchemySystem.OnAlchemyUpdradeEvent -= ResetAlchemyData;
			GameLayer.AlchemySystem.OnFormulaGridChangeEvent -= ResetAlchemyGridData;
			GameLayer.RoleSystem.roleInfoChangeEvent -= ResetBuildingRes;
			GameLayer.ItemSystem.ItemChangedEvent -= ResetBuildingRes2;
			GameLayer.AlchemySystem.OnFormulaInvestigateResult -= OnFormulaInvestigateResult;

			AlchemyFormulaDetail.onBoxClosed -= OnDetailBoxClosed;       
			UIAlchemyFormulaInvestigateResult.onBoxClosed -= OnResultBoxClosed;       

			GameLayer.GuideSystem.ShowGuide(34, 0, MainUI.Instance.mapButtonGo);
		}
	}

	void ResetBuildingRes()
	{
		_alchemyRes1Label.text = GameLayer.RoleSystem.buildingResCnt.ToString();
	}

	void ResetBuildingRes2()
	{
		_alchemyRes2Label.text = GameLayer.RoleSystem.buildingRes2Cnt.ToString();
	}

	void ResetAlchemyData()
	{
		_alchemyLvLabel.text = GameLayer.AlchemySystem.alchemyLv.ToString();
	}

	/// <summary>
	/// Grows or shrinks the grid to gridNumMax children by cloning child 0, then binds cell i to
	/// grid id i + 1 and to formula[i], or to null past the last formula. With showOneGrid, endShow
	/// is where newly developed formulas start: 5 formulas plus a temporary one, 2 successes and
	/// _resultIdx 0 give 6 - 2 + 0 = 4.
	/// </summary>
	void ResetAlchemyGridData(bool showOneGrid = false)
	{
		IAlchemySystem sys = GameLayer.AlchemySystem;
		GameObject go = _alchemyGridTrans.GetChild (0).gameObject;
		int actualGridCount = sys.gridNumMax;
		int finalCount = sys.formula.Length;
		DRAVEVANHelper.ResetListCount (_alchemyGridTrans, go, 0, actualGridCount, DRAVEVANHelper.ListDirection.LEFT, true);

		var curFormulaArr = sys.formula;
		int totalFormulaNumWithTmp = sys.tmpFormula==0?sys.formula.Length:sys.formula.Length + 1;

		int endShow = showOneGrid ? totalFormulaNumWithTmp - _resultSucCnt + _resultIdx : sys.formula.Length;

		for (int i = 0; i < actualGridCount; i++) {
			FormulaCell cell = _alchemyGridTrans.GetChild (i).GetComponent<FormulaCell> ();
			AlchemyGridAddData gridData = sys.GetAlchemyGridDataById (i + 1);
			AlchemyFormulaData formulaData = i < finalCount ? sys.GetAlchemyFormulaDataById(sys.formula[i]) : null;
			cell.ResetForluma (i + 1, endShow, showOneGrid, formulaData);
			cell.OnClickEvent = OnFormulaClick;
			cell.OnReleaseGridEvent = OnReleaseGridClick;


			// The guide step is checked per filled cell, so each cell that meets the formula
			// condition triggers ShowGuide for step 31.
			if (formulaData != null) {
				if(GameLayer.GuideSystem.IsCurrentGuideStep(31,0))
				{
					if (GameLayer.GuideSystem.CheckAlchemyFormulaCondition(formulaData.ID)) {
						GameLayer.GuideSystem.ShowGuide(31, 0, cell.gameObject);
					}
				}
			}
		}
		RepositionGrid ();
	}

	bool ShouldRepositionScrollview{
		get{ return _scrollviewReposition;}
		set{ _scrollviewReposition = value;}
	}

	/// <summary>
	/// The grid is always repositioned, but the scroll view is reset only once per opening because
	/// the flag is cleared here and set again only in OnUIToggle.
	/// </summary>
	void RepositionGrid()
	{
		UIGrid grid =_alchemyGridTrans.GetComponent<UIGrid>();
		var scrollView = _alchemyGridTrans.GetComponentInParent<UIScrollView> ();
		grid.repositionNow = true;
		grid.Reposition();

		if (ShouldRepositionScrollview) {
			scrollView.ResetPosition ();
			_scrollviewReposition = false;
		}
	}

	/// <summary>
	/// Showing creates a fresh instance at the stone at unit world scale; hiding deactivates and
	/// destroys the instance held in the field, the one from the latest show call.
	/// </summary>
	void EnableInvestigateParticle(bool show)
	{
		if (show) {
			investigateParticle = NGUITools.AddChild (_particleRoot, _investigateFormulaParticle);
			DRAVEVANHelper.SetTransformLossyScale (investigateParticle.transform, Vector3.one);
			investigateParticle.transform.position = _stoneTrans.position;
		}

		investigateParticle.SetActive (show);
		if (!show) {
			GameObject.Destroy (investigateParticle);
		}
	}

	void EnableFlyParticle(bool show)
	{
		if (show) {
			flyParticle = NGUITools.AddChild (_particleRoot, _formulaFlyParticle);
			DRAVEVANHelper.SetTransformLossyScale (flyParticle.transform, Vector3.one);
		}
		flyParticle.SetActive (show);
		if (!show) {
			GameObject.Destroy (flyParticle);
		}
	}

	void EnableBoomParticle(bool show)
	{
		if (show) {
			boomParticle = NGUITools.AddChild (_particleRoot, _gridFlashParticle);
			DRAVEVANHelper.SetTransformLossyScale (boomParticle.transform, Vector3.one);
		}
		boomParticle.SetActive (show);
		if (!show) {
			GameObject.Destroy (boomParticle);
		}
	}
   
	/// <summary>
	/// In investigate mode the chosen cell is remembered in decomposeFormulaCell for the exceed
	/// animation, and the box reports back through FormulaDecomposeComplete. Otherwise temporary
	/// cells open the decompose prefab in non-detail mode and regular cells open the detail prefab.
	/// </summary>
	void OnFormulaClick(FormulaCell formulaCell)
	{
		if (IsBeingInvestigate) {
			decomposeFormulaCell = formulaCell;
			var resName = formulaCell.isTmpGrid ? "UIPrefabs/FrontUI/AlchemyTmpFormulaDecompose" : "UIPrefabs/FrontUI/AlchemyFormulaDecompose";
			UIManager.ShowFrontMsgBox<AlchemyFormulaDetail>(resName, 
                delegate(AlchemyFormulaDetail ui) {
                    ui.ResetAlchemyFormulaDetail(formulaCell.formulaData.ID,false);
                    ui.OnFormulaDecomposeEvent += FormulaDecomposeComplete;
                });
		
		} else {
			if (_lock) {
				return;
			}
			var isDetail = !formulaCell.isTmpGrid;
			var resName = formulaCell.isTmpGrid ? "UIPrefabs/FrontUI/AlchemyTmpFormulaDecompose" : "UIPrefabs/FrontUI/AlchemyFormulaDetail";
			UIManager.ShowFrontMsgBox<AlchemyFormulaDetail>(resName, 
                delegate(AlchemyFormulaDetail ui) {
				ui.ResetAlchemyFormulaDetail(formulaCell.formulaData.ID, isDetail);
			});
		}
	}
	void OnReleaseGridClick(FormulaCell formulaCell)
	{
		if (_lock) {
			return;
		}
		if (IsBeingInvestigate) {
			return;
		}
		// The next slot to unlock is one past the current count, for example grid id 4 when three
		// slots are open, and its cost data fills the prompt.
		int curGridNum = GameLayer.AlchemySystem.gridNum + 1;
		AlchemyGridAddData gridData = GameLayer.AlchemySystem.GetAlchemyGridDataById (curGridNum);
		ItemData itemData = GameLayer.ItemSystem.GetItemData (gridData.costItem);
		string str = Localization.Format ("alchemy_open_grid_ask", gridData.costNum, Localization.Get (itemData.name),curGridNum);
		UIManager.ShowConfirmBox (str, UIConfirmBox.ButtonType.YESNO, delegate(UIConfirmBox.ResultID result) {
			if (result == UIConfirmBox.ResultID.YES) {
				// The cost is checked here against the clicked cell's grid data before any request
				// is sent; the request only runs when the resource count covers it.
				if (formulaCell.gridData.costNum >GameLayer.RoleSystem.buildingResCnt ) {
					UIManager.ShowConfirmBox (Localization.Get ("alchemy_open_grid_res_notenough_desc"), UIConfirmBox.ButtonType.YES, null,UIConfirmBox.ResultID.All);
					return;
				}
				GameLayer.AlchemySystem.UpgradeAlchemyGrid(delegate(bool suc) {
					if(suc){
						// On success the cell's release animation runs first, and the success
						// message and grid rebuild follow in its callback.
						formulaCell.OnGridRelease (delegate {
							UIManager.ShowConfirmBox (Localization.Format ("alchemy_formula_release_suc", GameLayer.AlchemySystem.gridNum), UIConfirmBox.ButtonType.YES, null,UIConfirmBox.ResultID.All);
							ResetAlchemyGridData();
						});

					}else{
						UIManager.ShowConfirmBox (Localization.Get ("alchemy_formula_release_failed"), UIConfirmBox.ButtonType.YES, null,UIConfirmBox.ResultID.All);
					}
				});
			}
		}, UIConfirmBox.ResultID.All, false, Localization.Get("btn_label_open"));
	}

	[ContextMenu("分解所有配方")]
	void ResolveAllForluma()
	{
	   ResloveFormula();
	}

	/// <summary>
	/// Decomposes formula[0], then calls itself from the callback while formulas remain, so
	/// requests run one at a time until the list is empty.
	/// </summary>
	void ResloveFormula(){
		var arr = GameLayer.AlchemySystem.formula;
		if (arr.Length == 0) {
			return;
		}
		GameLayer.AlchemySystem.DecomposeAlchemyFormula (arr[0], delegate(bool suc, int itemID, int itemNum) {
			var arr2 = GameLayer.AlchemySystem.formula;
			if(arr2.Length >0)
			{
				ResloveFormula();
			}
		},true);
	}

	public void OnInvestigateFomula()
	{
		System.Action action = delegate() {
			UIManager.ShowFrontMsgBox<UIFomulaInvestigate>("UIPrefabs/FrontUI/UIFormulaInvestigate", delegate(UIFomulaInvestigate formula) {
				formula.ShowFormulaInvestigate();
			});
		};

		if (_lock) {
			return;
		}
		action ();
	}

	public void OnAlchemyLvUp()
	{
		if (_lock) {
			return;
		}
		UIManager.ShowFrontMsgBox<AlchemyUpgradeMention> ("UIPrefabs/FrontUI/AlchemyUpgradeMention", delegate(AlchemyUpgradeMention ui) {
		
		});
	}

	public void OnAddAlchemyRes1()
	{
		if (_lock) {
			return;
		}
        RMBShopController.chargeType = RMBShopController.RechargeType.BuildingRes;
		UIManager.ShowRechargeShopBox ();
	}

	/// <summary>
	/// Counts the success entries, which sets where the first flown formula lands, and resets the
	/// running index before the animation starts.
	/// </summary>
	void OnFormulaInvestigateResult()
	{
		_lock = true;
		UIManager.ShowInteractionBlock (true);
		List<FormulaDevelopData> developList = GameLayer.AlchemySystem.curFormulaDevelopList;
		if (developList.Count == 0) {
			return;
		}
		_resultSucCnt = developList.Count (data => {
			var suc = data.m_nDevelopType == (int)Formula_Develop_Type.Develop_Success;
			return suc;
		});
		_resultIdx = 0;
		EnableFormulaInvestigateAnimation (true);
	}

	/// <summary>
	/// The 2.8 second delay lets the investigate particle play at the stone before the result
	/// sequence starts; the button stays disabled until OnRoleInfoSynced.
	/// </summary>
	void EnableFormulaInvestigateAnimation(bool show)
	{
		EnableInvestigateParticle (show);
		_button.Enable (false);
		if (show) {
			BootScript.Instance.DelayAction (delegate {
				AsyncExtensions.Start(ShowFormulaInvestigateResult(GameLayer.AlchemySystem.curFormulaDevelopList));
			}, 2.8f);
		}
	}

	/// <summary>
	/// Runs the entries one after another: each success flies, then waits 0.5 seconds, and exceed
	/// entries follow with no pause. Exceed entries are read at successList.Count + i, so the list
	/// is expected to hold every success before the exceed entries.
	/// </summary>
	IEnumerator<IAsync> ShowFormulaInvestigateResult(List<FormulaDevelopData> developList){
		var successList = developList.FindAll(data=>{
			return data.m_nDevelopType == (int)Formula_Develop_Type.Develop_Success;
		});
		foreach(var devData in successList){
			yield return new AsyncAction( ac => DevelopResult(devData, ac));
			yield return new AsyncAction( ac => BootScript.Instance.DelayAction(ac, 0.5f));
		}
		var devFailedLen = developList.FindAll(data=>{
			return data.m_nDevelopType == (int)Formula_Develop_Type.Develop_Exceed;
		}).Count;
		for(var i = 0; i < devFailedLen; ++i){
			var exceedData = developList[successList.Count+i];
            yield return new AsyncAction( (ac) =>  DevelopResult(exceedData, ac));
		}
	}

	void DevelopResult(FormulaDevelopData developData, System.Action action)
	{
		var result = developData.m_nDevelopType;
		var formulaID = developData.m_nFormulaID;
		AlchemyFormulaData formulaData = GameLayer.AlchemySystem.GetAlchemyFormulaDataById (developData.m_nFormulaID);
		ItemData itemData = GameLayer.ItemSystem.GetItemData (formulaData.scrollID);
		if (result == (int)Formula_Develop_Type.Develop_Success) {
			int totalFormulaNumWithTmp = GameLayer.AlchemySystem.tmpFormula==0?GameLayer.AlchemySystem.formula.Length:GameLayer.AlchemySystem.formula.Length + 1;
			// Same slot formula as endShow in ResetAlchemyGridData, so the flight lands on the
			// cell being revealed.
			var showGridIdx = totalFormulaNumWithTmp - _resultSucCnt + _resultIdx;
			var destTrans = _alchemyGridTrans.GetChild(showGridIdx);
			var panel = _alchemyGridTrans.GetComponentInParent<UIPanel>();

			Vector3 from = destTrans.localPosition;
			Vector3 to = destTrans.localPosition;
			// Checks a point half a cell below the slot's center and a quarter cell above it; only
			// when both lie inside the panel does the flight start at once, otherwise the panel
			// springs to the slot first.
			var offsetY = NGUIMath.CalculateRelativeWidgetBounds(destTrans, true).size.y / 2;
			from.y -= offsetY;
			to.y += offsetY / 2;
			from = destTrans.parent.TransformPoint(from);
			to = destTrans.parent.TransformPoint(to);
			var from_visible = panel.IsVisible(from);
			var to_visible = panel.IsVisible(to);
			if(from_visible && to_visible){
				FormulaFlyAction(destTrans, action);
			}else{
				DRAVEVANHelper.SpringPanelToTarget(panel, destTrans, 20, ()=> FormulaFlyAction(destTrans, action));
			}
		} else if(result == (int)Formula_Develop_Type.Develop_Exceed)  {
			ShowDevelopExceed(formulaID, ()=>{
				// Opening a new grid sends the formula to the slot just past the current grid
				// count, child index gridNum.
				if(openNewGrid){
					int newGridNum = GameLayer.AlchemySystem.gridNum + 1;
					Transform destTrans = _alchemyGridTrans.GetChild(newGridNum - 1);
					FormulaFlyAction(destTrans, action);
				}else{
					if(Deal == ExceedDeal.DecomposeOther){
						// If the decomposed cell is in the last formula position, it is just
						// hidden and reused as the target; otherwise later cells shift down one
						// slot and the formula flies to child formula.Length - 1, the last filled
						// position.
						if(decomposeFormulaCell.transform.GetSiblingIndex() >= GameLayer.AlchemySystem.formula.Length-1){
							decomposeFormulaCell.Appear(false);
							
							DRAVEVANHelper.SpringPanelToTarget(_alchemyGridTrans.GetComponentInParent<UIPanel>(), decomposeFormulaCell.transform, 20, ()=> FormulaFlyAction(decomposeFormulaCell.transform, action));
						}else{
							ShowGridMoveAction(decomposeFormulaCell, ()=>{
								int finalFormulaIdx = GameLayer.AlchemySystem.formula.Length + 1;
								Transform mTrans = _alchemyGridTrans.GetChild(finalFormulaIdx - 2);

								DRAVEVANHelper.SpringPanelToTarget(_alchemyGridTrans.GetComponentInParent<UIPanel>(), mTrans, 20, ()=> FormulaFlyAction(mTrans, action));
							});
						}

					}else{
						action.Invoke();
					}
				}
			});
		}
	}

	/// <summary>
	/// Tweens a new fly particle in world space from the stone to the target. On finish it swaps in
	/// a flash at the target, continues the sequence after 0.05 seconds and removes the flash after
	/// 0.7 seconds.
	/// </summary>
	void FormulaFlyAction(Transform destTrans,System.Action action){
		EnableFlyParticle (true);
		var tween = flyParticle.GetComponent<TweenPosition> ();
		tween.worldSpace = true;
		tween.from = _stoneTrans.position;
		tween.to = destTrans.position;

		tween.SetOnFinished (delegate {
			EnableFlyParticle (false);
			EnableBoomParticle (true);
			boomParticle.transform.position = destTrans.position;
			BootScript.Instance.DelayAction(() => action.Invoke(), 0.05f);
			BootScript.Instance.DelayAction(()=>EnableBoomParticle (false), 0.7f);
		});
		tween.PlayForward ();
	}

	/// <summary>
	/// The exceed box gets the continuation as its callback, so the rest of the exceed flow waits
	/// for that box.
	/// </summary>
	void ShowDevelopExceed(int formulaId, System.Action action)
	{
		UIManager.ShowFrontMsgBox<AlchemyFormulaDetail> ("UIPrefabs/FrontUI/AlchemyFormulaExceed", delegate(AlchemyFormulaDetail ui) {
			ui.ResetAlchemyFormulaDetail(formulaId, false);
			ui.ResetCallBack(action);
		});
	}

	public void SwitchToFormulaInvestigate(System.Action _action)
	{
		_gridMask.gameObject.SetActive (true);
		this.action = _action;
	}

	public System.Action action;
	private FormulaCell decomposeFormulaCell;
	/// <summary>
	/// Runs only when SwitchToFormulaInvestigate stored a callback: the mask is hidden either way,
	/// the callback runs only on success, and it is then cleared so it cannot fire twice.
	/// </summary>
	void FormulaDecomposeComplete(bool suc)
	{
		if (this.action != null) {
			_gridMask.gameObject.SetActive (false);
			if (suc) {
				this.action ();
			}
			this.action = null;
		}

	}
	/// <summary>
	/// Moves each later cell's formula container onto the position of the cell before it, walking
	/// down from the last formula. With idx 1 and four formulas, cells 3 and 2 take the spots of 2
	/// and 1. The continuation then runs after 0.2 seconds.
	/// </summary>
	void ShowGridMoveAction(FormulaCell formulaCell, System.Action action)
	{
		var idx = formulaCell.transform.GetSiblingIndex();
		var endIdx = GameLayer.AlchemySystem.formula.Length - 1;
        for (int i = endIdx; i > idx; i--)
        {
            FormulaCell curCell = _alchemyGridTrans.GetChild(i).GetComponent<FormulaCell>();
            FormulaCell parentCell = _alchemyGridTrans.GetChild(i - 1).GetComponent<FormulaCell>();
            curCell._formulaContainer.transform.position = parentCell._formulaContainer.transform.position;
        }
		formulaCell.Appear(false);
		BootScript.Instance.DelayAction(action, 0.2f);
	}

	/// <summary>
	/// Ends the investigate sequence by rebuilding every view from synced data, then enabling the
	/// button and clearing _lock.
	/// </summary>
	protected override void OnRoleInfoSynced()
	{
		ResetBuildingRes ();
		ResetBuildingRes2 ();
		ResetAlchemyData ();
		ResetAlchemyGridData ();
		_button.Enable(true);
		_lock = false;
	}

	void OnDetailBoxClosed()
	{
		// The Unity null check skips the guide when the button has been destroyed.
		if (!_button) {
			return;
		}
		GameLayer.GuideSystem.ShowGuide(33, 2, _button.button.gameObject);
	}
	void OnResultBoxClosed()
	{
		// Unlike the grid rebuild, this stops at the first qualifying cell, so step 31 points at
		// one cell.
		if(GameLayer.GuideSystem.IsCurrentGuideStep(31,0))
		{
			for (int i = 0; i < _alchemyGridTrans.childCount; i++) {
				FormulaCell cell = _alchemyGridTrans.GetChild(i).GetComponent<FormulaCell>();
				if (cell && cell.formulaData!=null) {
					if (GameLayer.GuideSystem.CheckAlchemyFormulaCondition(cell.formulaData.ID)) {
						GameLayer.GuideSystem.ShowGuide(31, 0, cell.gameObject);
						break;
					}
				}
			}
		}
	}
    #endregion
}

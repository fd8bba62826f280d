/*
 * Keeps several NGUI scroll views moving together as parallax layers. Dragging the foreground view
 * springs the target view and the other layers to positions scaled from it, and dragging the
 * target view springs every layer to the target's position scaled by bgMoveRate and each layer's
 * factor. bgMove is set by whichever view's drag starts, and both onClipMove handlers check it so
 * only one side leads. Start must run before any drag, because it scales the factors and reads
 * cellWidth from a parent PVE or PVP screen. Child cells of both views also play drag start and
 * end sounds.
 */
using UnityEngine;
using System;

public class BgScrollViewManager : MonoBehaviour
{
	const int width = 640;//固定的长度
	public UIScrollView[] moveScrollview;
	public float[] moveSpeedFactors;//目标宽度为background的偏移缩放倍数
	public UIScrollView targetScrollView;
	public UIScrollView forwardScrollview;
	public int maxWidth;
	
	public float scrollBGWidth;//前景的背景宽度
	float cellWidth;
	float bgMoveRate;
	PVEPeriodUI pveRoot;
	PVPPlayUI pvpRoot;
		
	/// <summary>
	/// True while the foreground view leads the scroll, false while the target view leads.
	/// </summary>
	public bool bgMove = false;
	
	private Vector3 lastPos;	
	
	void Start()
	{
		scrollBGWidth = forwardScrollview.GetComponent<UIGrid>().cellWidth;
		for (int i = 1; i < moveSpeedFactors.Length; i++)
		{
			// Index 0 is left unscaled. For example, with maxWidth 1280 and scrollBGWidth 640, a
			// factor of 0.5 becomes 1.0.
			moveSpeedFactors[i] *= (maxWidth / (float)scrollBGWidth);
		}
		pveRoot = GetComponentInParent<PVEPeriodUI>();
		pvpRoot = GetComponentInParent<PVPPlayUI>();
		targetScrollView.panel.onClipMove +=MoveAllPanel;
		forwardScrollview.panel.onClipMove += BGScroll;
		
		forwardScrollview.onDragStarted = delegate 
		{
			bgMove = true;
		};
		targetScrollView.onDragStarted = delegate
		{
			bgMove = false;
		};
		// One of the two parent screens must exist, and the PVE screen wins if both do.
		cellWidth = pveRoot == null ? pvpRoot.cellWidth : pveRoot.cellWidth;
		// For example, scrollBGWidth 640 and cellWidth 320 give a rate of 2, so a target offset of
		// 10 maps to 20 before the layer factor is applied.
		bgMoveRate = scrollBGWidth / (float)cellWidth;
		
		foreach (Transform item in forwardScrollview.transform)
		{
			UIEventListener.Get(item.gameObject).onDragStart += delegate{
				OnDragStartSound();
			};
			UIEventListener.Get(item.gameObject).onDragEnd += delegate{
				OnDragFinishedSound();
			};
		}
		foreach (Transform item in targetScrollView.transform.GetChild(0))
		{
			UIEventListener.Get(item.gameObject).onDragStart += delegate{
				OnDragStartSound();
			};
			UIEventListener.Get(item.gameObject).onDragEnd += delegate {
				OnDragFinishedSound();
			};
		}
	}
	void OnDragStartSound()
	{
		AudioManager.Instance.PlayEffect(AudioGame.Instance.effectPVEDragStart);
	}
	void OnDragFinishedSound()
	{
		AudioManager.Instance.PlayEffect(AudioGame.Instance.effectPVEDragFinished);
	}
	
	void Awake()
	{
	}

	/// <summary>
	/// Editor helper that works on a copy of the factors, so the runtime array is not scaled twice.
	/// updateIndex also advances on the foreground view, so it always equals the view's index in
	/// moveScrollview.
	/// </summary>
	[ContextMenu("Init grid")]
	void InitScrollView()
	{
		scrollBGWidth = forwardScrollview.GetComponent<UIGrid>().cellWidth;
		float[] updateMoveSpeedFactors = new float[moveSpeedFactors.Length];
		Array.Copy(moveSpeedFactors, updateMoveSpeedFactors, moveSpeedFactors.Length);
		
		for (int i = 1; i < updateMoveSpeedFactors.Length; i++)
		{
			updateMoveSpeedFactors[i] *= (maxWidth / (float)scrollBGWidth);
		}
		
		float cellWidth = forwardScrollview.GetComponent<UIGrid>().cellWidth;
		
		int updateIndex = 0;
		foreach (UIScrollView scrollView in moveScrollview)
		{
			if (scrollView != forwardScrollview)
			{
				UIGrid grid = scrollView.GetComponent<UIGrid>();
				grid.cellWidth = cellWidth * updateMoveSpeedFactors[updateIndex];
				grid.Reposition();
				updateIndex += 1;
			}
			else
			{
				updateIndex += 1;
			}
		}
		
	}
	
	private void BGScroll(UIPanel panel)
	{
		if (bgMove)
		{
			UpdatePaneloByBGScroll();
		}
		
	}
		
	void UpdatePaneloByBGScroll()
	{
		var currentPos = forwardScrollview.panel.cachedTransform.localPosition;
		
		lastPos = currentPos;
		
		// Maps the foreground position back to the target's scale, the inverse of bgMoveRate. When
		// the spring finishes, the target's drag-finished and stopped-moving callbacks run as if
		// the user had dragged the target.
		SpringPanel.Begin(targetScrollView.gameObject, currentPos * cellWidth / scrollBGWidth, 8f).onFinished = delegate{
			targetScrollView.onDragFinished();
			targetScrollView.onStoppedMoving();
		};
		
		for (int i = 0, count = moveScrollview.Length; i < count; ++i)
		{
			if (moveScrollview[i] != forwardScrollview)
			{
				SpringPanel.Begin(moveScrollview[i].gameObject, currentPos * moveSpeedFactors[i], 8f);
			}
		}
	}
	
	void MoveAllPanel(UIPanel targetPanel)
	{
		// Springing the target from UpdatePaneloByBGScroll fires this handler too, so this early
		// return stops the target from pushing the layers back.
		if (bgMove)
		{
			return;
		}
		var targetPos = targetPanel.cachedTransform.localPosition;
		
		for (int i = 0, count = moveScrollview.Length; i < count; ++i)
		{
			var rate = bgMoveRate * moveSpeedFactors[i] ;
			SpringPanel.Begin(moveScrollview[i].gameObject, targetPos * rate, 8f);
		}
		
	}
}

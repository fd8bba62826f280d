/*
 * Sets a child UITable's horizontal padding so its columns fill this object's UIWidget or UIPanel
 * width, when _timing says or from the context menu.
 */
using UnityEngine;

public class ResetTablePaddingX : MonoBehaviour 
{
	public enum Timing
	{
		OnEnable,
		OnStart,
	}
	
	public Timing _timing = Timing.OnEnable;
	
	void Start()
	{
		if (_timing == Timing.OnStart) Reset();
	}

	void OnEnable()
	{
		if (_timing == Timing.OnEnable) Reset();
	}

	[ContextMenu("Execute")]
	public void Reset()
	{
		UITable table = GetComponentInChildren<UITable>();
		if( table == null ) return;
		
		if (table.transform.childCount == 0) return;
		
		float width;
		UIWidget widget = GetComponent<UIWidget>();
		if( widget == null )
		{
			UIPanel panel = GetComponent<UIPanel>();
			if( panel != null )
			{
				width = panel.width;
			}
			else{
				return;
			}
		}
		else{
			width = widget.width;
		}
		
		Transform item = table.transform.GetChild(0);
		Bounds bg = NGUIMath.CalculateRelativeWidgetBounds(item);
		// Example: width 600, 3 columns and a first item 150 wide give (200 - 150) / 2 = 25 on
		// each side.
		float padX = (width / table.columns - bg.size.x) / 2;
		table.padding.x = padX;

		table.repositionNow = true;
	}
}

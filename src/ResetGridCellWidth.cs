/*
 * Spreads a child UIGrid's cells so that maxPerLine items fill this object's UIWidget or UIPanel
 * size, run on enable or start as _timing chooses, or from the context menu.
 */
using UnityEngine;

public class ResetGridCellWidth : MonoBehaviour 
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
		UIGrid grid = GetComponentInChildren<UIGrid>();
		if (grid == null || grid.arrangement == UIGrid.Arrangement.CellSnap) return;
		
		if (grid.transform.childCount == 0) return;
		
		float width = 0f;
		UIWidget widget = GetComponent<UIWidget>();
		if( widget != null )
		{
			if(grid.arrangement == UIGrid.Arrangement.Horizontal){
				width = widget.width;
			}
			else{
				width = widget.height;
			}
		}
		else{
			UIPanel panel = GetComponent<UIPanel>();
			if( panel != null )
			{
				if( grid.arrangement == UIGrid.Arrangement.Horizontal ){
					width = panel.width;
				}
				else{
					width = panel.height;
				}
			}
			else{
				return;
			}
		}
		
		// Only the first child is measured. Example: extent 400, item 100 and maxPerLine 4 give
		// (400 - 100) / 3 = 100 between item positions.
		Transform item = grid.transform.GetChild(0);
		Bounds bg = NGUIMath.CalculateRelativeWidgetBounds(item);
		if( grid.arrangement == UIGrid.Arrangement.Horizontal ){
			grid.cellWidth = (width - bg.size.x) / (grid.maxPerLine - 1);
		}
		else{
			grid.cellHeight = (width - bg.size.y) / (grid.maxPerLine - 1);
		}
		
		// Flags the grid to lay out its children again with the new spacing.
		grid.repositionNow = true;
	}
}

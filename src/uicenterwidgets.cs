/*
 * Moves this transform so the bounds of its widgets are centered on the parent's origin along the
 * chosen axes, at Start and, if enabled, every frame.
 */
using UnityEngine;

public class UICenterWidgets : MonoBehaviour
{
	public bool _centerHorizontal = true;
	public bool _centerVertical = true;
	public bool _recenterInUpdate = true;
	
	[ContextMenu("Center")]
	public void Center()
	{
		Transform _cachedTran = transform;
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_cachedTran);
		Vector3 center = bounds.center;
		if (!_centerHorizontal) center.x = 0f;
		if (!_centerVertical) center.y = 0f;
		
		// Shifting by -(center + localPosition) leaves the transform at -center. Example:
		// localPosition x 10 and bounds center x 5 give a bias of -15, so the new x is -5.
		Vector3 localBias = center + _cachedTran.localPosition;
		localBias.z = 0f;
		localBias.x = _centerHorizontal ? -localBias.x : 0f;
		localBias.y = _centerVertical ? -localBias.y : 0f;
		
		_cachedTran.localPosition += localBias;
	}
	
	void Start()
	{
		Center();
	}
	
	void Update()
	{
		if(_recenterInUpdate)
		{
			Center();
		}
	}
}

/*
 * Keeps this object's widgets inside a full-screen rectangle centered on the camera, and pushes
 * the object back in each LateUpdate when its bounds stick out. The camera, a conversion matrix
 * and the rectangle are cached once in Start.
 */
using UnityEngine;

public class UIConstrain : MonoBehaviour
{
	private Camera _camera;
	private Transform _cameraTran;
	private Transform _cachedTran;
	
	private Rect _screenRect;
	private Matrix4x4 _matrix;

	void Start()
	{
		_camera = NGUITools.FindCameraForLayer(gameObject.layer);
		_cameraTran = _camera.transform;
		_cachedTran = transform;
		
		_matrix = _cameraTran.localToWorldMatrix * _cachedTran.worldToLocalMatrix;
		
		UIRoot _uiRoot = transform.GetComponentInParent<UIRoot>();
		Vector2 _screenRes = Assets.Core.Helper.DRAVEVANHelper.GetFullScreenSize(_uiRoot, true);
		_screenRect = new Rect(0.0f, 0.0f, _screenRes.x, _screenRes.y);
		// Recenters the rectangle on zero: a 1280 by 720 screen gives min (-640,-360) and max
		// (640,360).
		_screenRect.center = Vector2.zero;
	}

	void LateUpdate()
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_cameraTran, _cachedTran);
		
		// The offset is zero when the bounds already fit, and then no move happens.
		Vector3 vec = NGUIMath.ConstrainRect(bounds.min, bounds.max, _screenRect.min, _screenRect.max);
		if (vec != Vector3.zero)
		{
			Vector3 neededDelta = _cachedTran.localPosition;
			neededDelta += _matrix.MultiplyVector(vec);

			_cachedTran.localPosition = neededDelta;
		}
	}
}

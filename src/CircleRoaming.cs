using UnityEngine;

/// <summary>
/// 旋转小球工具
/// </summary>
public class CircleRoaming : MonoBehaviour
{
	public Transform _target;

	/// <summary>
	/// 相对目标的位置
	/// </summary>
	public Vector3 _targetPoint;

	/// <summary>
	/// 位置信息是否使用世界坐标，否则为相对坐标
	/// </summary>
	public bool _worldSpace;

	/// <summary>
	/// 是否随着小球旋转
	/// </summary>
	public bool _roamRotation;

	private Transform _transform;

	/// <summary>
	/// 角速度
	/// </summary>
	public float _roamingSpeed = 500f;

	/// <summary>
	/// Turns around the target by _roamingSpeed degrees per second on the Z axis, using unscaled
	/// time so it keeps moving while the game is paused.
	/// </summary>
	void Update ()
	{
		if (!_transform) {

			_transform = transform;
		}
		Vector3 targetPosition;
		if (!_worldSpace) {

			// A target Transform uses its world position; a point with no target goes
			// through the parent's TransformPoint.
			targetPosition = _target ? _target.position : (_transform.parent ? _transform.parent.TransformPoint (_targetPoint) : _targetPoint);
		} else {
			
			targetPosition = _target ? _target.position : _targetPoint;
		}

		// RotateAround also turns the object, so its rotation is saved and restored when it should
		// not turn with the orbit.
		if (!_roamRotation) {
			Quaternion quaternion = _transform.rotation;
			_transform.RotateAround (targetPosition, Vector3.back, _roamingSpeed * Time.unscaledDeltaTime);
			_transform.rotation = quaternion;
		} else {
			_transform.RotateAround (targetPosition, Vector3.back, _roamingSpeed * Time.unscaledDeltaTime);
		}
	}
}

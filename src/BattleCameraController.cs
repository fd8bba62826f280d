/*
 * Moves the attached camera smoothly toward one of several poses, chosen by a small state machine.
 * The public methods only set the state. Each frame, Update picks the target pose for that state
 * and eases the camera toward it through LerpToTarget. The top pose is captured once in Start and
 * is where Default returns. After arrival the state becomes Stop, and the camera holds still until
 * a public call chooses a new state.
 */
using UnityEngine;

public class BattleCameraController : MonoBehaviour {
	/// <summary>
	/// A player fighter's slot in its team (positionInTeam).
	/// </summary>
	public enum CameraPos
	{
		Left,
		Mid,
		Right
	}

	/// <summary>
	/// Stop has no branch in Update, so the camera rests there until a public method sets another
	/// state.
	/// </summary>
	private enum State
	{
		Default,
		SkillMoving,
		WaitingLeft,
		WaitingMid,
		WaitingRight,
		Roaming,
		LeftTop,
		RightTop,
		SelectingHero,
		Stop
	};

	private struct CameraInfo
	{
		public Quaternion rot;
		public Vector3 pos;
	};
	
	public Quaternion backRot;
	public Vector3 backPos;

	public Transform selectingHeroTarget;

	public Transform roamingTarget;
	public Transform leftTarget;
	public Transform midTarget;	
	public Transform rightTarget;
	public Transform leftTopTarget;
	public Transform rightTopTarget;

	public float cameraSpeed = 0.2f;

	public bool isUsingBackCamera = true;

	private Camera _camera;
	private Transform _transTop;
	
	private Transform _currentStartTrans;
	private Transform _target;
	private State _state = State.Default;

	private CameraInfo _topCamera;
	private CameraInfo _BackCamera;
	
	/// <summary>
	/// Does nothing when isUsingBackCamera is false. Otherwise Update follows the character
	/// transform's live pose each frame at cameraSpeed * 0.3, so the camera ends on the character's
	/// own position and rotation.
	/// </summary>
	public void FromTopToCharacterBack(Transform charTrans)
	{
		if (isUsingBackCamera) {
			_state = State.SkillMoving;
			_BackCamera.rot = charTrans.rotation;
			_BackCamera.pos = charTrans.position;
			_characterTrans = charTrans;
		}
	}
	
	public void WaitLeft() {
		_state = State.WaitingLeft;
	}
	public void WaitMid() {
		_state = State.WaitingMid;
	}

	public void WaitRight() {
		_state = State.WaitingRight;
	}
	public void LeftTop() {
		_state = State.LeftTop;
	}

	public void RightTop() {
		_state = State.RightTop;
	}
	public void StartRoaming() {
	}

	public void EndRoaming() {
		_state = State.Default;
	}
	
	public void RecoverToTop() {
		_state = State.Default;

	}
	
	public void StartSelectingHero() {
		_state = State.SelectingHero;
	}
	
	/// <summary>
	/// Records the starting pose as the top view that Default eases back to.
	/// </summary>
	void Start()
	{
		_camera = camera;
		_topCamera.rot = transform.rotation;
		_topCamera.pos = transform.position;
	}
	
	/// <summary>
	/// Returns true while either rotation or position is still farther than 0.01 from the
	/// target; once both are within it, this returns false and Update switches to Stop.
	/// </summary>
	private bool LerpToTarget(Quaternion rot, Vector3 pos, float speed)
	{
		bool ret = true;
		if (Vector3.Distance(transform.rotation.eulerAngles , rot.eulerAngles )> 0.01f) {
			transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * speed);
			ret = true;
		} else {
			ret = false;
		}
		if (Vector3.Distance(transform.position,pos) > 0.01f)
		{
			// Each frame closes the fraction deltaTime * speed of the remaining gap, which gives
			// an ease-out. At speed 0.6 and deltaTime 0.02, the camera covers 1.2% of the way per
			// frame, so it slows as it nears the target.
			transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * speed);
			ret = true;
		}
		else {
			ret &= true;
		}				
		return ret;
	}

	private Transform _characterTrans;
	// Update is called once per frame
	void Update () {
		
		bool isTrans = true;
		if (_state == State.SkillMoving) {
			// Relies on _characterTrans, which only FromTopToCharacterBack assigns.
			isTrans = LerpToTarget(_characterTrans.rotation, _characterTrans.position, cameraSpeed * 0.3f);
		} else if (_state == State.Default) {
			isTrans = LerpToTarget(_topCamera.rot, _topCamera.pos, cameraSpeed);
		} else if (_state == State.Roaming) {
			isTrans = LerpToTarget(_characterTrans.rotation, _characterTrans.position, cameraSpeed);
		}
		else if (_state == State.WaitingRight) {
			// The waiting, top and hero-selection poses move at three times cameraSpeed, so the
			// default 0.2 becomes 0.6.
			isTrans = LerpToTarget(rightTarget.rotation, rightTarget.position, cameraSpeed * 3.0f);
		} else if (_state == State.WaitingLeft) {
			isTrans = LerpToTarget(leftTarget.rotation, leftTarget.position, cameraSpeed * 3.0f);
		} else if (_state == State.WaitingMid) {
			isTrans = LerpToTarget(midTarget.rotation, midTarget.position, cameraSpeed * 3.0f);
		} else if (_state == State.LeftTop) {
			isTrans = LerpToTarget(leftTopTarget.rotation, leftTopTarget.position, cameraSpeed * 3.0f);
		} else if (_state == State.RightTop) {
			isTrans = LerpToTarget(rightTopTarget.rotation, rightTopTarget.position, cameraSpeed * 3.0f);
		} else if (_state == State.SelectingHero) {
			isTrans = LerpToTarget(selectingHeroTarget.rotation, selectingHeroTarget.position, cameraSpeed * 3.0f);
		}

		if (!isTrans)
			_state = State.Stop;
	}
}

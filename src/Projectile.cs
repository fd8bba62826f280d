/*
 * Moves a skill projectile in a straight line toward a target Transform and raises hitTargetEvent
 * when it gets there. Init must run before Start, since PrepareFire reads the SkillEffectContext
 * and Fire uses the cached _transform. Either one copy is spawned and fired per context target, or
 * the projectile fires itself; FixedUpdate then steps it along a fixed direction.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public delegate void OnHitTarget();

	// Projectile Params
	public AnimationCurve	speedCurve;
	public float			speed = 1.0f;
	public bool				isInWorld = true;
	public bool				isKilledWhenHit = true;
	public bool				isProjectToAll;

	public OnHitTarget hitTargetEvent;

	public enum speedSwitcher {
		UseSpeed,
		UseCurve
	}
	public speedSwitcher _speedSwitcher = speedSwitcher.UseSpeed;

	// Projectile state params
	public Transform _target;
	public bool _isFired = false;
	private float _time;
	public Transform _transform;
	private bool _isChild;
	public SkillEffectContext _context;

	Vector3 _dir;

	public void Init(SkillEffectContext ctx)
	{
		_transform = transform;
		_context = ctx;
	}

	void Start()
	{
		PrepareFire();
	}

	/// <summary>
	/// Prepares to fire.
	/// 准备开火(用于实例化目标)
	/// </summary>
	public void PrepareFire()
	{
		// With exactly one target the projectile fires itself; otherwise each clone gets
		// isProjectToAll false and _isChild true, so its own Start neither fans out nor refires.
		if (isProjectToAll && _context.targetsTransforms.Count != 1)
		{
			foreach (var _target in _context.targetsTransforms)
			{
				GameObject _child = Instantiate(this.gameObject) as GameObject;
				Projectile tempPrj = _child.GetComponent<Projectile>();
				tempPrj.Init(_context);
				tempPrj.isProjectToAll = false;
				tempPrj._isChild = true;
				if (!isInWorld)
				{
					_child.transform.parent = this.gameObject.transform.parent;
				}
				else
				{
					_child.transform.parent = null;
				}
				_child.transform.position = this.gameObject.transform.position;
				tempPrj.Fire(_target);
			}
			Clear();
		}
		else if (!_isChild)
		{
			if (isInWorld)
			{
				transform.parent = null;
			}
			Fire(_context.indicatedTargetTransform);
		}
	}

	/// <summary>
	/// Fire the specified target.
	/// 开火
	/// </summary>
	/// <param name="target">Target.</param>
	public virtual void Fire(Transform target)
	{
		_isFired = true;
		_time = 0.0f;

		_target = target;
		_transform.LookAt(_target);

		_dir = (_target.position - _transform.position).normalized;

	}

	/// <summary>
	/// Collisions with target.
	/// </summary>
	public void OnCollisionWithTarget()
	{
		if (hitTargetEvent != null)
		{
			hitTargetEvent();
		}
		Clear();
	}

	/// <summary>
	/// Clear all the data.
	/// </summary>
	void Clear()
	{
		if (isKilledWhenHit)
		{
			gameObject.SetActive(false);
			DestroyObject(gameObject);
		}
	}

	void FixedUpdate()
	{
		if (_isFired)
		{
			if (_target)
			{
				Vector3 sign = _target.position - _transform.position;
				// A negative dot product means the target now lies behind the fired direction, so
				// it has been passed and counts as a hit.
				if (Vector3.Dot(sign, _dir) < 0)
				{
					_isFired = false;
					OnCollisionWithTarget();
				}

				// dt is a distance per physics step, not per second; UseCurve samples speedCurve
				// at the elapsed time unless the curve has no keys.
				float dt = speed;
				if (_speedSwitcher == speedSwitcher.UseCurve)
				{
					if (speedCurve != null && speedCurve.length != 0)
					{
						dt = speedCurve.Evaluate(_time);
					}
				}

				_transform.position += _dir * dt;
				_time += Time.deltaTime;
			}
			else
			{
				_isFired = false;
				Clear();
			}
		}
	}


}

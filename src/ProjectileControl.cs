/*
 * Draws a laser beam from this object to its target instead of flying there: Fire builds a child
 * mesh and turns child particle systems toward the target, and Update rebuilds the beam each
 * frame. Its alpha follows alphaCurve, and once its lifetime runs out the hit is reported and the
 * object destroyed.
 */
using UnityEngine;

/// <summary>
/// Projectile control.
/// </summary>
public class ProjectileControl : Projectile {
	
	// Laser Parameters
	public AnimationCurve	alphaCurve;
	public Shader			laserShader;
	public Texture			laserTex;

	public float			speedX = 4.0f;
	public float			speedY = 0.0f;
	public float			destroyTime = 0.0f;
	public float			laserWidth = 1.0f;

	// About the Laser state params
	private Transform _laser;

	float _timeElapse = 0.0f;
	float _timeWentX = 0.0f;
	float _timeWentY = 0.0f;

	void Awake()
	{
		if (laserShader == null) {
			laserShader = Shader.Find ("Particles/Additive");
		}
	}

	void Start () {
		PrepareFire();
		CreateAnimationCurve();
	}
	
	/// <summary>
	/// Vector3.Angle is unsigned, so the sign comes from the world x of the target direction: a
	/// target at negative x turns every child particle system the other way about its local up
	/// axis.
	/// </summary>
	void CalculateAngler()
	{
		Vector3 dir1 = _target.position - transform.position;
		Vector3 dir2 = transform.forward;
		float angle = Vector3.Angle(dir1, dir2);
		
		ParticleSystem[] m_arrPS = transform.GetComponentsInChildren<ParticleSystem>();
		int m_iPSCount = m_arrPS.Length;
		
		angle = (dir1.x < 0)? -angle : angle;
		
		for(int i = 0;i < m_iPSCount;i++)
		{
			m_arrPS[i].transform.Rotate(Vector3.up, angle, Space.Self);
		}
	}
	
	void CreateAnimationCurve()
	{
		float dur;
		if ( destroyTime != 0.0f ) {
			dur = destroyTime;
		} else {
			dur = 1.0f;
		}
		alphaCurve = new AnimationCurve();
		// Set up a nice open and close animation curve for the trail - you don't have to do it this way, just an example!
		float slope = 1.0f / (dur / 2.0f);
		alphaCurve.AddKey(new Keyframe(0.0f, 0.0f, 0.0f, slope));
		alphaCurve.AddKey(new Keyframe(dur / 2.0f, 1.0f, 0.0f, 0.0f));
		alphaCurve.AddKey(new Keyframe(dur, 0.0f, 0.0f, slope));
	}

    /// <summary>
    /// _dir stays zero here, so the inherited FixedUpdate neither moves the object nor detects a
    /// pass; the beam ends only through its lifetime check in BuildLaser.
    /// </summary>
    public override void Fire(Transform target)
	{
		_target = target;

		CreateLaser();

		CalculateAngler();

		_isFired = true;
	}
	
	/// <summary>
	/// The beam is a child at local origin with its own new Mesh and Material, so tint and texture
	/// offset are per projectile; the mesh is dynamic because BuildLaser rewrites it each frame.
	/// </summary>
	void CreateLaser()
	{
		GameObject lb = new GameObject("laser");
		lb.transform.parent = _transform;
		lb.transform.localPosition = Vector3.zero;
		lb.transform.localRotation = Quaternion.identity;
		
		MeshFilter      mf  = lb.AddComponent<MeshFilter>();
		mf.sharedMesh       = new Mesh();
		mf.sharedMesh.MarkDynamic();
		
		MeshRenderer mr     = lb.AddComponent<MeshRenderer>();
		mr.sharedMaterial   = new Material(laserShader);
		mr.sharedMaterial.mainTexture = laserTex;
		
		_laser              = lb.transform;
		
		BuildLaser();
	}
	
	void UpdateMotion()
	{
		// Keep the lifetime going
		_timeElapse += Time.deltaTime;
		// Scroll the texture along as time goes on
		_timeWentX += Time.deltaTime * speedX;
		_timeWentY += Time.deltaTime * speedY;
		
		BuildLaser();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (_isFired && _laser != null) {
			UpdateMotion ();
		}
	}

	/// <summary>
	/// Two crossed quads run from this position to the target, one widened along world y and one
	/// along world x by half laserWidth each way; they are built in world space and converted to
	/// this transform's local space.
	/// </summary>
	void BuildLaser()
	{
		Mesh	mesh    = _laser.GetComponent<MeshFilter>().sharedMesh;
		
		Vector3 start   = transform.position;
		Vector3 end     = _target.position;
		
		Matrix4x4 wtl   = transform.worldToLocalMatrix;
		
		Vector3[] vs    = new Vector3[8];
		vs[0].Set(start.x, start.y - laserWidth / 2.0f, start.z);
		vs[1].Set(end.x, end.y - laserWidth / 2.0f, end.z);
		vs[2].Set(end.x, end.y + laserWidth / 2.0f, end.z);
		vs[3].Set(start.x, start.y + laserWidth / 2.0f, start.z);
		vs[4].Set(start.x - laserWidth / 2.0f, start.y, start.z);
		vs[5].Set(end.x - laserWidth / 2.0f, end.y, end.z);
		vs[6].Set(end.x + laserWidth / 2.0f, end.y, end.z);
		vs[7].Set(start.x + laserWidth / 2.0f, start.y, start.z);
		
		for (int i = 0; i < vs.Length; i++) {
			vs[i] = wtl.MultiplyPoint3x4(vs[i]);
		}
		Vector2[] v2 = new Vector2[8];
		v2[0] = new Vector2(0.0f,   0.0f);
		v2[1] = new Vector2(1.0f,   0.0f);
		v2[2] = new Vector2(1.0f,   1.0f);
		v2[3] = new Vector2(0.0f,   1.0f);
		v2[4] = new Vector2(0.0f,   0.0f);
		v2[5] = new Vector2(1.0f,   0.0f);
		v2[6] = new Vector2(1.0f,   1.0f);
		v2[7] = new Vector2(0.0f,   1.0f);
		
		
		mesh.vertices = vs;
		mesh.uv = v2;
		mesh.triangles = new int[] { 0, 3, 2, 0, 2, 1, 4, 7, 6, 4, 6, 5 };
		
		MeshRenderer    mr  = _laser.GetComponent<MeshRenderer>();
		
		Vector3         delta   = _target.position - _laser.position;
		// U repeats once per beam length over width, divided by the texture aspect: length 8,
		// width 1 and a 256x64 texture give 8 / 1 / 4 = 2 repeats. The offset scrolls by the
		// accumulated speedX and speedY.
		mr.sharedMaterial.mainTextureScale  = new Vector2(delta.magnitude / laserWidth / ((float)laserTex.width / laserTex.height), 1.0f);
		mr.sharedMaterial.mainTextureOffset = new Vector2(-_timeWentX, -_timeWentY);
		
		// Set the color with the animation curve
		Color newCol        = mr.sharedMaterial.GetColor("_TintColor");
		newCol.a            = alphaCurve.Evaluate(_timeElapse);
		mr.sharedMaterial.SetColor("_TintColor", newCol);
		
		if ((destroyTime > 0 && _timeElapse > destroyTime) || (destroyTime == 0 && _timeElapse > 1.0f)) {
				OnCollisionWithTarget();
				GameObject.DestroyImmediate(this.transform.gameObject);
		}
	}
}

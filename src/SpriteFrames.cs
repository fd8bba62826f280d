/*
 * Plays a sprite-sheet animation on a unit quad lying in the XZ plane. Whenever 1/fps seconds of
 * real time have passed, it points the quad's four UVs at the next tile of a tiles.x by tiles.y
 * grid. Awake makes sure a renderer and filter exist and hides the renderer, and OnEnable builds
 * the quad. Update then draws frames, shows the renderer on the first drawn frame and, when loop
 * is nonzero, disables itself after that many full cycles.
 */
using UnityEngine;

#pragma warning disable 168
#pragma warning disable 219
[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class SpriteFrames : MonoBehaviour
{	
	public Vector2 tiles = new Vector2(1, 1);
	public float fps = 30.0f;
	public int multiply = 1;//1倍,2倍贴图
	public float delay = 0;//第一帧的额外延迟
	public int loop = 0;//循环次数

	private MeshFilter _meshFilter;
	private MeshRenderer _meshRenderer;
	
	private int _index;
	private float _lastRefreshTime;
    private Vector2[] _uv;
	void Awake ()
	{
		_meshRenderer = GetComponent<MeshRenderer>();
		if (_meshRenderer == null)
		{
			Renderer r = renderer;
			if (r != null)
            {
                DestroyImmediate(r);
            }
			_meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		_meshRenderer.enabled = false;

		_meshFilter = GetComponent<MeshFilter>();
		if (_meshFilter == null)
		{
			_meshFilter = gameObject.AddComponent<MeshFilter>();
		}
		// Gives this object its own mesh; OnEnable's sharedMesh and MakeMesh's mesh both refer to
		// it.
		_meshFilter.mesh = new Mesh();
	}
	
	void OnEnable ()
	{
        Mesh mesh = _meshFilter.sharedMesh;
        
		mesh.MarkDynamic();
		
		mesh.vertices = new Vector3[] {
			new Vector3(-0.5f, 0f, -0.5f),
			new Vector3(-0.5f, 0f, 0.5f),
			new Vector3(0.5f, 0f, 0.5f),
			new Vector3(0.5f, 0f, -0.5f)
		};
		
		int[] tri = new int[] {
			0, 1, 2, 
			0, 2, 3
		};
		// Repeats the two triangles so the quad is drawn multiply times over itself; multiply 2
		// gives the 12 indices 0,1,2,0,2,3,0,1,2,0,2,3.
		if (multiply > 1)
		{
			int oldLength = tri.Length;
			System.Array.Resize<int>(ref tri, oldLength * multiply);
			for (int i = 1; i < multiply; ++i)
			{
				System.Array.Copy(tri, 0, tri, i * oldLength, oldLength);
			}
		}
		mesh.triangles = tri;
		
		mesh.RecalculateNormals();
		
        _uv = new Vector2[4];
	}

	void Start ()
	{
		_lastRefreshTime = Time.realtimeSinceStartup;
	}
	
	void Update ()
	{
		bool go = true;
		if (loop != 0)
		{
			// With loop 2 and 8 frames, the renderer is hidden once _index reaches 16, after all
			// 16 frames have been shown.
			int curLoop = CurLoop;
			if (curLoop >= loop)
			{
				enabled = false;
				_meshRenderer.enabled = false;
				go = false;
			}
		}
		if (go)
		{
			float itv = FixInterval;
			// The first frame of every cycle waits the interval plus delay; fps 30 with delay 0.5
			// waits about 0.533 seconds.
			if (FirstFrame) itv += delay;
			if (Time.realtimeSinceStartup - _lastRefreshTime > itv)
			{
				if (!_meshRenderer.enabled)
					_meshRenderer.enabled = true;
				_lastRefreshTime = Time.realtimeSinceStartup;
				
				MakeMesh(_index);
				_index++;
			}
		}
	}
	
	void MakeMesh (int index)
	{
		// Tiles are counted row by row from the top left. With tiles (4,2), index 5 is row 1,
		// column 1, with U from 0.25 to 0.5 and V from 0.5 down to 0.
		int tileIndex = index % FrameCount;
		int number = tileIndex / (int)tiles.x;
		int numberRev = tileIndex % (int)tiles.x;
		
		Vector2 point1 = new Vector2((float)numberRev / (float)tiles.x, 1 - ((float)number / (float)tiles.y));
		Vector2 point2 = new Vector2((float)(numberRev + 1) / (float)tiles.x, 1 - ((float)(number + 1) / (float)tiles.y));
		
        _uv[0].x = point2.x; _uv[0].y = point1.y;
        _uv[1] = point2;
        _uv[2].x = point1.x; _uv[2].y = point2.y;
        _uv[3] = point1;
        
		_meshFilter.mesh.uv = _uv;
	}
	
	/// <summary>
	/// An fps of 0 falls back to one frame per second.
	/// </summary>
	float FixInterval { get { return (fps == 0f) ? 1f : 1f / fps; } }
	int FrameCount { get { return (int)(tiles.x * tiles.y); } }
	
	int CurLoop { get { return _index / FrameCount; } }
	bool FirstFrame { get { return _index % FrameCount == 0; } }
	bool LastFrame { get { int count = FrameCount; return _index % count == count - 1; } }
}

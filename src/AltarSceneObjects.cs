/*
 * Holds inspector-assigned references (a detector, four objects, drag buttons, an animator and
 * transforms) and has no behavior of its own.
 */
using UnityEngine;

public class AltarSceneObjects : MonoBehaviour {

	public ColliderDetection _detection;

	public GameObject _coinOne;
	public GameObject _coinTen;
	public GameObject _crystalOne;
	public GameObject _crystalTen;

	public DragButton[] drags;
	public GameObject _particle;
	public Animator _animator;
    public Transform xiaoyuanpan;
    public Transform xiaoyuanpanOrignal;
    public Transform particleEyes;
    /// <summary>
    /// Any value set in the inspector overrides this 3.2 default.
    /// </summary>
    public float _animationClipLen = 3.2f;

}

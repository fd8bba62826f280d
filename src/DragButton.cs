/*
 * A draggable lottery token. Awake records its starting pose, and OnDrag keeps it under the mouse
 * at its current depth from the camera. OnDragEnd hands the drop to CalculateDragPosition. A drop
 * inside the detection area that TravellerBarController accepts snaps the token into the
 * destination slot and blocks input. It then waits for the result box to clear earlier items
 * before StartLottery lights the particle and calls the controller's draw method for this token's
 * type. Any other drop sends the token back to its start position, and Update shows `ui` only
 * while it sits there.
 */
using UnityEngine;

public class DragButton : MonoBehaviour
{
    public GameObject particle;
    public GameObject ui;
    public Camera camera;
    public ColliderDetection detection;
    public Transform destParentTransform;
    public Transform destTransform;
    public LotteryType type;

    /// <summary>
    /// Start pose captured in Awake. ResetPosition restores all of it, a rejected drop restores
    /// only the world position, and Update compares the position exactly to decide whether `ui` is
    /// shown.
    /// </summary>
    private Vector3 _startPostion;
    private Quaternion _startRotation;
    private Vector3 _startScale;
    private Transform _startParent;
    /// <summary>
    /// True while AltarScene's animator is enabled; OnDrag and OnDragEnd then return at once, so
    /// the token can't move or start a draw during that animation.
    /// </summary>
    private bool _dragForbidden { get { return AltarScene.Instance.sceneObjects._animator.enabled; } }
    private TravellerBarController _barController;
    void Awake()
    {
        _startPostion = transform.position;
        _startParent = transform.parent;
        _startRotation = transform.localRotation;
        _startScale = transform.localScale;
        particle.SetActive(false);
    }

    /// <summary>
    /// The parent is restored before local rotation and scale so those apply relative to the
    /// original parent; world position is set last so it is not shifted by the reparenting.
    /// </summary>
    public void ResetPosition()
    {
        if (particle.activeInHierarchy)
        {
            particle.SetActive(false);
        }
        transform.parent = _startParent;
        transform.localRotation = _startRotation;
        transform.localScale = _startScale;
        transform.position = _startPostion;
    }

	void OnDrag(Vector2 delta)
	{
        if (_dragForbidden) return;
	    // The token's own screen depth is reused as z so ScreenToWorldPoint moves it in a plane
	    // facing the camera at an unchanged distance.
	    var screenPosition = camera.WorldToScreenPoint(transform.position);
        var targetPositon = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPosition.z);
        transform.position = camera.ScreenToWorldPoint(targetPositon);
    }

    void OnDragEnd()
    {
        if (_dragForbidden) return;
        CalculateDragPosition();
    }

    void SetDragButtonTransform()
    {
       transform.parent = destParentTransform;
       transform.localPosition = destTransform.localPosition;
       transform.localScale = destTransform.localScale;
       transform.localRotation = destTransform.localRotation;
    }

    void CalculateDragPosition()
    {
        // A drop counts only when the detection collider reports this very game object inside it;
        // another token inside the area does not start a draw for this one.
        if (detection.enter && detection.enterObj == gameObject)
        {
            if (TravellerBarController.Instance.CheckAvailable(type))
            {
                SetDragButtonTransform();
                // Input stays blocked until OnDisappearItems has cleared old result items, which
                // takes 0.5 s when cells exist, and is lifted just before StartLottery.
                UIManager.ShowInteractionBlock(true);
                TravellerBarController.Instance.ResultBox.OnDisappearItems(() =>
                {
                    UIManager.ShowInteractionBlock(false);
                    StartLottery();
                });
                // These are the guide steps TravellerBarController.Start anchors on the single
                // gold and single gem buttons.
                GameLayer.GuideSystem.DismissGuideStep(3,1);
                GameLayer.GuideSystem.DismissGuideStep(10,1);
            }
            else
            {
                // Coin draws get the localized coin warning; every other type gets the diamond
                // box.
                if (type == LotteryType.CoinOne || type == LotteryType.CoinTen)
                {
                    UIManager.ShowLackCoinBox(Localization.Get("warning_coin_notenough"));
                }
                else
                {
                    UIManager.ShowLackDiamondBox();
                }
                transform.position = _startPostion;
            }
        }
        else
        {
            transform.position = _startPostion;
        }
    }

    void FinishLottery()
    {
        AltarScene.Instance.LotteryFinish();
    }

    /// <summary>
    /// The draw request goes out only inside AltarScene's EnableParticle callback. In test mode no
    /// request is sent, and FinishLottery runs by name after 2 seconds.
    /// </summary>
    void StartLottery()
    {
        particle.SetActive(true);

        AltarScene.Instance.EnableParticle(true, () =>
        {
            if (AltarScene.Instance.test)
            {
                Invoke("FinishLottery", 2.0f);
                return;
            }
            if (_barController == null)
            {
                _barController = TravellerBarController.Instance;
            }

            // CrystalTen and any other value fall through to OnTokenCoinTen; the single-draw entry
            // points decide for themselves whether the draw is free.
            if (type == LotteryType.CoinOne)
            {
                _barController.OnCoinOne();
            }
            else if (type == LotteryType.CoinTen)
            {
                _barController.OnCoinTen();
            }
            else if (type == LotteryType.CrystalOne)
            {
                _barController.OnTokenCoinOne();
            }
            else
            {
                _barController.OnTokenCoinTen();
            }
        });
    }

    void Update()
    {
        if (ui != null)
        {
            ui.SetActive(transform.position == _startPostion);
        }
    }
}

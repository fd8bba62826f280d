/*
 * Runs a name-setting dialog that submits the typed name, or fetches a random one, through the
 * role system. It closes on success and shows the error at the input on failure. When it closes
 * during a given guide step, it moves the camera to a building before showing the guide.
 */
using Assets.Core.Helper;
using UnityEngine;

public class SetNameUIController : UIBoxBase
{
    public UIInputText nameInput;

    public void OnInputSubmit()
    {
        nameInput.isSelected = false;
    }

    public void OnSubmit()
    {
        // An empty name is rejected here with a tip instead of being sent.
        if (nameInput.value != string.Empty)
            AsyncExtensions.Start(GameLayer.RoleSystem.SubmitName(nameInput.value, OnSuccess, OnFail));
        else
            UIManager.ShowTextTip(nameInput.transform, Localization.Get("setname_fail"), UITipBase.HideType.LoseFocus, 1f);
    }

    protected override void OnAnimationFinished(bool open)
    {
        if (!open && GameLayer.GuideSystem.IsCurrentGuideStep(3, 0))
        {
            var cameraCtrl = Camera.main.GetComponent<CameraController>();
            UIManager.ShowInteractionBlock(true);
            var targetTran = CampController.Instance.GetBuildingUnit(4).transform;
            // Input stays blocked while the camera travels; the guide appears and input unblocks
            // only in the arrival callback.
            cameraCtrl.TravelTo(targetTran.position, delegate(){
                GameLayer.GuideSystem.ShowGuide(3, 0, targetTran.gameObject);
                UIManager.ShowInteractionBlock(false);
            });
        }
    }

    void OnSuccess()
    {
        OnClose();
    }

    void OnFail(string errStr)
    {
        UIManager.ShowTextTip(nameInput.transform, errStr, UITipBase.HideType.LoseFocus, 1f);
        // Selects the whole text so the next keystroke replaces the rejected name.
        nameInput.selectionEnd = nameInput.value.Length;
        nameInput.selectionStart = 0;
    }

    public void RandNameClick()
    {
        AsyncExtensions.Start(GameLayer.RoleSystem.GetRandName(OnGetRand));
    }

    void OnGetRand(string name)
    {
        nameInput.value = name;
        // Setting start and end both to the length puts the caret after the random name with
        // nothing selected.
        nameInput.selectionEnd = nameInput.value.Length;
        nameInput.selectionStart = nameInput.value.Length;
    }
}

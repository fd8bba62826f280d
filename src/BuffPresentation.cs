/*
 * Attaches a buff effect object to one of a character's anchor points, resets its local pose,
 * gives it the character's layer and can schedule its own destruction. Mount finds the anchor
 * through GetAnchorTransform, and OnPresentationEnd is reached only by name through Invoke.
 */
using UnityEngine;

public class BuffPresentation : MonoBehaviour
{
    public enum EffectAnchor
    {
        HUD,
        Head,
        Chest,
        Foot
    }

    public EffectAnchor _anchor = EffectAnchor.Chest;
    public float _autoDestroyTime = 0.50f;

    public void Mount(Character character, bool autoDestroy = false)
    {
        var tsf = transform;
        // Reparenting comes first so the zeroed position, unit scale and identity rotation below
        // are relative to the anchor.
        tsf.parent = GetAnchorTransform(character, _anchor);
        tsf.localPosition = Vector3.zero;
        tsf.localScale = Vector3.one;
        tsf.localRotation = Quaternion.identity;
        NGUITools.SetLayer(gameObject, character.gameObject.layer);
        if (autoDestroy)
        {
            // Invoke finds the method by its name string, so renaming OnPresentationEnd stops
            // auto-destroy from firing; the default delay is 0.5 seconds.
            Invoke("OnPresentationEnd", _autoDestroyTime);
        }
    }

    private void OnPresentationEnd()
    {
        Destroy(gameObject);
    }

    private static Transform GetAnchorTransform(Character character, EffectAnchor anchor)
    {
        Transform result = null;

        if (anchor == EffectAnchor.HUD)
        {
            result = character.anchorHUD;
        }
        else if (anchor == EffectAnchor.Chest)
        {
            result = character.anchorChest;
        }
        else if(anchor == EffectAnchor.Head)
        {
            result = character.anchorHead;
        }
        else if(anchor == EffectAnchor.Foot)
        {
            result = character.anchorFoot;
        }

        // If the chosen anchor is unassigned, the chest anchor is used, and if that is also
        // missing, the character's own transform is used.
        if (result == null)
        {
            if (character.anchorChest != null)
            {
                result = character.anchorChest;
            }
            else {
                result = character.transform;
            }
        }

        return result;
    }
}

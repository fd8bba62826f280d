/*
 * Drives a rune enchant effect through Animators. The object's own Animator gets Enchant or
 * Default triggers. Each slot call sends Vanish (start) or Default (end) to one of four slot
 * animators, slots one to four mapping to indices 0 to 3.
 */
using UnityEngine;

public class RuneEnchantAnimation : MonoBehaviour
{
    public Animator[] slotsAnimator;
    public bool testEnchant;
    public bool upgrading;
    public float animLen = 4f;

    public void eventSlot1Start()
    {
        slotsAnimator[0].SetTrigger("Vanish");
    }

    public void eventSlot2Start()
    {
        slotsAnimator[1].SetTrigger("Vanish");
    }

    public void eventSlot3Start()
    {
        slotsAnimator[2].SetTrigger("Vanish");
    }

    public void eventSlot4Start()
    {
        slotsAnimator[3].SetTrigger("Vanish");
    }

    public void eventSlot1End()
    {
        slotsAnimator[0].SetTrigger("Default");
    }

    public void eventSlot2End()
    {
        slotsAnimator[1].SetTrigger("Default");
    }

    public void eventSlot3End()
    {
        slotsAnimator[2].SetTrigger("Default");
    }

    public void eventSlot4End()
    {
        slotsAnimator[3].SetTrigger("Default");
    }

    public void Enchant()
    {
        Animator animator = GetComponent<Animator>();
        animator.SetTrigger("Enchant");
    }

    public void Default()
    {
        Animator animator = GetComponent<Animator>();
        // Returning to Default also clears the upgrading flag.
        animator.SetTrigger("Default");
        upgrading = false;
    }

    void Update()
    {
        // Setting testEnchant in the inspector fires Enchant on the next frame, and clearing the
        // flag keeps it to one trigger.
        if (testEnchant)
        {
            Enchant();
            testEnchant = false;
        }
    }
}

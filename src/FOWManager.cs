/*
 * Shows fog-of-war unlock blocks up to a given index: SetWithFOWIndex activates entries 0 through
 * index and hides the rest, so an index of -1 hides them all.
 */
using UnityEngine;


    public class FOWManager : MonoBehaviour
    {
        public GameObject[] fowUnlockBlocks;

        public void SetWithFOWIndex(int index)
        {
            for (int i = 0; i < fowUnlockBlocks.Length; i++)
            {
                GameObject go = fowUnlockBlocks[i];
                go.SetActive(i <= index);
            }
        }
    }

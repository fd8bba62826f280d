/*
 * Common base for mercenary panels that redraw from mercenary data and a UI controller.
 */
using UnityEngine;

public abstract class MercenaryFuncBase : MonoBehaviour
{
    public abstract void Refresh(MercenaryData merData, IUIMercenaryController uiController);
}

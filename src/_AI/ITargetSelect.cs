/*
 * Contract for AI target selection on a caller-supplied actor list, driven by one integer
 * parameter.
 */
namespace _AI
{
    public interface ITargetSelect
    {
        void SelectTarget(int param, System.Collections.Generic.List<ActorController> listSelect);
    }
}

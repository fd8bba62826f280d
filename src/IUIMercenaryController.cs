/// <summary>
/// Receives a MercenaryFuncEnum choice and honor rank changes.
/// </summary>
public interface IUIMercenaryController {

    void OnSetMercenaryFunc(MercenaryFuncEnum func);

    void OnChangeHonorRank();

}

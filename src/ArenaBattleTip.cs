/*
 * Singleton tip that shows the arena opponent's icon and name at screen centre and hides when it
 * loses focus.
 */
using UnityEngine;

public class ArenaBattleTip : UITipBase
{
    static ArenaBattleTip _inst;
    public UISprite _headSprite;
    public UILabel _nameLabel;


    public static void ShowTip()
    {
        // Loads the prefab and attaches it under the tip root only on the first call; later calls
        // reuse the instance.
        if (!_inst)
        {
             var prefab = ResourceMgr.Load<UnityEngine.GameObject>("Prefabs/UI/Battle/ArenaBattleTip");

             var go = NGUITools.AddChild(UIManager.Inst.tipRoot, prefab);
             _inst = go.GetComponent<ArenaBattleTip>();
        }
        _inst.ShowContent();
    }


    void ShowContent()
    {
        hideType = HideType.LoseFocus;
        var camera = NGUITools.FindCameraForLayer(this.gameObject.layer);
        // Viewport (0.5, 0.5) maps to the screen centre of the camera that renders this object's
        // layer.
        _pos = camera.ViewportToScreenPoint(new Vector3(0.5f, 0.5f, 0));

        _headSprite.spriteName = Assets.Core.Helper.DRAVEVANHelper.GetRoleIconName(GameLayer.ArenaSystem.enemyBaseId);
        _nameLabel.text = GameLayer.ArenaSystem.enemyName;

        Show(true);
    }
}

/*
 * Scene part whose SetData casts its data but applies none of it; the colour sprite and shake are
 * only held as fields.
 */
using UnityEngine;

public class SP_Scene : SP_Common
{
    // 初期設定
    public override void SetData(object data)
    {
        Scene data1 = data as Scene;
    }

    #region SerializeField

    public UISprite m_SprColor;
    public CCameraShakeLocal m_Shake;
    #endregion
}

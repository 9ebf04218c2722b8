/*
 * Plays a staged result effect for one plus-bonus attempt, with each stage started by the previous
 * tween's end. Open shows the root object, restarts its tween, hides both result objects, picks
 * the success or fail one into m_MainObj, fills the value label and plays the background tween.
 * Init wires the onFinished callbacks once: the background end fades in m_MainObj, that fade's end
 * shows and flickers the value label, and the flicker's end calls Close. Close replays the root
 * tween, whose end deactivates the object, and runs the callback stored by Open.
 */
using System.Text;
using UnityEngine;

public class PlusBonusResultEffectBehaviour : MonoBehaviour
{
    // 外部からTweenを調整
#pragma warning disable 0169
    public UITweener m_BgTw;

    public GameObject m_SuccessObj;
    public GameObject m_FailObj;

    public UILabel m_ValueLabel;
#pragma warning restore 0169

    /// <summary>
    /// Guards Init so the tween callbacks are assigned only once, even though Open calls Init on
    /// every open.
    /// </summary>
    private bool m_IsInit = false;

    private GameObject m_MainObj;

    private System.Action m_OnCloseFunc;

    private void Init()
    {
        if (!m_IsInit)
        {
            // Tween終了時にデリゲートさせずべたコーディング
            m_BgTw.onFinished = (tween) =>
            {
                StartMainObjFadeIn();
            };

            m_SuccessObj.GetComponent<TweenAlphaGroup>().onFinished = (tween) =>
            {
                StartValueLabelFlicker();
            };

            m_FailObj.GetComponent<TweenAlphaGroup>().onFinished = (tween) =>
            {
                StartValueLabelFlicker();
            };

            // 初期化だけ行う
            m_ValueLabel.text = string.Empty;
            // The label starts empty and transparent before the first open; SetValueLabel sets the
            // text later.
            m_ValueLabel.alpha = 0.0f;
            m_ValueLabel.GetComponent<TweenAlpha>().onFinished = (tween) =>
            {
                Close();
            };

            // 本体Tween終了時に非表示にする
            gameObject.GetComponent<UITweener>().onFinished = (tween) =>
            {
                gameObject.SetActive(false);
            };

            m_IsInit = true;
        }
    }

    public void Open(EnchantTap.PlusBonusResultInfo info, System.Action onCloseFunc = null)
    {
        // With no attempt nothing is shown, and the close callback is not stored or run.
        if (!info.IsTried){ return; }

        // 初期化しておく
        Init();

        // コールバック登録
        m_OnCloseFunc = onCloseFunc;

        // Tween開始
        gameObject.SetActive(true);
        // Play(true) followed by Reset restarts a tween forward from its beginning; that pair is
        // used for every tween here.
        gameObject.GetComponent<UITweener>().Reset();

        //--- メインオブジェクトの設定 ---//
        bool isSuccess = info.IsTrySuccess;

        // メインオブジェクトを一旦非表示
        m_SuccessObj.SetActive(false);
        m_FailObj.SetActive(false);

        // m_MainObj stays hidden until the background tween ends; StartMainObjFadeIn reads this
        // field then.
        m_MainObj = isSuccess ? m_SuccessObj : m_FailObj;

        // 強化数値のラベルの初期化
        SetValueLabel(info);
        // The label stays hidden until the main object's fade ends. On a fail its text is empty,
        // but it still flickers, and that flicker's end is what calls Close.
        m_ValueLabel.gameObject.SetActive(false);


        //--- Tweenを適時適用 ---//
        m_BgTw.Play(true);
        m_BgTw.Reset();
    }

    private void StartMainObjFadeIn()
    {
        m_MainObj.SetActive(true);
        
        // Every UITweener on the main object and its children restarts, including the
        // TweenAlphaGroup whose end starts the label flicker.
        foreach (var tweener in m_MainObj.GetComponentsInChildren<UITweener>())
        {
            tweener.Play(true);
            tweener.Reset();
        }
    }

    private void StartValueLabelFlicker()
    {
        m_ValueLabel.gameObject.SetActive(true);
        var tween = m_ValueLabel.GetComponent<TweenAlpha>();

        tween.Play(true);
        tween.Reset();
    }

    /// <summary>
    /// On success the label lists each raised stat with its localized title. Example: POW 2, TEC 0,
    /// PHY 0, SPD 1 gives "&lt;pow title&gt; +2 &lt;spd title&gt; +1".
    /// </summary>
    private void SetValueLabel(EnchantTap.PlusBonusResultInfo info)
    {
        if (!info.IsTrySuccess)
        {
            m_ValueLabel.text = string.Empty;
            return;
        }

        var builder = new StringBuilder();
        BuildValueText(builder, "ui_ch_array_pow", info.POWPlusCnt);
        BuildValueText(builder, "ui_ch_array_tec", info.TECPlusCnt);
        BuildValueText(builder, "ui_ch_array_phy", info.PHYPlusCnt);
        BuildValueText(builder, "ui_ch_array_spd", info.SPDPlusCnt);

        m_ValueLabel.text = builder.ToString();
    }

    private void BuildValueText(StringBuilder sb, string titleTxtID, int val)
    {
        // Zero or negative counts are left out, and a space goes in only between entries, so the
        // text has no leading space.
        if (val > 0)
        {
            if (sb.Length > 0)
            {
                sb.Append(' ');
            }

            sb.AppendFormat("{0} +{1}", SingletonBehaviour<DBManager>.Instance.GetText(titleTxtID), val);
        }
    }

    /// <summary>
    /// The callback runs at once, without waiting for the root tween to finish hiding the object.
    /// </summary>
    public void Close()
    {
        var tween = gameObject.GetComponent<UITweener>();
        tween.Play(true);
        tween.Reset();

        // コールバック実行
        if( m_OnCloseFunc != null )
        {
            m_OnCloseFunc();
        }
    }
}

using UnityEngine;

public class BackGroundPanelManager : MonoBehaviour
{
    #region Components
    private Transform           m_transform;
    public TweenPosition        m_BackGroundTwPos;
    public TweenScale           m_BackGroundTwScale;

    public UITexture            m_BGLeft;
    public UITexture            m_BGRight;

    public CCameraShakeLocal    m_CameraShake;
    #endregion

    #region Data
    public Vector3[]            ar_GroundPos = new Vector3[3];
    public Vector3[]            ar_GroundScale = new Vector3[3];
    #endregion

    #region Singleton
    private static BackGroundPanelManager s_Instance = null;
    public static BackGroundPanelManager Instance
    {
        get 
        { 
            return s_Instance; 
        }
    }
    #endregion

    // Use this for initialization
    void Awake()
    {
        s_Instance = this;
        
        string strBgData = Singleton<ResourceManager>.Instance.GetBattleBackgroundName(Singleton<BattleInfo>.Instance.Background);
        // The same background texture goes into both halves.
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_BGLeft.gameObject,
                strBgData, typeof(UITexture), eASSETSHADER.NONE);

        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_BGRight.gameObject,
                strBgData, typeof(UITexture), eASSETSHADER.NONE);
    }
    void OnDestroy() { s_Instance = null; }

    public void SetZoomInGroundPosAndScale()
    {
    }

    public void LineMoveBackGround()
    {
        int nCurFieldPosition = (int)Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition;
        // The index moves toward the user's side, down by one, when the user wins the line;
        // otherwise it moves up by one. The result must stay between 0 and 2 for the three-entry
        // arrays. For example, position 1 with a user win moves to 0.
        int nMoveFieldPosition = BattlePlayManager.Instance.LineWinner == Singleton<BattleInfo>.Instance.UserPlayer ? nCurFieldPosition - 1 : nCurFieldPosition + 1;

        // The tween starts from the current spot, so a move can begin while the previous one is
        // still running.
        m_BackGroundTwPos.from = m_BackGroundTwPos.transform.localPosition;
        // The X offset cancels the line-push card's X so the pitch follows the card.
        m_BackGroundTwPos.to = ar_GroundPos[nMoveFieldPosition] + Vector3.right * -CardPanelManager.Instance.m_LinePushCard.transform.localPosition.x;
        m_BackGroundTwPos.Reset();
        m_BackGroundTwPos.enabled = true;
        m_BackGroundTwPos.onFinished = EndGroundMove;

        m_BackGroundTwScale.from = m_BackGroundTwScale.transform.localScale;
        m_BackGroundTwScale.to = ar_GroundScale[nMoveFieldPosition];
        m_BackGroundTwScale.Reset();
        m_BackGroundTwScale.enabled = true;
    }
    private void EndGroundMove(UITweener tween) { }


    public void EnableCameraShake()
    {
        m_CameraShake.enabled = true;
        m_CameraShake.Shake(false);
        // The shake transform is returned to zero once the shake ends.
        m_CameraShake.SetEndCameraShakeAction(SetOriginPosition);
    }

    private void SetOriginPosition() { m_CameraShake.transform.localPosition = Vector3.zero; }
}

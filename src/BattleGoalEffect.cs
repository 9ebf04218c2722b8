/*
 * Plays the goal celebration: the ball tweens into the net, the net and ball shake, then a popup
 * shows the scorer's card art and, for the user's goals in some content types, a reward box.
 * OnEnable resets every visual and wires the tween callbacks, and SetGoalReward must follow it
 * with the card, the reward data and the end callback. Control then passes through callbacks: the
 * ball tween's end starts the shake, the shake's end opens the popup, and 3.2 seconds later the
 * stored end action runs.
 */
using UnityEngine;
using System.Collections;

public class BattleGoalEffect : MonoBehaviour
{
	private const float c_fPlayShootSoundDelay = 1.5f;
	
    public Transform ParentNet;
    public CSwitchSprite ParentNetEffect;
    public Transform ParentEffect;

    public CListTween BallListTween;
    public CShakePosition BallShake;
    public BattleGoalEffectBall GoalEffectBall;

    public Transform ParentPopupGoal;
    public UISprite SprGoalReward;
    public TweenPosition TwPosUser;
    public TweenPosition TwPosRival;
    public UITexture TexCardUser;
	public UITexture TexCardRival;

    private Card m_GoalInCard;
	private int m_nRewardRarity;
    private byte m_nRewardType;
    private int m_nRewardId;
    private System.Action m_EndActionGoalEffect;
	/// <summary>
	/// Cleared in OnEnable and set only by SetGoalReward, so a reward from an earlier goal is not
	/// shown again.
	/// </summary>
	private bool m_bShowReward;

    void OnEnable()
    {
		m_bShowReward = false;
		ParentNetEffect.gameObject.SetActive(false);
		ParentNet.gameObject.SetActive(true);
		ParentEffect.gameObject.SetActive(true);

		BallShake.enabled = false;
		BallListTween.ClearTweenAction();
		BallListTween.gameObject.SetActive(true);
		BallListTween.EndListTween = EndBallListTween;
		// At step 2 of the ball tween the plain net is swapped for the shaking net sprite.
		BallListTween.AddAction(2, EnableShakeNet);

		ParentPopupGoal.gameObject.SetActive(false);
		SprGoalReward.gameObject.SetActive(false);
		TwPosUser.gameObject.SetActive(false);
		TwPosRival.gameObject.SetActive(false);
		
		// AudioClip 로딩 및 재생.
		AssetBundleManager.Instance.ExecutePlaySoundAssetLoad(
			CSoundManager.Instance.GetDefaultSource(),
			"snd_match_goal",			
			typeof(AudioClip),
			true
			);
    }

    public void SetGoalReward(Card GoalInCard, int rarity, byte GoalRewardType, int GoalRewardId, System.Action EndActionGoalEffect)
    {
        m_GoalInCard = GoalInCard;
		m_nRewardRarity = rarity;
        m_nRewardType = GoalRewardType;
        m_nRewardId = GoalRewardId;
        m_EndActionGoalEffect = EndActionGoalEffect;

        // The point goes to the game content of BattlePlayManager's GoalInUser; GoalInCard is not
        // consulted for it.
        CBattleGameContent GameContent = BattlePlayManager.Instance.GetGameContent(BattlePlayManager.Instance.GoalInUser);
        GameContent.Score++;

		// 카드 이미지 설정
		string szImageName = ResourceManager.Instance.GetCardImageCSName( m_GoalInCard.data.CharInfo );
		
		// Whose card scored decides whether the art loads into the user texture or the rival
		// texture.
		if( m_GoalInCard.IsUserPlayerCard() )
		{
			AssetBundleManager.Instance.ExecutePlayTextureAssetLoad(
				TexCardUser.gameObject,
				szImageName,			
				typeof(UITexture),
				eASSETSHADER.NONE
				);
		}
		else
		{
			AssetBundleManager.Instance.ExecutePlayTextureAssetLoad(
				TexCardRival.gameObject,
				szImageName,			
				typeof(UITexture),
				eASSETSHADER.NONE
				);
		}

        // A reward box only appears in NORMAL and SPECIAL content, and only when the user's
        // card scored. A rival goal clears the sprite name.
        if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.NORMAL || Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.SPECIAL)
        {
			if( m_GoalInCard.IsUserPlayerCard() )
			{
                // If the object were enabled after this call, OnEnable would reset this flag and
                // hide the box.
                m_bShowReward = true;
                SprGoalReward.spriteName = ResourceManager.Instance.GetBoxBackSprName(m_nRewardRarity);
            }
            else
            {
                SprGoalReward.spriteName = string.Empty;
            }
        }

		// The voice line plays 1.5 seconds later, and its callback opens the speech bubble.
		StartCoroutine( PlayShootMent() );
    }

	IEnumerator PlayShootMent()
	{
		yield return new WaitForSeconds( c_fPlayShootSoundDelay );
		CSoundManager.Instance.PlayCharWinSound( m_GoalInCard.data.CharInfo.Ch_ID, 3, false, GoalSpeechBubble );
	}

    void EnableShakeNet()
    {
        ParentNetEffect.gameObject.SetActive(true);
        ParentNet.gameObject.SetActive(false);
    }

    void EndBallListTween(CListTween listtween)
    {
        StartCoroutine(EnableBallShake());

        TwPosUser.gameObject.SetActive(true);
        TwPosRival.gameObject.SetActive(true);
        // Snapping to each tween's from position before Reset makes both cards slide in from the
        // same spot on every goal.
        TwPosUser.transform.localPosition = TwPosUser.from;
        TwPosRival.transform.localPosition = TwPosRival.from;

        TwPosUser.enabled = true;
        TwPosUser.Reset();

        TwPosRival.enabled = true;
        TwPosRival.Reset();
    }

    IEnumerator EnableBallShake()
    {
        yield return null;

        BallShake.enabled = true;
        // The shake value is 32 × 1.5 = 48; the callback assigned next opens the popup when the
        // shake ends.
        BallShake.StartShake(32.0f * 1.5f);
        BallShake.EndAcitionShake = EndBallShake;

        if (Singleton<OptionManager>.Instance.Vibration)
            Handheld.Vibrate();
    }

    void EndBallShake()
    {
        GoalEffectBall.StartBallScaleOrigin();

        ParentNetEffect.gameObject.SetActive(false);
        ParentNet.gameObject.SetActive(true);
        ParentEffect.gameObject.SetActive(false);

        ParentPopupGoal.gameObject.SetActive(true);
		SprGoalReward.gameObject.SetActive( m_bShowReward );

        StartCoroutine(EndGoalEffectCoroutine());
    }

    void GoalSpeechBubble(string SoundName)
    {
        StartCoroutine(SpeechBubbleCoroutine(SoundName));
    }

    IEnumerator SpeechBubbleCoroutine(string SoundName)
    {
        yield return null;
        // The bubble sits at (0, 250) under the SWF panel, on the side chosen by whether
        // GoalInUser is the Player.
        BattleSceneManager.Instance.CreateSpeechBubble(SWFPanelManager.Instance.transform, 0.0f, 250.0f, BattlePlayManager.Instance.GoalInUser is Player, SoundName, -22.0f);
    }

    IEnumerator EndGoalEffectCoroutine()
    {
		yield return new WaitForSeconds( 3.2f );

        // A null end action is skipped.
        if (m_EndActionGoalEffect != null)
            m_EndActionGoalEffect();
    }
}

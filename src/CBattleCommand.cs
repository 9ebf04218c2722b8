/*
 * Drives one battle command button. SetEnable sets its look, its localized label and its click
 * handler. ShowCommand slides the button in from StartPos past BouncePos, then MoveGoalPos chains
 * a second leg to GoalPos while it fades in. HideCommand slides and fades it back to StartPos.
 * SetEnableSkillSpirits fills a row of gauge segments from the skill's spirit ratio.
 */
using UnityEngine;

public class CBattleCommand : MonoBehaviour {

	private float			MaxSpiritWidth = 38f;
	private float			SprSpiritHeight = 10f;

	private	Transform		m_transform;
	private Transform		m_transCommandBtn;

	public Vector3			StartPos;
	public Vector3			GoalPos;
	public Vector3			BouncePos;

	public TweenPosition	TwPos;
	public TweenAlpha		TwAlpha;

	public CDelaySpriteAnimation m_DelaySprAnim;
	

	private void Awake()
	{
		m_transform = transform;

		m_transCommandBtn = m_transform.Find("BattleCommandBtn");
	}




	public void SetEnable(bool bEnable, string LabelName, string FuncName)
	{
		m_transCommandBtn.Find("Enable").gameObject.SetActive(bEnable);
		m_transCommandBtn.Find("Disable").gameObject.SetActive(!bEnable);

		m_transCommandBtn.Find("LabelName").GetComponent<UILabel>().text = DBManager.Instance.GetText(LabelName);

		// When the button is disabled, the message function name is cleared so clicks do nothing.
		if(bEnable)		m_transCommandBtn.GetComponent<UIButtonMessage>().functionName = FuncName;
		else			m_transCommandBtn.GetComponent<UIButtonMessage>().functionName = string.Empty;

		m_DelaySprAnim.Initialize();
	}




	#region public function
	public void ShowCommand()
	{
		TwPos.enabled = true;
		TwPos.from = StartPos;
		TwPos.to = BouncePos;
		TwPos.onFinished = new UITweener.OnFinished(MoveGoalPos);
		TwPos.Reset();

		TwAlpha.Play(true);
		TwAlpha.Reset();
	}

	/// <summary>
	/// Runs as the onFinished handler of the first show leg. It reads the target points from the
	/// CBattleCommand on the tween's object, and it clears onFinished so the chain stops after the
	/// second leg.
	/// </summary>
	public void MoveGoalPos(UITweener tween)
	{
		CBattleCommand comm = tween.GetComponent<CBattleCommand>();
		
		tween.enabled = true;
		TwPos.from		= comm.BouncePos;
		TwPos.to		= comm.GoalPos;
		TwPos.onFinished = null;
		TwPos.Reset();
	}
	
	public void HideCommand(UITweener.OnFinished EndHideCommand = null)
	{
		// Skips the hide if the tween object is already inactive. In that case EndHideCommand is
		// not called.
		if (TwPos.gameObject.activeSelf == false)				return;
		
		TwPos.enabled = true;
		TwPos.from = this.GoalPos;
		TwPos.to = this.StartPos;
		TwPos.onFinished = EndHideCommand;
		TwPos.Reset();
		TwAlpha.Play(false);
		TwAlpha.Reset();
	}
	
	
	public void SetEnableSkillSpirits(bool bEnable, Skill ActiveSkillData, BattleCard SkillCard)
	{
		Transform TransSprits = m_transform.Find("SkillSpirits");
		TransSprits.gameObject.SetActive(bEnable);
		if(bEnable == false)	return;
		

		Transform TransSprs = TransSprits.Find("Spirits");
		float RateNeedSpr = BattlePlayManager.Instance.GetRateNeedSkillSpirits(SkillCard.m_CardInfo);

		// Children must be named Spr0..SprN-1. For a ratio of 2.5, Spr0 and Spr1 get the full
		// width of 38, Spr2 gets 0.5*38=19, and Spr3 is hidden. For a ratio of exactly 2.0, Spr2
		// passes the first test but has no remainder, so the else branch hides it.
		for(int i=0; i < TransSprs.childCount; ++i)
		{
			GameObject TargetSpr = TransSprs.Find(string.Format("Spr{0}", i)).gameObject;
			bool bInstate = ( i <= (int)RateNeedSpr ) ? true : false;
			TargetSpr.SetActive(bInstate);

			if( bInstate && RateNeedSpr - i > 0.0f)
			{
				float ScaleGauge = Mathf.Min( ( RateNeedSpr - i ) * MaxSpiritWidth, MaxSpiritWidth);
				TargetSpr.GetComponent<UISprite>().transform.localScale = Vector3.right * ScaleGauge + Vector3.up * SprSpiritHeight;
				TargetSpr.GetComponent<CSwitchOnOff2>().enabled = true;
			}
			else
			{
				TargetSpr.SetActive(false);
				TargetSpr.GetComponent<CSwitchOnOff2>().enabled = false;
			}
		}
	}
	#endregion
}

/*
 * Runs the tutorial's two-sided starter selection screen. Awake fills labels and support
 * thumbnails from DBManager. Button handlers slide the left and right panels with TweenPosition.
 * Tween-end callbacks re-enable input and switch each main button between opening and going back.
 * m_nCurIndex records which side is open and is later sent to the server as the default-card
 * choice. m_nEnableSelect blocks main-button presses while a slide runs. Voice buttons share one
 * counter that cycles variants 1 to 3.
 */
using UnityEngine;

public class TP_CharacterSelect : MonoBehaviour
{
	/// <summary>
	/// Slide distances: opening a side moves the main panels 600 units and the right info panel 580
	/// units.
	/// </summary>
	const float c_fMoveCharPosX = 600f;
	const float c_fMoveCharInfoPosX = 580f;
	/// <summary>
	/// Absolute x rest positions that BackBtnClick and EndMoveLeftInfo tween back to. Because
	/// targets are built from Vector3.right, their y and z are 0.
	/// </summary>
	const float c_fRightInfoPosX = 660f;
	const float c_fLeftPosX = -40f;
	const float c_fRightPosX = 40f;

	/// <summary>
	/// Fixed ids for the left starter and its three supports. The third support also supplies the
	/// displayed skill and plays a ready sound rather than a battle sound.
	/// </summary>
	const int c_nLeftCharId = 10101;
	const int c_nLeftSub0Id = 10121;
	const int c_nLeftSub1Id = 10122;
	const int c_nLeftSub2Id = 40181;

	/// <summary>
	/// Same layout for the right starter and its three supports.
	/// </summary>
	const int c_nRightCharId = 10201;
	const int c_nRightSub0Id = 10202;
	const int c_nRightSub1Id = 10226;
	const int c_nRightSub2Id = 40282;

	/// <summary>
	/// Number of voice variants; CurSoundIndex wraps to 0 when it reaches this value.
	/// </summary>
	const int c_nMaxSoundCount = 3;

	Transform m_transform;
	public Transform m_ParentLeft;
	public Transform m_ParentLeftInfo;
	public Transform m_ParentRight;
	public Transform m_ParentRightInfo;
	/// <summary>
	/// False while a slide tween runs. Only EndRightMove and EndMoveRightInfo set it back to true,
	/// and only once their tween reaches its end.
	/// </summary>
	private bool m_nEnableSelect = true;

	/// <summary>
	/// 0 means neither side is open, 1 the left side, 2 the right side. This value is sent as the
	/// default-card choice.
	/// </summary>
	private int m_nCurIndex = 0;
	/// <summary>
	/// Set after the first select press, so each instance sends only one CS_DefaultCard request.
	/// </summary>
	private bool m_bSendDefaultCardMsg = false;
	private int m_nCurSoundIndex = 0;

	public int CurSoundIndex 
	{ 
		get { return m_nCurSoundIndex; }
		// Wraps to 0 at 3, so each handler's CurSoundIndex + 1 cycles 1, 2, 3, 1. For example, at
		// 2 a press plays variant 3 and the index returns to 0.
		set { m_nCurSoundIndex = value; if (m_nCurSoundIndex >= c_nMaxSoundCount) { m_nCurSoundIndex = 0; } } 
	}

	void Awake()
	{
		m_transform = transform;
		m_ParentLeft.gameObject.SetActive(true);
		m_ParentRight.gameObject.SetActive(true);
		m_ParentLeftInfo.gameObject.SetActive(true);
		m_ParentRightInfo.gameObject.SetActive(true);

		UILabel Label = m_transform.Find("LabelName").GetComponent<UILabel>();
		Label.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_tutorial_select_title");
		
		Label = m_ParentLeftInfo.Find("LabelInfo").GetComponent<UILabel>();
		Label.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_tutorial_starting_member");
		Label = m_ParentRightInfo.Find("LabelInfo").GetComponent<UILabel>();
		Label.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_tutorial_starting_member");

		// Support position keys use the same number as the side's main position key: 2 for the
		// left (mc2_) and 3 for the right (mc3_).
		SetStaticChildText();
		SetStaticSubCharacterText(m_ParentLeftInfo, c_nLeftSub0Id, c_nLeftSub1Id, c_nLeftSub2Id,2);
		SetStaticSubCharacterText(m_ParentRightInfo, c_nRightSub0Id, c_nRightSub1Id, c_nRightSub2Id,3);
	}

	/// <summary>
	/// Fills both main buttons with the character name and main position text, and both select
	/// buttons with the start label.
	/// </summary>
	void SetStaticChildText()
	{
		Character rLeftChar = SingletonBehaviour<DBManager>.Instance.GetCharacter(c_nLeftCharId);
		Character rRightChar = SingletonBehaviour<DBManager>.Instance.GetCharacter(c_nRightCharId);

		UILabel Label;
		Transform child = m_ParentLeft.Find("BtnMainLeft");
		Label = child.Find("LabelName").GetComponent<UILabel>();
		Label.text = SingletonBehaviour<DBManager>.Instance.GetText(rLeftChar.Ch_Name_ID_Symbol);
		Label = child.Find("LabelPosition").GetComponent<UILabel>();
		Label.text = SingletonBehaviour<DBManager>.Instance.GetText("mc2_position_main"); // 메인 포지션

		child = m_ParentLeftInfo.Find("BtnLeftSelect");
		Label = child.Find("LabelStart").GetComponent<UILabel>();
		Label.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_tutorial_start"); // 시작

		child = m_ParentRight.Find("BtnMainRight");
		Label = child.Find("LabelName").GetComponent<UILabel>();
		Label.text = SingletonBehaviour<DBManager>.Instance.GetText(rRightChar.Ch_Name_ID_Symbol);
		Label = child.Find("LabelPosition").GetComponent<UILabel>();
		Label.text = SingletonBehaviour<DBManager>.Instance.GetText("mc3_position_main"); // 메인 포지션

		child = m_ParentRightInfo.Find("BtnRightSelect");
		Label = child.Find("LabelStart").GetComponent<UILabel>();
		Label.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_tutorial_start"); // 시작
	}

	/// <summary>
	/// Fills the Sub0 to Sub2 slots under Parent with name, position text and thumbnail. TextIdx
	/// builds keys such as mc2_position_support1.
	/// </summary>
	void SetStaticSubCharacterText(Transform Parent, int Sub0Id, int Sub1Id, int Sub2Id, int TextIdx)
	{
		Character rSubChar;
		Transform child = Parent.Find("Sub0");
		rSubChar = SingletonBehaviour<DBManager>.Instance.GetCharacter(Sub0Id);
		child.Find("LabelName").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText(rSubChar.Ch_Name_ID_Symbol);
		child.Find("LabelPos").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("mc{0}_position_support1", TextIdx)); // 서포트 포지션
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(child.Find("Texture").GetComponent<UISprite>(), rSubChar, 0, true);

		child = Parent.Find("Sub1");
		rSubChar = SingletonBehaviour<DBManager>.Instance.GetCharacter(Sub1Id);
		child.Find("LabelName").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText(rSubChar.Ch_Name_ID_Symbol);
		child.Find("LabelPos").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("mc{0}_position_support2", TextIdx)); // 서포트 포지션
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(child.Find("Texture").GetComponent<UISprite>(), rSubChar, 0, true);
		
		child = Parent.Find("Sub2");
		rSubChar = SingletonBehaviour<DBManager>.Instance.GetCharacter(Sub2Id);
		child.Find("LabelName").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText(rSubChar.Ch_Name_ID_Symbol);
		child.Find("LabelPos").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText(string.Format("mc{0}_position_support3", TextIdx)); // 서포트 포지션
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(child.Find("Texture").GetComponent<UISprite>(), rSubChar, 0, true);

		// rSubChar now holds the Sub2 character, so only that slot gets a skill name and
		// description.
		Skill rSkill = SingletonBehaviour<DBManager>.Instance.GetSkill(rSubChar.Skill_Main_ID);
		UILabel SkillInfo = child.Find("LabelInfo").GetComponent<UILabel>();
		SkillInfo.text = SingletonBehaviour<DBManager>.Instance.GetText(rSkill.Sk_na_id_Symbol);
		UILabel SkillDesc = child.Find("LabelEff").GetComponent<UILabel>();
		SkillDesc.text = rSkill.GetDescStr(1, 1);
	}

	/// <summary>
	/// Opens the left side by sliding the right panel 600 units right. When that slide ends,
	/// EndRightMove opens the left info panel.
	/// </summary>
	private void MainLeftBtnClick( GameObject BtnObject )
	{
		if (m_nEnableSelect == false)
			return;

		m_nCurIndex = 1;
		// 오른쪽 이동
		TweenPosition tp = m_ParentRight.GetComponent<TweenPosition>();
		tp.from = tp.transform.localPosition;
		tp.to = tp.transform.localPosition + Vector3.right * c_fMoveCharPosX;
		tp.Play(true);
		tp.Reset();
		// 콜백 등록
		tp.onFinished = EndRightMove;
		m_nEnableSelect = false;
	}

	/// <summary>
	/// Opens the right side by sliding the left panel, the right panel and the right info panel
	/// left. Only the info tween's end is watched.
	/// </summary>
	private void MainRightBtnClick()
	{
		if (m_nEnableSelect == false)
			return;

		m_nCurIndex = 2;
		TweenPosition ltp = m_ParentLeft.GetComponent<TweenPosition>();
		ltp.from = ltp.transform.localPosition;
		ltp.to = ltp.transform.localPosition + Vector3.left * c_fMoveCharPosX;
		ltp.Play(true);
		ltp.Reset();

		TweenPosition rtp = m_ParentRight.GetComponent<TweenPosition>();
		rtp.from = rtp.transform.localPosition;
		rtp.to = rtp.transform.localPosition + Vector3.left * c_fMoveCharPosX;
		rtp.Play(true);
		rtp.Reset();

		TweenPosition itp = m_ParentRightInfo.GetComponent<TweenPosition>();
		itp.from = itp.transform.localPosition;
		itp.to = itp.transform.localPosition + Vector3.left * c_fMoveCharInfoPosX;
		itp.Play(true);
		itp.Reset();

		itp.onFinished = EndMoveRightInfo;
		
		m_nEnableSelect = false;
	}
	/// <summary>
	/// Runs when the right info tween ends and ignores a tweenFactor below 1. With m_nCurIndex 0
	/// the side was just closed, so the button reverts to MainRightBtnClick. Otherwise it was
	/// opened, so the button becomes BackBtnClick and the check sprite turns 270 degrees.
	/// </summary>
	private void EndMoveRightInfo(UITweener tween)
	{
		if (tween.tweenFactor >= 1.0f)
		{
			m_nEnableSelect = true;
			Transform child = m_ParentRight.Find("BtnMainRight");
			if (m_nCurIndex == 0)
			{
				// Btn기능 바꿈
				m_ParentRight.Find("BtnMainRight").GetComponent<UIButtonMessage>().functionName = "MainRightBtnClick";
				child.Find("SprCheck").GetComponent<UISprite>().spriteName = "global_listBtn_con_check_white";
				child.Find("SprCheck").GetComponent<UISprite>().transform.localRotation = Quaternion.Euler(0, 0, 0);
			}
			else
			{
				// Btn기능 바꿈
				m_ParentRight.Find("BtnMainRight").GetComponent<UIButtonMessage>().functionName = "BackBtnClick";
				child.Find("SprCheck").GetComponent<UISprite>().spriteName = "global_listBtn_con_down_white";
				child.Find("SprCheck").GetComponent<UISprite>().transform.localRotation = Quaternion.Euler(0, 0, 270);
			}
		}
	}

	/// <summary>
	/// Closes whichever side is open. Index 1 reverses the left info tween; index 2 sends the three
	/// right-side panels to x -40, 40 and 660. m_nCurIndex is cleared before any callback runs, so
	/// the callbacks take their closing branch.
	/// </summary>
	private void BackBtnClick()
	{
		if (m_nEnableSelect == false)
			return;

		if (m_nCurIndex == 1)
		{
			MoveLeftInfo(false);
		}
		else if (m_nCurIndex == 2)
		{
			TweenPosition ltp = m_ParentLeft.GetComponent<TweenPosition>();
			ltp.from = ltp.transform.localPosition;
			ltp.to = Vector3.right * c_fLeftPosX;
			ltp.Play(true);
			ltp.Reset();

			TweenPosition rtp = m_ParentRight.GetComponent<TweenPosition>();
			rtp.from = rtp.transform.localPosition;
			rtp.to = Vector3.right * c_fRightPosX;
			rtp.Play(true);
			rtp.Reset();

			TweenPosition itp = m_ParentRightInfo.GetComponent<TweenPosition>();
			itp.from = itp.transform.localPosition;
			itp.to = Vector3.right * c_fRightInfoPosX;
			itp.Play(true);
			itp.Reset();

			itp.onFinished = EndMoveRightInfo;
		}
		m_nCurIndex = 0;
		m_nEnableSelect = false;
	}

	/// <summary>
	/// Handles the end of the right panel's tween in two cases. After MainLeftBtnClick (index 1) it
	/// opens the left info and turns the left button into a back button. After EndMoveLeftInfo's
	/// return slide (index 0) it only re-enables selection.
	/// </summary>
	private void EndRightMove(UITweener tween)
	{
		if (tween.tweenFactor >= 1.0f)
		{
			m_nEnableSelect = true;


			if (m_nCurIndex == 1)
			{
				MoveLeftInfo(true);

				// Btn기능 바꿈
				m_ParentLeft.Find("BtnMainLeft").GetComponent<UIButtonMessage>().functionName = "BackBtnClick";

				Transform child = m_ParentLeft.Find("BtnMainLeft");
				child.Find("SprCheck").GetComponent<UISprite>().spriteName = "global_listBtn_con_down_white";
				child.Find("SprCheck").GetComponent<UISprite>().transform.localRotation = Quaternion.Euler(0, 0, 270);
			}
		}
	}

	/// <summary>
	/// Plays the left info panel's own tween forward or backward. Its from and to are not set here,
	/// so the component's existing values apply.
	/// </summary>
	void MoveLeftInfo( bool bForward )
	{
		TweenPosition ltp = m_ParentLeftInfo.GetComponent<TweenPosition>();
		ltp.Play( bForward );
		ltp.Reset();

		ltp.onFinished = EndMoveLeftInfo;
	}
	/// <summary>
	/// Acts only when the left info tween has run back to its start. It unhooks itself and restores
	/// the left button, then restarts the right panel's tween toward x 40. The end of that tween
	/// runs EndRightMove, which re-enables selection.
	/// </summary>
	private void EndMoveLeftInfo(UITweener tween)
	{
		if (tween.tweenFactor <= 0.0f)
		{
			tween.onFinished = null;

			// Btn기능 바꿈
			m_ParentLeft.Find("BtnMainLeft").GetComponent<UIButtonMessage>().functionName = "MainLeftBtnClick";
			Transform child = m_ParentLeft.Find("BtnMainLeft");
			child.Find("SprCheck").GetComponent<UISprite>().spriteName = "global_listBtn_con_check_white";
			child.Find("SprCheck").GetComponent<UISprite>().transform.localRotation = Quaternion.Euler(0, 0, 0);

			TweenPosition rtp = m_ParentRight.GetComponent<TweenPosition>();
			rtp.from = rtp.transform.localPosition;
			rtp.to = Vector3.right * c_fRightPosX;
			rtp.enabled = true;
			rtp.Reset();
		}
	}

	/// <summary>
	/// Sends the current m_nCurIndex rather than a fixed side, so with nothing open the value sent
	/// is 0. The asset info is updated and TutorialManager.SetDefaultCard is called before the
	/// request goes out.
	/// </summary>
	private void RightSelectBtnClick()
	{
		if (m_bSendDefaultCardMsg)
			return;

		Debug.Log(m_nCurIndex);

		CS_DefaultCard pkMsg = new CS_DefaultCard();
		pkMsg.index = m_nCurIndex;

		// AssetInfo Setting (Singleton Client Data 에 Setting)
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DefaultCard = (byte)pkMsg.index;

		// Tutorial State에도 Setting
		SingletonBehaviour<TutorialManager>.Instance.SetDefaultCard();

		// Send Msg
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(pkMsg);

		m_bSendDefaultCardMsg = true;
	}

	/// <summary>
	/// Same body as RightSelectBtnClick; which select button was pressed does not change the value
	/// sent.
	/// </summary>
	private void LeftSelectBtnClick()
	{
		if (m_bSendDefaultCardMsg)
			return;

		Debug.Log(m_nCurIndex);

		CS_DefaultCard pkMsg = new CS_DefaultCard();
		pkMsg.index = m_nCurIndex;

		// AssetInfo Setting (Singleton Client Data 에 Setting)
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DefaultCard = (byte)pkMsg.index;
		
		// Tutorial State에도 Setting
		SingletonBehaviour<TutorialManager>.Instance.SetDefaultCard();

		// Send Msg
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(pkMsg);

		m_bSendDefaultCardMsg = true;
	}

	/// <summary>
	/// All voice buttons share CurSoundIndex, so variants advance across buttons: pressing left
	/// main then right main plays variant 1, then variant 2.
	/// </summary>
	void LeftSndBtnClick()
	{
		// left
		CSoundManager.Instance.PlayCharBattleSound(c_nLeftCharId, CurSoundIndex + 1);
		CurSoundIndex++;
	}

	void RightSndBtnClick()
	{
		// right
		CSoundManager.Instance.PlayCharBattleSound(c_nRightCharId, CurSoundIndex + 1);
		CurSoundIndex++;
	}

	void LeftSound0BtnClick()
	{
		CSoundManager.Instance.PlayCharBattleSound(c_nLeftSub0Id, CurSoundIndex + 1);
		CurSoundIndex++;
	}

	void LeftSound1BtnClick()
	{
		CSoundManager.Instance.PlayCharBattleSound(c_nLeftSub1Id, CurSoundIndex + 1);
		CurSoundIndex++;
	}

	/// <summary>
	/// The third support on each side plays a ready sound instead of a battle sound.
	/// </summary>
	void LeftSound2BtnClick()
	{
		CSoundManager.Instance.PlayCharReadySound(c_nLeftSub2Id, CurSoundIndex + 1);
		CurSoundIndex++;
	}

	void RightSound0BtnClick()
	{
		CSoundManager.Instance.PlayCharBattleSound(c_nRightSub0Id, CurSoundIndex + 1);
		CurSoundIndex++;
	}

	void RightSound1BtnClick()
	{
		CSoundManager.Instance.PlayCharBattleSound(c_nRightSub1Id, CurSoundIndex + 1);
		CurSoundIndex++;
	}

	void RightSound2BtnClick()
	{
		CSoundManager.Instance.PlayCharReadySound(c_nRightSub2Id, CurSoundIndex + 1);
		CurSoundIndex++;
	}
}

/*
 * Fills one match-shop entry from a BasicMatchMakret record. It sets count, price, currency icon,
 * match name, card art and rarity stars. The buy button is enabled, greyed out or replaced by a
 * notice, depending on a remaining cooldown and a 99-item cap. While a cooldown runs, a coroutine
 * updates the countdown every frame and calls SetData again when it ends. Tapping or long-pressing
 * the card opens a card info popup for the match's ace character. The buy button checks the
 * matching currency before opening the purchase dialog.
 */
using UnityEngine;
using System.Collections;
using System;

public class MatchShopListItem : MonoBehaviour
{
	public UILabel m_LabelCount;
	public UILabel m_LabelCost;
	public GameObject m_Gold;
	public GameObject m_Crystal;
	public UISprite m_Frame;
	public GameObject m_CardInfoObj;
	public GameObject m_RarityStarObj;
	public UITexture m_CardImgTexture;
	public UILabel m_MatchName;
	public UISprite m_SprCardBg;
	public GameObject m_BuyBtn;
	public GameObject m_DisBuyBtn;
	public UILabel m_DisNotice;
	public GameObject m_Cover;
	public GameObject m_RemainTime;
	public UILabel m_RemainTimeSec;

	/// <summary>
	/// Cap on remaining count plus one more purchase; exceeding it replaces the buy button with the
	/// excess notice.
	/// </summary>
	const int MAX_REMAIN_COUNT = 99;

	private BasicMatchMakret m_Info;
	private Character m_Character;

	/// <summary>
	/// Local wall-clock time at which the cooldown ends; it is set only when remain_second is
	/// positive.
	/// </summary>
	private DateTime? m_ResetTime;

	/// <summary>
	/// Static, so the value from the first instance's grid is shared by every list item.
	/// </summary>
	static float m_WidthPerStar = 0f;

	public void SetData( BasicMatchMakret data )
	{
		m_Info = data;

		m_LabelCount.text = string.Format( "*{0}", UIUtil.ConvertToNumStrWithComma( m_Info.count ) );
		m_LabelCost.text = UIUtil.ConvertToNumStrWithComma( m_Info.price );
		// price_type 1 shows the gold icon and price_type 2 shows the crystal icon; any other
		// value shows neither.
		m_Gold.SetActive(data.price_type == 1);
		m_Crystal.SetActive(data.price_type == 2);

		Match matchdata = SingletonBehaviour<DBManager>.Instance.GetGameMatch( data.match_id );
		m_MatchName.text = SingletonBehaviour<DBManager>.Instance.GetText( matchdata.match_na_id );

		Character character = SingletonBehaviour<DBManager>.Instance.GetCharacter( matchdata.match_player_ace );
		if( character != null )
		{
			m_MatchName.effectColor = Singleton<ResourceManager>.Instance.GetMatchTextEffColor( character.Ch_Element );
			m_MatchName.color = Singleton<ResourceManager>.Instance.GetMatchTextColor( character.Ch_Element );
		}

		// The cover shows during a cooldown or when over the cap; for example remain_count 95 and
		// count 5 give 100 > 99.
		bool bCoolTime = m_Info.remain_second > 0 || m_Info.remain_count + m_Info.count > MAX_REMAIN_COUNT ? true : false;
		m_Cover.SetActive( bCoolTime );
		// The over-cap case is tested first, so it overrides a running cooldown.
		if( m_Info.remain_count + m_Info.count > MAX_REMAIN_COUNT )
		{
			m_BuyBtn.SetActive( false );
			m_DisBuyBtn.SetActive( true );
			m_DisNotice.text = SingletonBehaviour<DBManager>.Instance.GetText( "ui_cashshop_quest_excess" );
		}
		else if( m_Info.remain_second > 0 )
		{
			m_BuyBtn.SetActive( true );
			m_BuyBtn.GetComponent<UIButton>().SetEnableWithOtherWidgets( false );
			m_DisBuyBtn.SetActive( false );
		}
		else
		{
			m_DisBuyBtn.SetActive( false );
			m_BuyBtn.SetActive( true );
			m_BuyBtn.GetComponent<UIButton>().SetEnableWithOtherWidgets( true );
		}

		m_RemainTime.SetActive( m_Info.remain_second > 0 );
		if ( m_Info.remain_second > 0 )
		{
			// remain_second is turned into an absolute end time, so the countdown does not drift
			// with frame timing.
			m_ResetTime = DateTime.Now + new TimeSpan( 0, 0, m_Info.remain_second );
			StartCoroutine( UpdateCoolTime() );
		}

		SetCard( character );
	}

	private void OnClickMatchShop()
	{
		// Needs m_Character from SetCard; only the character id is real, the rest are fixed values
		// for a preview card.
		InvenCard card = new InvenCard( 0, m_Character.Ch_ID, 1, 0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0, false );
		MsgBoxManager.Instance.CardInfoPopup.Open( card, false, true, null, true, false, false, false, true );
	}

	private void MatchShopLongPress()
	{
		InvenCard card = new InvenCard( 0, m_Character.Ch_ID, 1, 0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0, false );
		MsgBoxManager.Instance.CardInfoPopup.Open( card, false, true, null, true, false, false, false, true );
	}

	/// <summary>
	/// Refreshes the label every frame until the end time passes. It then zeroes remain_second and
	/// calls SetData again, which redraws the item without a cooldown and starts no new coroutine.
	/// </summary>
	IEnumerator UpdateCoolTime()
	{
		while ( true )
		{
			TimeSpan ts = ( DateTime )m_ResetTime - DateTime.Now;
			if ( ts.TotalSeconds <= 0 )
				break;

			m_RemainTimeSec.text = UIUtil.ConvertToCoolTimeStr( (int)ts.TotalSeconds );

			yield return new WaitForEndOfFrame();
		}

		// Zeroing remain_second first is what makes the SetData call below leave the cooldown
		// path.
		m_Info.remain_second = 0;
		SetData( m_Info );
	}

	private void OnClickBuyBtn()
	{
		// Crystal prices are checked against Cash and gold prices against Gold; an equal balance
		// is enough to open the purchase dialog.
		if( m_Info.price_type == 2 )
		{
			if( SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Cash < m_Info.price )
			{
				MsgBoxManager.Instance.MsgBoxNotice.Open( null, "ui_cashshop_gold_buy", "ui_cashshop_gold_fail" );
				return;
			}

			MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyMatch( m_Info );
		}
		else if( m_Info.price_type == 1 )
		{
			if( SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Gold < m_Info.price )
			{
				MsgBoxManager.Instance.MsgBoxYN.OpenGotoShopForBuyGold( "ui_ch_upg_run_fail_buy_title", "ui_ch_upg_run_fail_buy" );
				return;
			}

			MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyMatch( m_Info );
		}
	}

	/// <summary>
	/// Stores the character for the click handlers. With no character it shows the empty frame and
	/// hides the card info. Otherwise it styles the frame, font and background by element and
	/// rarity, sets the stars and requests the card texture.
	/// </summary>
	void SetCard( Character character )
	{
		m_Character = character;

		if( character == null )
		{
			m_Frame.spriteName = "cardM_frame_nothing";
			m_CardInfoObj.SetActive( false );
			return;
		}

		m_CardInfoObj.SetActive( true );
		m_Frame.spriteName = Singleton<ResourceManager>.Instance.GetFriendElementFrameSprName( character.Ch_Element );
		m_LabelCount.font = Singleton<ResourceManager>.Instance.GetElementNumFont( character.Ch_Element );

		// 그레이드 SetRarityStar
		SetRarityStar( character.Ch_Value, 0 );

		// 카드 이미지가 프레임 밖으로 튀어나간 문제 처리
		string cardImagePath = Singleton<ResourceManager>.Instance.GetCardImageCSName( character );
		m_CardImgTexture.enabled = false;
		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad( m_CardImgTexture.gameObject, cardImagePath, typeof(UITexture), eASSETSHADER.NONE );
		Singleton<ResourceManager>.Instance.AdjustPositionFriendListCardImg( m_CardImgTexture.transform, character );

		m_SprCardBg.spriteName = Singleton<ResourceManager>.Instance.GetCardFrameBackSpriteName( character.Ch_Element, character.Ch_Value, false, false );
	}

	void SetRarityStar( int cnt, int evolStep )
	{
		// The value is half a cell width, made negative so that the row shifts left as stars are
		// added.
		if( m_WidthPerStar == 0f )
			m_WidthPerStar = m_RarityStarObj.GetComponent<UIGrid>().cellWidth / ( -2f );

		string sprName = Singleton<ResourceManager>.Instance.GetFullSizeCardStarSprName( evolStep );
		Transform trans = m_RarityStarObj.transform;

		for( int i = 0; i < trans.childCount; i++ )
		{
			Transform child = trans.GetChild( i );
			// Star children must be named by their integer index, starting at 0; child i is shown
			// when i < cnt.
			int num = int.Parse( child.name );

			bool bSetActive = num < cnt;
			child.gameObject.SetActive( bSetActive );

			if( bSetActive )
				child.Find( "Bg" ).GetComponent<UISprite>().spriteName = sprName;
		}

		// pivot 은 Right, grid 는 Left, grid 는 Left 기준의 center 로 셀을 꾸미기 때문에 child 크기가 변하면 위치를 다시 잡아줘야 함.
		if( cnt > 0 )
		{
			Vector3 pos = trans.localPosition;
			// For example, a cellWidth of 30 gives -15, and cnt 4 moves the row to x = -45.
			pos.x = m_WidthPerStar * (cnt - 1);
			trans.localPosition = pos;
		}
	}
}

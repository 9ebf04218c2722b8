/*
 * Drives one list cell for a spirit stone. Assigning a stone shows its thumbnail, level text and
 * favorite marker, and assigning null hides the cell. IsUsed and SelectNum are kept in step: a
 * nonzero select number marks the cell used and dims it to 0.3 alpha, and clearing used resets the
 * number to zero. Render rebinds a recycled cell to another stone. It unlinks the cell from the
 * old stone's render data and restores selection, deployed and used state from the new stone's
 * data.
 */
using UnityEngine;

public class SpiritStoneListUIContent : MonoBehaviour {
	public UISprite m_ImgSpr;
	public UILabel m_TextLabel;
	public GameObject m_SelectNumObj;					// クリック時の選択コンテンツ群
	public GameObject m_FavoriteIconObj;				// お気に入り状態アイコンオブジェクト
	public GameObject m_DeployLabelObj;					// 合成タブ加工済みラベル
	public UILabel m_PlusCntLabel;						// +xx(セットオフC)強化値表示
	public SpiritStoneBehaviour m_SpiritStoneBehaviour;
	public UISprite m_Bg;

	private SpiritStone m_StoneInfo;
	private bool m_IsUsed;
	protected int m_SelectNum;
	private bool m_IsDeployed = false;

	public virtual SpiritStone StoneInfo {
		get{ return m_StoneInfo; }
		set {
			m_StoneInfo = value;

			// The thumbnail is hidden first so that a stone without card info does not keep the
			// previous stone's image.
			m_ImgSpr.gameObject.SetActive( false );
			m_SpiritStoneBehaviour.StoneInfo = m_StoneInfo;
			if( m_StoneInfo != null ) {
				gameObject.SetActive( true );
				if( m_StoneInfo.CardInfo != null ){
					m_ImgSpr.gameObject.SetActive( true );
					Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr( m_ImgSpr, m_StoneInfo.CardInfo, true, null );
				}
				PrintPlusCnt();
			}
			else{
				gameObject.SetActive( false );
				PrintPlusCnt();
				// A null stone clears deployed and used; setting IsUsed to false also resets
				// SelectNum.
				IsDeployed = false;
				IsUsed = false;
			}
			// Selection is cleared on every reassignment, and Render restores it from the stone's
			// render data afterwards.
			SelectNum = 0;
			RefreshFavoriteIcon();
		}
	}

	public virtual bool IsUsed {
		get{ return m_IsUsed; }
		set {
			if( m_IsUsed != value ){
				m_IsUsed = value;
				ImgAlpha = value ? 0.3f : 1f;
				if( value == false ){
					SelectNum = 0;   // false の場合はコンテンツの登録(合成or分解)を解除する
				}
			}
		}
	}

	public virtual int SelectNum {
		get { return m_SelectNum; }
		set {
			if( m_SelectNum != value ){
				m_SelectNum = value;
				if( m_SelectNumObj != null ){
					// IsUsed and SelectNum call each other, and the recursion ends because each
					// setter does nothing on an unchanged value. For example, going from 3 to 0
					// sets IsUsed to false, which sets SelectNum to 0, which is already 0. With no
					// m_SelectNumObj, the number never changes IsUsed.
					IsUsed = ( value != 0 );
					m_SelectNumObj.SetActive( IsUsed );
					if( m_SelectNumObj.activeSelf ){
						m_SelectNumObj.transform.Find( "Label").GetComponent<UILabel>().text = value.ToString();
					}
				}
			}
		}
	}
	
	public float ImgAlpha {
		get{ return m_Bg.alpha; }
		protected set {
			m_Bg.alpha = value;

			// Passing true includes inactive child sprites, so parts shown later already carry the
			// dimmed alpha.
			UISprite[] sprs = m_SpiritStoneBehaviour.GetComponentsInChildren<UISprite>( true );
			foreach( UISprite spr in sprs ){
				spr.alpha = value;
			}
		}
	}

	public bool IsDeployed {
		get {
			return m_IsDeployed;
		}
		set {
			if( m_IsDeployed != value ){
				m_IsDeployed = value;
				if( m_DeployLabelObj != null ){
					m_DeployLabelObj.SetActive( value );
					if( value == true ){
						m_DeployLabelObj.GetComponent<UILabel>().text = DBManager.Instance.GetText("ui_ch_title_use");
					}
				}
			}
		}
	}

	private void PrintPlusCnt() {
		if( m_PlusCntLabel != null ){
			m_PlusCntLabel.text = m_StoneInfo != null ? m_StoneInfo.LvStr : string.Empty;
		}
	}

	public void RefreshFavoriteIcon() {
		if( m_FavoriteIconObj != null ){
			m_FavoriteIconObj.SetActive( this.StoneInfo != null && this.StoneInfo.Favorite );
		}
	}

	public void Render( SpiritStone stone ) {
		// This unlinks the cell from the stone it showed before, so that stone's data setters stop
		// pushing to a cell now showing another stone.
		if( this.StoneInfo != null && this.StoneInfo.SSListRenderData.TargetContent == this ) {
			this.StoneInfo.SSListRenderData.TargetContent = null;
		}
		this.gameObject.SetActive( stone != null );
		this.StoneInfo = stone;
		if( stone == null ) {
			return;
		}
		
		stone.SSListRenderData.TargetContent = this;
		SpiritStoneListUIContentData renderData = stone.SSListRenderData;
		
		// IsUsed is cleared so the SelectNum assignment can set it. The stored IsUsed is applied
		// only if no nonzero number already did. For example, SelectNum 0 with IsUsed true leaves
		// the cell dimmed with no number shown.
		this.IsUsed = false;
		this.SelectNum = renderData.SelectNum;
		this.IsDeployed = renderData.IsDeployed;
		if( this.IsUsed == false ){
			this.IsUsed = renderData.IsUsed;
		}
	}
}

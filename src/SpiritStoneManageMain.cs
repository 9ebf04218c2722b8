/*
 * Controls the spirit stone management screen with enchant, sell and combine tabs, each tied to
 * its radio button. Awake records the singleton Instance and links each button's state change to
 * its own tab. Open shows the screen, registers it for back-button handling, hands the equipment
 * context to the enchant tab and checks one radio button. Delete, equip and favorite callbacks
 * refresh only the first active tab in the order enchant, sell, combine. The back button undoes
 * the registration and hides the screen.
 */
using UnityEngine;

public class SpiritStoneManageMain : MonoBehaviour {
	public UICheckbox m_EnchantRadioBtn;
	public UICheckbox m_SellRadioBtn;
	public UICheckbox m_CombineRadioBtn;
	public TabPageBehaviour m_EnchantTab;
	public TabPageBehaviour m_SellTab;
	public TabPageBehaviour m_CombineTab;
	public SpiritStoneListUI m_SpiritStoneListUI;
	public TweenPosition     m_TitleBarTw;			// 上部タイトルバー
	public UILabel           m_EnchantLabel;		// 強化タイトルラベル

	private InvenCard m_CardInfo;

	private enum eSpiritStoneManageTab {
		ENCHANT,		// 強化
		SELL,			// 売却
		COMPO,			// 合成
	}

	/// <summary>
	/// This is set in Awake and cleared in OnDestroy, so it is null before the first Awake and
	/// after destruction.
	/// </summary>
	public static SpiritStoneManageMain Instance { get; private set; }

	private void Awake(){
		Instance = this;

		// All three tabs are given the same TabPageParent found on this object.
		m_EnchantTab.InitCompo( gameObject.GetComponent<TabPageParent>() );
		m_SellTab.InitCompo( gameObject.GetComponent<TabPageParent>() );
		m_CombineTab.InitCompo( gameObject.GetComponent<TabPageParent>() );
		
		m_EnchantRadioBtn.onStateChange = (state)=>{ m_EnchantTab.OnStateChange( state ); };
		m_SellRadioBtn.onStateChange = (state)=>{ m_SellTab.OnStateChange( state ); };
		m_CombineRadioBtn.onStateChange = (state)=>{ m_CombineTab.OnStateChange( state ); };
	}
	
	/// <summary>
	/// This activates the tab that matches etab directly, without touching the radio buttons.
	/// </summary>
	private void OnStateChange( eSpiritStoneManageTab etab ) {
		if( etab == eSpiritStoneManageTab.ENCHANT ){
			m_EnchantTab.OnStateChange( true );
		}
		else if( etab == eSpiritStoneManageTab.SELL ){
			m_SellTab.OnStateChange( true );
		}
		else if( etab == eSpiritStoneManageTab.COMPO ){
			m_CombineTab.OnStateChange( true );
		}
	}
	
	private void OnDestroy(){
		Instance = null;
	}
	
	public void Open( bool sellF = false, InvenCard card = null, int? slotIdx = null, bool compoF = false, bool lastOpen = false ){
		gameObject.SetActive( true );

		// This registration is removed in OnClickPrevBtn; Close alone leaves it in place.
		AppBackButtonManager.Instance.AddObject( this );

		// このクラスのみで共通で処理できない物があるので強化TABへ逃がしておく
		m_EnchantTab.GetComponent<SSEnchantTab>().SetEquipInfo( card, slotIdx );

		// 強化TABのタイトルラベルが強化/装備どちらであるかを設定
		if( card == null ){
			// A null card means there is no equip target, so the title reads enchant; otherwise it
			// reads equip.
			m_EnchantLabel.text = DBManager.Instance.GetText( "ui_item_select_bt_enchant" );  // 強化
		}
		else{
			m_EnchantLabel.text = DBManager.Instance.GetText( "ui_item_select_bt_equip" );    // 装備
		}

		// 表示されていたら最新のお気に入り状態をリロード
		if( m_EnchantTab.gameObject.activeInHierarchy  ){
			m_EnchantTab.GetComponent<SSEnchantTab>().OnRefreshFavorite();
		}

		// With lastOpen, a tab that is already showing is kept, and a button is chosen only when
		// no tab is active.
		if( lastOpen == true ){
			if( m_EnchantTab.gameObject.activeInHierarchy == true||
				m_SellTab.gameObject.activeInHierarchy    == true||
				m_CombineTab.gameObject.activeInHierarchy == true ){
				return;
			}
		}

		// sellF takes priority over compoF, and enchant is the default. For example, Open(true,
		// null, null, true) checks the sell button.
		if( sellF == true ){
			m_SellRadioBtn.isChecked = true;
		}
		else if( compoF == true ){
			m_CombineRadioBtn.isChecked = true;
		}
		else{
			m_EnchantRadioBtn.isChecked = true;
			// The favorites refresh here only when both card and slotIdx are given.
			if( card != null && slotIdx != null ) {
				// 装備側からの起動時はスピリットリストのお気に入りを最新にする
				m_EnchantTab.GetComponent<SSEnchantTab>().OnRefreshFavorite();
			}
		}
	}

	// Use this for initialization
	void Start () {
		// リストの移動アニメーション
		TweenPosition tw = m_SpiritStoneListUI.GetComponent<TweenPosition>();
		// Each tween is snapped to its from position before playing, so the slide starts from its
		// start point.
		tw.position = tw.from;
		tw.Play( true );
		tw.Reset();

		// 上部のスピリットストーン管理タイトルバー移動アニメ
		m_TitleBarTw.position = m_TitleBarTw.from;
		m_TitleBarTw.Play( true );
		m_TitleBarTw.Reset();
	}
	
	// Update is called once per frame
	void Update () {
	}

	// ストーン削除後の更新
	public void OnRecvDel() {
		// After a delete, the list reloads from the inventory with false, and then the first
		// active tab refreshes its favorites.
		m_SpiritStoneListUI.LoadFromInven( false );
		if( m_EnchantTab.gameObject.activeInHierarchy  ){
			m_EnchantTab.GetComponent<SSEnchantTab>().OnRefreshFavorite();
		}else if( m_SellTab.gameObject.activeInHierarchy  ){
			m_SellTab.GetComponent<SSSellTab>().OnRefreshFavorite();
		}
		else if( m_CombineTab.gameObject.activeInHierarchy  ){
			m_CombineTab.GetComponent<SSCombineTab>().OnRefreshFavorite();
		}
	}

	// ストーン装着後の更新
	public void OnRecvEquip() {
		// After equipping, the list reloads with true, using the same tab order as after a delete.
		m_SpiritStoneListUI.LoadFromInven( true );
		if( m_EnchantTab.gameObject.activeInHierarchy  ){
			m_EnchantTab.GetComponent<SSEnchantTab>().OnRefreshFavorite();
		}else if( m_SellTab.gameObject.activeInHierarchy  ){
			m_SellTab.GetComponent<SSSellTab>().OnRefreshFavorite();
		}
		else if( m_CombineTab.gameObject.activeInHierarchy  ){
			m_CombineTab.GetComponent<SSCombineTab>().OnRefreshFavorite();
		}
	}

	// ストーンのお気に入りを変更
	public void OnRefreshFavorite() {
		// This refreshes only the first active tab; it does not reload the list.
		if( m_EnchantTab.gameObject.activeInHierarchy  ){
			m_EnchantTab.GetComponent<SSEnchantTab>().OnRefreshFavorite();
		}else if( m_SellTab.gameObject.activeInHierarchy  ){
			m_SellTab.GetComponent<SSSellTab>().OnRefreshFavorite();
		}
		else if( m_CombineTab.gameObject.activeInHierarchy  ){
			m_CombineTab.GetComponent<SSCombineTab>().OnRefreshFavorite();
		}
	}

	// スピリットストーンのマネージメント画面を閉じる
	public void Close() {
		gameObject.SetActive( false );
	}

	// 戻るボタン
	public void OnClickPrevBtn() {
		// The registration added in Open is removed before the screen is hidden.
		AppBackButtonManager.Instance.RemoveObject( this );

		Close();
	}

	// Androidの戻るボタン
	public void AppBackButtonClick() {
		// 合成タブ表示中は詳細ポップアップを閉じる
		if( m_CombineTab.gameObject.activeInHierarchy  ){
			// Only the combine tab's detail popup is closed here; the rest follows the same path
			// as the on-screen back button.
			m_CombineTab.GetComponent<SSCombineTab>().StoneInfoPopup.Close();
		}
		OnClickPrevBtn();
	}
}

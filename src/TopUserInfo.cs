/*
 * Fills the top user-info panel from the player asset, DB, PVP and resource singletons, and routes
 * its buttons to MenuMain, the shop message box, the tutorial and the network manager. Awake first
 * records the full-bar widths of the stamina and spirit sliders. It then writes the final values
 * directly with SetUserInfo. After that, SetIncreaseUserInfo attaches counter and slider animators
 * that run the same stats up from zero. DestroyIncUserInfo removes those added animators
 * immediately.
 */
using UnityEngine;

public class TopUserInfo : MonoBehaviour
{
	// GameObject UserInfo... ------------------------------------------------
    protected Transform m_transform = null;
    
    public UILabel			LabelName = null;   
    public UILabel			LabelGold = null;
    public UILabel			LabelCash = null;
	public UILabel			LabelGP = null;
    public UILabel 			LabelST = null;
    public UILabel			LabelBP = null;
	public UILabel			LabelDimensionStone = null;
	public UISlider			SliderRank = null;
    public UISlider			SliderST = null;
    public UISlider			SliderBP = null;
	
	public UISprite			SprPVPLeague = null;
	public UISprite			SprBossIcon = null;
	
	public CUpdateGlobe		Globe = null;
	// UserInfoIncrease -----------------
    private const float c_fIncreaseTime = 0.8f;
    private const float c_fDelayTime = 0.5f;
	
	/// <summary>
	/// Foreground x scale of each slider at value 1. It is captured in Awake and used as the full
	/// size when converting stamina or spirit to sliced-bar values.
	/// </summary>
	private float m_fProgressBarSTFullSize = 0.0f;
	private float m_fProgressBarBPFullSize = 0.0f;
	
	
    protected virtual void Awake()
    {
        m_transform = transform;
        
		if(SliderST!=null)
		{
			// The slider is set to 1 before the Foreground scale is read, so the stored width is
			// the full-bar width.
			SliderST.sliderValue = 1f;
		}

		if(SliderBP!=null)
		{
			SliderBP.sliderValue = 1f;
		}
		
		m_fProgressBarSTFullSize = SliderST.transform.Find("Foreground").localScale.x;
		m_fProgressBarBPFullSize = SliderBP.transform.Find("Foreground").localScale.x;
		
		// Fills the rank text's format string with HomeLv, wraps it in brackets, and appends the
		// nickname with no separator.
		LabelName.text = Util.GetAppendString("[", string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_friend_rank"), SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv), "]", SingletonBehaviour<PlayerAssetManager>.Instance.NickName);
		BoxColliderUILabel boxCollider = LabelName.GetComponentInChildren<BoxColliderUILabel>();

		if(boxCollider!=null)
		{
			// Runs after the label text is set, so it works on the finished name.
			boxCollider.SetSize();
		}
        
        // The order matters. Final values are written first, then the animators are added on top
        // of the same labels and sliders.
        SetUserInfo();
        SetIncreaseUserInfo();
	}
	
	// --------------- UserInfo... ----------------
	private void SetUserInfo()
    {
        LabelGold.text = UIUtil.ConvertToNumStrWithComma(SingletonBehaviour<PlayerAssetManager>.Instance.Gold);
        LabelCash.text = UIUtil.ConvertToNumStrWithComma(SingletonBehaviour<PlayerAssetManager>.Instance.Cash);
		LabelGP.text = UIUtil.ConvertToNumStrWithComma(SingletonBehaviour<PlayerAssetManager>.Instance.GP);
        LabelST.text = Util.GetAppendString(SingletonBehaviour<PlayerAssetManager>.Instance.ST.ToString(), "/", SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxStamina.ToString());
        LabelBP.text = Util.GetAppendString(SingletonBehaviour<PlayerAssetManager>.Instance.BP.ToString(), "/", SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxSpirit.ToString());
		
		LabelDimensionStone.text = UIUtil.ConvertToNumStrWithComma(SingletonBehaviour<PlayerAssetManager>.Instance.DimensionStone);
			
		int curExp = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp;
		int maxExp = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeMaxExp;
        SetProgressBar(SliderRank, curExp, maxExp);
        
		int curST = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Stamina;
		int maxST = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxStamina;
        // Stamina is clamped to its maximum so the bar cannot pass 1. For example, 120 of 100 is
        // shown as 100/100, which is 1.0.
        SetProgressBar(SliderST, System.Math.Min(curST, maxST), maxST);
		
		int curBP = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Spirit;
		int maxBP = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxSpirit;
		SetProgressBar(SliderBP, curBP, maxBP);
		
		SprPVPLeague.spriteName = Singleton<PVPManager>.Instance.GetLeagueSpriteName(Singleton<PVPManager>.Instance.GetLeague(Singleton<PVPManager>.Instance.PVPScore));
		
		Singleton<ResourceManager>.Instance.SetBossPointIconSpr(SprBossIcon);
		
		// Passes one less than the player's Globe value.
		Globe.UpdateEnableGlobe(SingletonBehaviour<PlayerAssetManager>.Instance.Globe - 1);
    }
    
    private void SetProgressBar(UISlider slider, int Current, int Max)
	{
		// Uses float division, so 30 of 120 gives 0.25. A Max of 0 gives Infinity, or NaN when
		// Current is also 0.
		slider.sliderValue = (float)Current / (float)Max;
	}
	
	// --------------- UserInfoIncrease... ----------------
	private void SetIncreaseUserInfo()
	{
		CIncreaseNum Inc = null;
		string MaxString = "";
		
		// Stamina/Spirit -------------
		MaxString = string.Format("/{0}", SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxStamina);
		// Each call adds a new component by name. The "/max" suffix is passed so the counting
		// label keeps its total, as in "57/100".
		Inc = (CIncreaseNum)LabelST.gameObject.AddComponent("CIncreaseNum");
		Inc.SetIncreaseNumber(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Stamina, c_fIncreaseTime, null, null, MaxString);
		
		MaxString = string.Format("/{0}", SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxSpirit);
		Inc = (CIncreaseNum)LabelBP.gameObject.AddComponent("CIncreaseNum");
		Inc.SetIncreaseNumber(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Spirit, c_fIncreaseTime, null, null, MaxString);
		
		float curValue = 0.0f;
		float maxValue = 0.0f;
		
		CSmoothIncreaseUISlider incSlider = null;
		
		// Exp/Stamina/Spirit -------------
		int reqTotalExp = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp(SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv);
		// Both values are cumulative experience totals. Their difference is the experience span of
		// the current effective level.
		int reqTotalNextExp = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp(SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv + 1);
		float curExpMaxExp = (float)(reqTotalNextExp - reqTotalExp);
		
		incSlider = (CSmoothIncreaseUISlider)SliderRank.gameObject.AddComponent("CSmoothIncreaseUISlider");
		// Experience is measured from the start of the level. For example, with totals 1000 and
		// 1500 and HomeExp 1200, the result is (1200-1000)/500 = 0.4. If the two totals are equal,
		// the span is 0 and the division gives Infinity or NaN.
		float curSliderValue = ((int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - reqTotalExp) / curExpMaxExp;
		incSlider.SetParam(0.0f, curSliderValue, c_fIncreaseTime, c_fDelayTime);

		incSlider = (CSmoothIncreaseUISlider)SliderST.gameObject.AddComponent("CSmoothIncreaseUISlider");
		float curStamina = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Stamina;
		float maxStamina = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxStamina;
		// Start and end are both converted through GetSlicedProgressBarValue with the stored full
		// width. The start is the value for 0 stamina and the end is for the clamped current
		// stamina.
		curValue = UIUtil.GetSlicedProgressBarValue(SliderST.transform, m_fProgressBarSTFullSize, 0.0f, maxStamina);
		maxValue = UIUtil.GetSlicedProgressBarValue(SliderST.transform, m_fProgressBarSTFullSize, System.Math.Min(curStamina, maxStamina), maxStamina);
		incSlider.SetParam(curValue, maxValue, c_fIncreaseTime, c_fDelayTime);
		
		incSlider = (CSmoothIncreaseUISlider)SliderBP.gameObject.AddComponent("CSmoothIncreaseUISlider");
		float curSpirit = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Spirit;
		float maxSpirit = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxSpirit;
		// Spirit follows the same conversion, but its current value is passed without clamping.
		curValue = UIUtil.GetSlicedProgressBarValue(SliderBP.transform, m_fProgressBarBPFullSize, 0.0f, maxSpirit);
		maxValue = UIUtil.GetSlicedProgressBarValue(SliderBP.transform, m_fProgressBarBPFullSize, curSpirit, maxSpirit);
		incSlider.SetParam(curValue, maxValue, c_fIncreaseTime, c_fDelayTime);
	}

	/// <summary>
	/// Each lookup is null-checked, so a call made when no animator was added, or a repeat call,
	/// removes nothing more. DestroyImmediate removes the components within the same frame.
	/// </summary>
	public void DestroyIncUserInfo()
    {
        CIncreaseNum inc = null;
		CSmoothIncreaseUISlider incSlider = null;

        inc = LabelST.GetComponent<CIncreaseNum>();       
        if(inc!=null)
		{
			GameObject.DestroyImmediate(inc);
		}
		
        inc = LabelBP.GetComponent<CIncreaseNum>();       
        if(inc!=null)
		{
			GameObject.DestroyImmediate(inc);
		}
		incSlider = SliderRank.GetComponent<CSmoothIncreaseUISlider>();
		if(incSlider!=null)
		{
			GameObject.DestroyImmediate(incSlider);
		}
		
		incSlider = SliderST.GetComponent<CSmoothIncreaseUISlider>();
		if(incSlider!=null)
		{
			GameObject.DestroyImmediate(incSlider);
		}
		
		incSlider = SliderBP.GetComponent<CSmoothIncreaseUISlider>();
		if(incSlider!=null)
		{
			GameObject.DestroyImmediate(incSlider);
		}
    }

    public void BackBtnClick()
	{
		MenuMain.instance.onGotoBack();
	}
	
    public void HomeBtnClick()
	{
		MenuMain.instance.onGoToMain();

		// CreateInstance is tested first, and && short-circuits, so Instance is not read unless
		// that test passes. The tutorial advances only at STEP_MISSION16, and only after
		// navigation home.
		if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MISSION16))
		{
			SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
		}
	}
    
    void RestoreSTBtnClick()
    {
        // Opens the shop message box for buying stamina. The spirit handler below passes BP
        // instead.
        MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther(eShopCategory.ST);
    }

    void RestoreBPBtnClick()
    {
        MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther(eShopCategory.BP);
    }

    void BuyCashBtnClick()
    {
		MenuMain.instance.OpenBuyCashPage();
    }

    void BuyGoldBtnClick()
    {
		MenuMain.instance.OpenBuyGoldPage();
    }
	
	void NickNameBtnClick()
	{	
		MenuMain.instance.ProfileBtnClick();
	}
	
	void GPBtnClick()
	{
		// Goes to the main menu before opening the transfer market. GP opens the NORMAL market and
		// boss points open the EVENT market.
		MenuMain.instance.onGoToMain();
		MenuMain.instance.ShowTransferMarket(TransferMarketPanel.eTransferMarketType.NORMAL);		
	}
	
	void BossPointBtnClick()
	{
		MenuMain.instance.onGoToMain();
		MenuMain.instance.ShowTransferMarket(TransferMarketPanel.eTransferMarketType.EVENT);
		
	}

	void ChatBtnClick()
	{
		MenuMain.instance.ChatBtnClick();
	}
	
	/// <summary>
	/// Sends a network request to check whether the VIP store can be bought from, instead of
	/// opening a page directly.
	/// </summary>
	void DimensionStoneBtnClick() { SingletonBehaviour<NetworkManager>.Instance.ReqVipStoreBuyable(); }
}

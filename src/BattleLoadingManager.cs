/*
 * Runs the loading screen shown before the battle scene. Awake resets both players' positions and
 * fills the player and rival bars with each side's ace card name, icon and main image, plus a
 * hidden flash copy of that image. Start then runs two coroutines side by side. One plays a random
 * voice for each ace card, three seconds apart. The other loads the "Battle" scene in the
 * background with activation held back. The switch only happens once LoopEnd or FuncEndWin sets
 * allowSceneActivation to true; no method in this class calls either of them.
 */
using UnityEngine;
using System.Collections;

public class BattleLoadingManager : MonoBehaviour
{
	AsyncOperation m_LoadAsync;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance returns null once this screen is gone.
	/// </summary>
	static  BattleLoadingManager s_Instance = null;

	public static  BattleLoadingManager Instance{
		get{ return s_Instance; }
	}
	
	public Transform m_PanelBackGround;
	public Transform m_PanelPlayerBar;
	GameObject m_FlashUserObject = null;
	GameObject m_FlashRivalObject = null;
	
	public AudioSource m_AudioSourceUser;
	public AudioSource m_AudioSourceRival;
	
	AudioClip m_SoundUserPlayer;
	AudioClip m_SoundRivalPlayer;
	
	public GameObject m_MCLoading;
	
	void OnDestroy()
	{
		s_Instance =  null;
	}
	
	void Awake()
	{
		s_Instance = this;

		CSoundManager.Instance.StopBGM();
		Singleton<BattleInfo>.Instance.UserPlayer.InitUserPosition();
		Singleton<BattleInfo>.Instance.RivalPlayer.InitUserPosition();
		
		Transform playerPanel = m_PanelPlayerBar.Find("PlayerBar");
		Transform rivalPanel = m_PanelPlayerBar.Find("RivalBar");
		
		// Ace cards are read in Awake because the sound coroutine started in Start needs their
		// IDs, and Awake runs before Start.
		UserPlayerAceCard = Singleton<BattleInfo>.Instance.UserPlayer.GetAceCard();
		RivalPlayerAceCard = Singleton<BattleInfo>.Instance.RivalPlayer.GetAceCard();
		
		SetPlayerObject(playerPanel, UserPlayerAceCard);
		SetPlayerObject(rivalPanel, RivalPlayerAceCard);
	}
	
	void Start()
	{
		m_MCLoading.gameObject.SetActive(true);

		StartCoroutine( ProcLoadingSound() );
		
		StartCoroutine( ProcNextSceneLoad() );
	}
	
	void SetPlayerObject(Transform PlayerParent , Card PlayerCardInfo)
	{
		SetName(PlayerParent, PlayerCardInfo);
		SetIcon(PlayerParent, PlayerCardInfo);
		SetMainTexture(PlayerParent, PlayerCardInfo);
		SetMainFlashTexture(PlayerParent, PlayerCardInfo);
	}
	
	void SetName(Transform Parent, Card CardInfo)
	{
		UILabel LabelName = Parent.Find("LabelName").GetComponent<UILabel>();
		LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText(CardInfo.data.CharInfo.Ch_Name_ID_Symbol);
	}
	
	void SetIcon(Transform Parent, Card CardInfo)
	{
		UISprite spIcon = Parent.Find("TextureIcon").GetComponent<UISprite>();
		
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(spIcon, CardInfo.data, true, null);
	}
	
	void SetMainTexture(Transform Parent, Card CardInfo)
	{
		UITexture TexMain = Parent.Find("TextureMain").GetComponent<UITexture>();
		
		string mainTex = Singleton<ResourceManager>.Instance.GetCardImageCSName( CardInfo.data.CharInfo );
		
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad( TexMain.gameObject, mainTex, typeof(UITexture), eASSETSHADER.NONE );
	}
	
	void SetMainFlashTexture(Transform Parent, Card CardInfo)
	{
		UITexture TexMain = Parent.Find("TextureMain_Flash").GetComponent<UITexture>();
		
		string mainTex = Singleton<ResourceManager>.Instance.GetCardImageCSName( CardInfo.data.CharInfo );
		
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexMain.gameObject, mainTex, typeof(UITexture), eASSETSHADER.NONE);
		
		// The flash image is loaded now but stays hidden until FuncFlash turns it on.
		TexMain.gameObject.SetActive(false);
	}
	
	Card UserPlayerAceCard;
	Card RivalPlayerAceCard;
	
	public IEnumerator ProcLoadingSound()
	{
		// Waits one frame before the first voice plays.
		yield return null;
		
		if(m_AudioSourceUser != null)
		{
			CSoundManager.Instance.PlayBattleRandomCharSound(m_AudioSourceUser, UserPlayerAceCard.data.ID , 1, 3);
			// Holds the rival's voice back three seconds so the two voices do not overlap.
			yield return new WaitForSeconds(3f);
		}
		
		if(m_AudioSourceRival != null)
		{
			CSoundManager.Instance.PlayBattleRandomCharSound(m_AudioSourceRival, RivalPlayerAceCard.data.ID, 1, 3);	
			yield return new WaitForSeconds(3f);
		}
	}
	
	public IEnumerator ProcNextSceneLoad()
	{
		// The load starts 0.3 s after Start, so m_LoadAsync stays null until then.
		yield return new WaitForSeconds(0.3f);
		
		m_LoadAsync = Application.LoadLevelAsync("Battle");
		// With activation held back, Unity stops progress at 0.9 and isDone stays false, so the
		// loop below waits for 0.9 rather than isDone.
		m_LoadAsync.allowSceneActivation = false;
		
		while(m_LoadAsync.progress < 0.9f)  
		{
			Debug.Log(m_LoadAsync.progress);
			Debug.Log(m_LoadAsync.isDone);
			yield return null;
		}
		
		// Records BATTLE as the target scene once loading has reached the held state.
		SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene = eSCENE.BATTLE;
	}
	
	void LoopEnd()
	{
		// Must run only after ProcNextSceneLoad has assigned m_LoadAsync, at least 0.3 s after
		// Start.
		m_LoadAsync.allowSceneActivation = true;
		
	}
	
	void FuncIllustFlash()
	{
		Debug.Log("FuncIllustFlash");
	}
	
	void FuncFlash(Transform Parent)
	{
		GameObject NextObject = Parent.Find("TextureMain_Flash").gameObject;
		NextObject.SetActive(true);
		// CFlashActive blinks this texture a few times and then removes itself.
		NextObject.AddComponent("CFlashActive");
	}
	
	void FuncEndWin()
	{
		Debug.Log("FuncEndWin");
		// Like LoopEnd, this lets the loaded Battle scene activate, so it has the same timing
		// requirement.
		m_LoadAsync.allowSceneActivation = true;
	}
	
}

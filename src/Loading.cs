/*
 * Runs the loading screen shown between scenes: it frees unused memory, picks a layout, then loads
 * the target scene in a coroutine while filling a progress bar. The layout is a random tip image,
 * or for battle loads only, a coin flip may choose a random character card with stars, name and
 * quote. Start must pick a layout before the coroutine runs, because that choice sets which label
 * and bar the progress goes to. The coroutine waits for any texture disabled for an async load to
 * report enabled again. For login loads it also preloads atlases. It then shows fake progress
 * until the real load reaches 0.9 and activates the scene. The back button is off while this
 * object is enabled.
 */
using UnityEngine;
using System.Collections;
using System;
using Object=System.Object;

public class Loading : MonoBehaviour
{
    public const int LOADING_TIP_COUNT = 23;

    [SerializeField]
    public GameObject m_ImageTipType;

    [SerializeField]
    public UISlider m_ImageTipTypeLoadingProgressBar;

    [SerializeField]
    public UILabel m_ImageTipTypeLoadingPercentLabel;

    /// <summary>
    /// Start activates one entry, picked at random, for each loading screen; the array needs at
    /// least one element because its length is used as a modulus.
    /// </summary>
    [SerializeField]
    public GameObject[] m_arImageTipObjects = null;

    /// <summary>
    /// Its enabled flag also signals load completion: LoadBattleBackGround disables it before an
    /// async texture load, and LoadScene waits until it is enabled again.
    /// </summary>
    [SerializeField]
    public UITexture m_LoadBattleBackground = null;


    [SerializeField]
    public GameObject m_CharacterTypeObj;

    [SerializeField]
    public UITexture m_CharacterTypeCharImg;

    [SerializeField]
    public GameObject m_CharacterTypeRarityStarObj;

    [SerializeField]
    public UILabel m_CharacterTypeCharNameLabel;

    [SerializeField]
    public UILabel m_CharacterTypeCharDialogueLabel;

    [SerializeField]
    public UISlider m_CharacterTypeLoadingProgressBar;

    [SerializeField]
    public UILabel m_CharacterTypeLoadingPercentLabel;

    [SerializeField]
    private BattleAtlasMaker m_BattleAtlasMaker;

    /// <summary>
    /// Point at the label and bar of whichever layout Start chose; SetLoadingPercent skips either
    /// one while it is null.
    /// </summary>
    private UILabel CurLoadingPercentLabel { get; set; }
    private UISlider CurLoadingProgressBar { get; set; }
    /// <summary>
    /// Shown progress that climbs on its own schedule, separate from the real async progress; see
    /// AdjustFakeProgress.
    /// </summary>
    private float FakeProgress { get; set; }
    
    AsyncOperation m_AsyncLoad = null ;
    bool EndLoad = false ;

    void OnEnable()
    {
        // Blocks back-button handling so the player cannot leave mid-load; OnDisable turns it back
        // on.
        AppBackButtonManager.Instance.enabled = false ;
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.enabled = true ;
    }

    void Start()
    {
        // Unloads unused assets before and after destroying bundles, so assets that became
        // unreferenced once the bundles were gone are also released before the forced GC.
        Resources.UnloadUnusedAssets();

        if (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.BATTLE
            || SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN)
        {
            SingletonBehaviour<AssetBundleManager>.Instance.DestroyAllBundles();
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // High priority lets Unity spend more of each frame on async loading.
        Application.backgroundLoadingPriority = ThreadPriority.High;


        // Enabled by default so LoadScene's wait on it passes at once, unless LoadBattleBackGround
        // disables it for a pending load.
        m_LoadBattleBackground.enabled = true;

        if (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.BATTLE)
        {
            LoadBattleBackGround();
        }

        m_CharacterTypeObj.SetActive(false);
        m_ImageTipType.SetActive(false);

        DateTime t = DateTime.Now;

        // The seed is milliseconds plus seconds, e.g. 12:00:07.350 gives 350 + 7 = 357, so it
        // always falls in 0..1058.
        UnityEngine.Random.seed = ( t.Millisecond + t.Second);

        bool characterType = false;
        if (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.BATTLE)
        {            
            // Only a battle load can use the character layout, and only when Random.value exceeds
            // 0.5.
            if (UnityEngine.Random.value > 0.5f)   // 50 %
              characterType = true;
        }

        if (characterType)
            InitCharacterType();
        else
            InitImageTipType();

        // Runs after an Init method so the current label and bar are already assigned.
        SetLoadingPercent(0f);
        FakeProgress = 0f;
        StartCoroutine(LoadScene());
    }

    void InitImageTipType()
    {
        m_ImageTipType.SetActive(true);
        CurLoadingPercentLabel = m_ImageTipTypeLoadingPercentLabel;
        CurLoadingProgressBar = m_ImageTipTypeLoadingProgressBar;

        // Range(0, 100) returns 0..99, which is folded onto the array, e.g. 57 % 5 = 2 for five
        // tips.
        int tipindex =  UnityEngine.Random.Range(0, 100) % m_arImageTipObjects.Length; 
        m_arImageTipObjects[tipindex].SetActive(true);
    }
    
    void InitCharacterType()
    {
        m_CharacterTypeObj.SetActive(true);
        CurLoadingPercentLabel = m_CharacterTypeLoadingPercentLabel;
        CurLoadingProgressBar = m_CharacterTypeLoadingProgressBar;
        
        // Picks a random dialogue row, then looks up the character it refers to for the image,
        // stars and name.
        LtCharacter ltCharacter = SingletonBehaviour<DBManager>.Instance.GetRandomLtCharacter();
        Character character = SingletonBehaviour<DBManager>.Instance.GetCharacter(ltCharacter.Lt_character_id);

        //Load
        //Image
        m_CharacterTypeCharImg.enabled = false;
        // The image was disabled just before this async texture load; LoadScene polls its enabled
        // flag to know when the load is done.
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_CharacterTypeCharImg.gameObject, Singleton<ResourceManager>.Instance.GetCardImageCSName(character), typeof(UITexture), eASSETSHADER.NONE);
        
        // Special cards always use the step-0 star sprite; other cards use their current evolution
        // step.
        int         iRareStep = ( character.Ch_Sorttype_Enum == eChSortType.SPECIAL_CARD ? 0 : character.GetCurEvolStep(false) );
        string      strStarSpriteName = Singleton<ResourceManager>.Instance.GetFullSizeCardStarSprName( iRareStep );

        //Rarity Star.
        Transform rarityStarObjTransform = m_CharacterTypeRarityStarObj.transform;
        for (int i = 0; i < rarityStarObjTransform.childCount; i++)
        {
            Transform childTransform = rarityStarObjTransform.GetChild(i);
            // Star children must be named by integer index or int.Parse throws; child n shows when
            // n < Ch_Value, e.g. Ch_Value 3 shows children 0, 1 and 2.
            bool isActive = int.Parse(childTransform.name) < character.Ch_Value;
            childTransform.gameObject.SetActive(isActive);

            if (isActive)
            {
                childTransform.Find("Bg").GetComponent<UISprite>().spriteName = strStarSpriteName;
            }
        }
        if (character.Ch_Value > 0)
        {
            Vector3 startPos = rarityStarObjTransform.localPosition;
            // Shifts the row left by half a cell for each star past the first, centering it:
            // cellWidth 40 with 3 stars gives x = -20 × 2 = -40.
            startPos.x = (m_CharacterTypeRarityStarObj.GetComponent<UIGrid>().cellWidth / -2) * (character.Ch_Value - 1);
            rarityStarObjTransform.localPosition = startPos;
        }

        m_CharacterTypeCharNameLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(character.Ch_Name_ID_Symbol);
        m_CharacterTypeCharDialogueLabel.text = string.Format("\"{0}\"", SingletonBehaviour<DBManager>.Instance.GetText(ltCharacter.Lt_character_text_id_Symbol));
    }    

    void SetLoadingPercent(float progress)
    {
        // Clamps only the top; values at or below 1 pass through unchanged.
        if (progress > 1.0f)
            progress = 1.0f;

        if(CurLoadingPercentLabel != null)
            CurLoadingPercentLabel.text = String.Format("{0:d}%", (int)(progress * 100.0f));
                       
        if( CurLoadingProgressBar != null)
            CurLoadingProgressBar.sliderValue = progress;
    }


    float AdjustFakeProgress()
    {
        // Adds 0.1 per call below 0.7, then 0.01 per call until 0.9, then holds, so the bar slows
        // near the end and never passes roughly 0.9 before the real load finishes.
        if (FakeProgress < 0.9f)
        {
            if (FakeProgress >= 0.7f)
                FakeProgress += 0.01f;
            else
                FakeProgress += 0.1f;            
        }
        return FakeProgress;
    }

    IEnumerator LoadScene()
    {
        // Skips one frame so the async texture loads started in Start can begin.
        yield return null;

        // In the tip layout this image is never disabled, so this loop exits immediately.
        while (m_CharacterTypeCharImg.enabled == false)
        {
            yield return null;
        }

        while ( m_LoadBattleBackground.enabled == false )
        {
            yield return null;
        }

        // For login loads, both atlas loads are started, but only the thumbnail atlas is awaited.
        if (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.LOGIN)
        {
            SingletonBehaviour<ThumbnailAtlasManager>.Instance.StartLoadAtlas();
            SingletonBehaviour<HeroineAtlasManager>.Instance.StartLoadAtlas();

            while (SingletonBehaviour<ThumbnailAtlasManager>.Instance.IsLoaded == false)
            {
                yield return null;
            }
        }

        m_AsyncLoad = Application.LoadLevelAsync(SingletonBehaviour<LoadSceneManager>.Instance.GetCurLoadSceneName());

        // With activation held off, Unity stops the async progress at 0.9 until activation is
        // allowed, which is why the loop waits for 0.9 rather than 1.
        m_AsyncLoad.allowSceneActivation = false;
        while (m_AsyncLoad.progress < 0.9f)
        {
            yield return null;
            // Called once per frame; the shown value follows AdjustFakeProgress, not
            // m_AsyncLoad.progress.
            SetLoadingPercent(AdjustFakeProgress());
        }

        // Forces a full bar just before the scene is activated.
        SetLoadingPercent(1f);
        SingletonBehaviourChildList.DetachParent();
        // Letting activation proceed replaces the current scene, ending this loading screen.
        m_AsyncLoad.allowSceneActivation = true;
    }

    private void LoadBattleBackGround()
    {
        // Disabled here so LoadScene waits until the background texture load enables it again.
        m_LoadBattleBackground.enabled = false;
        string path = Singleton<ResourceManager>.Instance.GetBattleBackgroundName(Singleton<BattleInfo>.Instance.Background );
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_LoadBattleBackground.gameObject, path, typeof(UITexture),eASSETSHADER.NONE );
    }
}

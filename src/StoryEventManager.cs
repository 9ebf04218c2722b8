/*
 * Plays a scripted story for a scenario match as a series of scenes whose content is built under
 * one container object. ExecuteProcStart loads the match data, takes Scene[0]'s Order as the
 * current step, and builds the title, background, title effect and menu. When the title's alpha
 * tween finishes, the rest of that first scene is shown. After that, NextClick steps through
 * captions and then moves to the first scene in list order whose Order is above the step. Ending
 * or skipping clears all content, saves a per-match seen flag in PlayerPrefs and runs the end
 * action, which must be set after ExecuteProcStart because that call resets it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryEventManager : SingletonBehaviour<StoryEventManager>
{
	private const float c_fMoveOutCaptionPosX = -1500f;
	public const float c_fCaptionCardRevisionX = 30f;

	private Transform m_transform;

	/// <summary>
	/// Formatted with the match ID to build the PlayerPrefs key, so match 12 gives "StoryEvent_12";
	/// a stored 1 marks that story as seen.
	/// </summary>
	private const string c_strStoryEventKey = "StoryEvent_{0}";

	/// <summary>
	/// Holds all scene content: SE_ components are added to this object itself and prefabs become
	/// its children, so clearing it removes the whole scene.
	/// </summary>
	public GameObject m_ParentCurObject { get; set; }
	private ScenarioMatch m_ScenarioMatchData;
	private Scene m_SceneData;

	/// <summary>
	/// Order of the scene now shown; SetNextScene compares scene Orders against it, and
	/// AllClearCurrentStoryEvent resets it to 0.
	/// </summary>
	public int m_Step;
	
	public string m_MainTitle { get; set; }
	public string m_SubTitle { get; set; }

	public GameObject m_TitleEffectObject { get; set; }

	private System.Action m_EndActionStoryEventProc;

	public List<Caption> m_CaptionDataList = new List<Caption>();
	
	/// <summary>
	/// Queued caption objects: index 0 is the caption on screen and index 1 the next one;
	/// ShowNextCaption activates 1 and then destroys 0.
	/// </summary>
	public List<GameObject> m_SceneCaptionList = new List<GameObject>();
	
	public GameObject m_CaptionListPopupObject { get; set; }
	
	/// <summary>
	/// Counts caption advances since the story started, is not reset between scenes, and is
	/// compared with the total count in m_CaptionDataList.
	/// </summary>
	public int CaptionIndex { get; set; }
	
	public bool CurFirstScene { get; set; }

	/// <summary>
	/// Stays false until the title has moved out; NextClick ignores every click until then.
	/// </summary>
	public bool EndTitleEffect { get; set; }

	public AssetBundle AdditionAssetBundle{ get; set; }
	
	public UIAtlas AdditionAtlas { get; set; }
	
	#region unity

	void Awake()
	{
		base.Awake();

		transform.gameObject.layer = 8;	//NGUILayer;

		m_ParentCurObject = new GameObject( "CurObjects" );
		m_ParentCurObject.transform.parent = transform;
		m_ParentCurObject.layer = 8; //NGUILayer;
		// The UIPanel lets the container draw the NGUI widgets placed under it.
		m_ParentCurObject.AddComponent<UIPanel>();

		m_ScenarioMatchData = null;
		
		m_EndActionStoryEventProc = null;

		m_CaptionDataList.Clear();
		m_SceneCaptionList.Clear();

		m_transform = transform;
	}

	void OnDestroy()
	{
		m_EndActionStoryEventProc = null;
	}

	public void Initialize()
	{
		AttachNGUIAnchor();
	}

	void AttachNGUIAnchor()
	{
		UIUtil.AttachNGUIAnchor(m_transform, 200);
	}

	public void DetachNGUIAnchor()
	{
		// Only the parent link is cut; the manager and its children stay alive.
		m_transform.parent = null;
	}

	public void AllClearStoryEvent()
	{
		AllClearCurrentStoryEvent();

		DetachNGUIAnchor();
	}

	/// <summary>
	/// Call this after ExecuteProcStart, since both overloads set the end action back to null.
	/// </summary>
	public void SetProcEndAction( System.Action EndStoryEvent )
	{
		m_EndActionStoryEventProc = EndStoryEvent;
	}

	/// <summary>
	/// Returns false and builds nothing if a tutorial instance exists, the match has no data, its
	/// EventTime differs from eTime, an END story has no next match, or the match's flag is already
	/// 1.
	/// </summary>
	public bool ExecuteProcStart(int match_id, eSE_TIME eTime)
	{
		if ( TutorialManager.CreateInstance )
			return false;

		m_EndActionStoryEventProc = null;

		m_ScenarioMatchData = SingletonBehaviour<DBManager>.Instance.GetScenarioMatch(match_id);
		if (m_ScenarioMatchData != null)
		{
			if ( m_ScenarioMatchData.EventTime != (int)eTime )
				return false;

			if ( eTime == eSE_TIME.END && IsHaveNextMatch(match_id) == false )
				return false;

			if (IsValidKeyValue(m_ScenarioMatchData.ID) == false)
				return false;
			
			// Scene[0] is the first scene whatever its Order, so its Order becomes the starting
			// step; the match must have at least one scene.
			m_SceneData = m_ScenarioMatchData.Scene[0];
			m_Step = m_SceneData.Order;
			CaptionIndex = 0;
			CurFirstScene = true;
			EndTitleEffect = false;

			SetFirstScene(m_SceneData);
			
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unlike the other overload, this skips the time, next-match and seen checks, so the story
	/// plays even when its flag is saved.
	/// </summary>
	public bool ExecuteProcStart(int match_id)
	{
		if ( TutorialManager.CreateInstance )
			return false;

		m_EndActionStoryEventProc = null;
		
		m_ScenarioMatchData = SingletonBehaviour<DBManager>.Instance.GetScenarioMatch(match_id);
		if (m_ScenarioMatchData != null)
		{
			m_SceneData = m_ScenarioMatchData.Scene[0];
			m_Step = m_SceneData.Order;
			CaptionIndex = 0;
			CurFirstScene = true;
			EndTitleEffect = false;
			
			SetFirstScene(m_SceneData);
			
			return true;
		}
		return false;
	}

	/// <summary>
	/// Checks the battle state, not MatchId: true only when both the battle match and the chapter
	/// are set and MatchManager has info for the match's match_open value.
	/// </summary>
	bool IsHaveNextMatch(int MatchId)
	{
		if ( Singleton<BattleInfo>.Instance.BattleMatch == null || Singleton<BattleInfo>.Instance.BattleChapter == null )
			return false;

		if ( Singleton<MatchManager>.Instance.GetMatchInfo(Singleton<BattleInfo>.Instance.BattleMatch.match_open) == null )
			return false;

		return true;
	}

	/// <summary>
	/// With no scene of higher Order left, the clear (which resets state and saves the seen flag)
	/// runs before the end callback, so a callback that asks for the story again finds it seen.
	/// </summary>
	public void SetNextScene()
	{
		m_SceneData = null;
		
		// The first scene in list order with a higher Order wins; for example, Orders 1, 3, 2 with
		// step 1 select 3, and then 2 is never chosen because it is not above 3.
		for (int i = 0; i < m_ScenarioMatchData.Scene.Count; i++)
		{
			if (m_ScenarioMatchData.Scene[i].Order <= m_Step)
				continue;
			
			m_SceneData = m_ScenarioMatchData.Scene[i];
			m_Step = m_SceneData.Order;
			CurFirstScene = false;
			
			SetScene(m_SceneData);
			
			return;
		}

		AllClearCurrentStoryEvent();

		if (m_EndActionStoryEventProc != null)
			m_EndActionStoryEventProc();

		DetachNGUIAnchor();
	}

	void SetFirstScene(Scene SceneData)
	{
		// Registers with the back-button manager and sets Waiting; AllClearCurrentStoryEvent
		// undoes both.
		AppBackButtonManager.Instance.AddObject( this );
		AppBackButtonManager.Instance.Waiting = true;

		//Title
		if (SceneData.Title != null)
		{
			// The component is looked up by name from the data's runtime type, so a Title object
			// becomes SE_Title; the named class must derive from SE_Common for the cast to
			// succeed.
			SE_Common commonObject = (SE_Common)m_ParentCurObject.AddComponent(string.Format("SE_{0}", SceneData.Title.GetType().ToString()));
			commonObject.SetData(SceneData.Title);

			// Expects an SP_Title under the container once the title data is set. When its alpha
			// tween finishes, EndMoveOutTitle builds the rest of the first scene.
			GetCurComponent<SP_Title>().GetComponent<TweenAlphaGroup>().onFinished = EndMoveOutTitle;
		}

		// The first scene's background is added here, which is why SetScene skips the background
		// when bFirstScene is true.
		if (SceneData.Background != null)
		{
			SE_Common commonObject = (SE_Common)m_ParentCurObject.AddComponent(string.Format("SE_{0}", SceneData.Background.GetType().ToString()));
			commonObject.SetData(SceneData.Background);
		}

		CreateTitleEffect();
		CreateMenu();

		// The atlas loads in a coroutine, so AdditionAtlas stays null until the load finishes.
		LoadAdditionAtlas();

		CSoundManager.Instance.StopBGM();
	}

	void CreateTitleEffect()
	{
		m_TitleEffectObject = AddPrefabObject(Resources.Load("Prefab/StoryEvent/StoryEventTitleEffect") as GameObject);
		m_TitleEffectObject.transform.localPosition = Vector3.back * 3f;
		m_TitleEffectObject.transform.localRotation = Quaternion.Euler( 0f, 0f, 45f );
		m_TitleEffectObject.GetComponent<StoryEventTitleEffect>().CenterTwPos.onFinished = EndTitleCenterMove;
	}

	void CreateMenu()
	{
		GameObject Menu = AddPrefabObject(Resources.Load("Prefab/StoryEvent/StoryEventMenu") as GameObject);
		Menu.transform.localPosition = Vector3.back * 10f;
	}

	/// <summary>
	/// Runs once, because the handler is removed first. Every TweenPosition on the effect or its
	/// children is then played backwards after a 0.8 second delay.
	/// </summary>
	void EndTitleCenterMove( UITweener tween )
	{
		tween.onFinished = null;
		TweenPosition[] childobject = m_TitleEffectObject.GetComponentsInChildren<TweenPosition>();
		foreach(TweenPosition obj in childobject)
		{
			obj.delay = 0.8f;
			obj.Play(false);
			obj.Reset();
		}
	}

	/// <summary>
	/// Marks the title as done, which enables NextClick. It then builds the first scene's remaining
	/// content with bFirstScene set, so the background is not added a second time.
	/// </summary>
	void EndMoveOutTitle( UITweener tween )
	{
		EndTitleEffect = true;

		SetScene(m_SceneData, true);
	}

	/// <summary>
	/// Builds one scene in a fixed order: the optional screen effect, removal of the old SE_Common
	/// components, then additions, background, BGM, captions and scene cards.
	/// </summary>
	void SetScene(Scene SceneData, bool bFirstScene = false)
	{
		if (SceneData.EffScreen != 0)
			SetSceneEffectScreen(SceneData.EffScreen);

		//削除処理
		SE_Common[] childobject = m_ParentCurObject.GetComponentsInChildren<SE_Common>();
		foreach(SE_Common typeObject in childobject)
		{
			Destroy(typeObject);
		}

		//Addition
		if (SceneData.Addition != null)
		{
			for(int i = 0; i < SceneData.Addition.Count; i++)
			{
				Addition data = SceneData.Addition[i];
				SE_Common commonObject = (SE_Common)m_ParentCurObject.AddComponent(string.Format("SE_{0}", data.GetType().ToString()));
				commonObject.SetData(data);
			}
		}

		//Background
		if (SceneData.Background != null && bFirstScene == false)
		{
			SE_Common commonObject = (SE_Common)m_ParentCurObject.AddComponent(string.Format("SE_{0}", SceneData.Background.GetType().ToString()));
			commonObject.SetData(SceneData.Background);
		}

		//BGM
		if (SceneData.BGM != null)
		{
			SE_Common commonObject = (SE_Common)m_ParentCurObject.AddComponent(string.Format("SE_{0}", SceneData.BGM.GetType().ToString()));
			commonObject.SetData(SceneData.BGM);
		}

		//Caption
		if (SceneData.Caption != null)
		{
			for(int i = 0; i < SceneData.Caption.Count; i++)
			{
				Caption data = SceneData.Caption[i];
				SE_Common commonObject = (SE_Common)m_ParentCurObject.AddComponent(string.Format("SE_{0}", data.GetType().ToString()));
				commonObject.SetData(data, i);
			}
		}

		// Applies only to later scenes that have at least two queued caption objects: index 0 is
		// dropped and index 1 shown, as in NextClick.
		if ( bFirstScene == false && m_SceneCaptionList.Count >= 2 )
			ShowNextCaption();

		//SceneCard
		if (SceneData.SceneCard != null)
		{
			for(int i = 0; i < SceneData.SceneCard.Count; i++)
			{
				SceneCard data = SceneData.SceneCard[i];
				SE_Common commonObject = (SE_Common)m_ParentCurObject.AddComponent(string.Format("SE_{0}", data.GetType().ToString()));
				commonObject.SetData(data);
			}
		}
	}

	void SetSceneEffectScreen(int nEffScreen)
	{
		// Only SHAKE and FORCE have handling here; any other non-zero value does nothing.
		eSE_SCENEEFFECT eType = (eSE_SCENEEFFECT)nEffScreen;
		if ( eType == eSE_SCENEEFFECT.SHAKE )
		{
			// An existing shake component is reused and re-enabled instead of adding a second one.
			CCameraShakeLocal Shake = m_ParentCurObject.GetComponent<CCameraShakeLocal>();
			if ( Shake == null )
			{
				Shake = m_ParentCurObject.AddComponent<CCameraShakeLocal>();
			}

			Shake.enabled = true;
			Shake.StartShake(16f);
		}
		else if ( eType == eSE_SCENEEFFECT.FORCE )
		{
			GameObject ZoomEffect = AddPrefabObject(Resources.Load("Prefab/StoryEvent/EffectZoom") as GameObject);
			ZoomEffect.transform.localPosition = Vector3.back * 15f;
			ZoomEffect.transform.localScale = Vector3.one * 1.5f;
		}
	}

	public void SetTitle(string MainTitle, string SubTitle)
	{
		m_MainTitle = MainTitle;
		m_SubTitle = SubTitle;
	}

	public void AddCaption(Caption CaptionData)
	{
		m_CaptionDataList.Add(CaptionData);
	}

	public void AddSceneCaptionObject(GameObject SceneCaptionObject)
	{
		m_SceneCaptionList.Add(SceneCaptionObject);
	}

	public GameObject AddPrefabObject(GameObject PrefabObject)
	{
		return NGUITools.AddChild(m_ParentCurObject, PrefabObject);
	}

	/// <summary>
	/// Returns the first T on the container or its active children, or null when there is none.
	/// </summary>
	public T GetCurComponent<T>() where T : Component
	{
		object Object = m_ParentCurObject.GetComponentInChildren<T>();
		if ( Object == null )
			return null;

		return (T)Object;
	}

	/// <summary>
	/// Returns the first card at ePos in hierarchy order, or null.
	/// </summary>
	public SP_SceneCard GetSamePosSceneCard(eSE_SCENECARD_POS ePos)
	{
		SP_SceneCard[] childobject = m_ParentCurObject.GetComponentsInChildren<SP_SceneCard>();

		foreach( SP_SceneCard Card in childobject )
		{
			if ( Card.Pos == ePos )
				return Card;
		}

		return null;
	}

	public SP_SceneCard GetSameIDSceneCard(int nID)
	{
		SP_SceneCard[] childobject = m_ParentCurObject.GetComponentsInChildren<SP_SceneCard>();
		
		foreach( SP_SceneCard Card in childobject )
		{
			if ( Card.m_SceneCardData.ID == nID )
				return Card;
		}
		
		return null;
	}

	/// <summary>
	/// Any card with an enabled TweenPosition or TweenAlphaGroup is treated as still moving, which
	/// blocks NextClick.
	/// </summary>
	public bool IsEndSceneCardMoveEffect()
	{
		SP_SceneCard[] childobject = m_ParentCurObject.GetComponentsInChildren<SP_SceneCard>();
		
		foreach( SP_SceneCard Card in childobject )
		{
			TweenPosition twPos = Card.GetComponent<TweenPosition>();
			TweenAlphaGroup twAlphalGroup = Card.GetComponent<TweenAlphaGroup>();
			if ( twPos != null && twPos.enabled == true )
				return false;

			if ( twAlphalGroup != null && twAlphalGroup.enabled == true )
				return false;
		}

		return true;
	}

	/// <summary>
	/// Example with 3 entries in m_CaptionDataList and at least two queued caption objects: the
	/// first two clicks raise CaptionIndex to 1 and 2 and show the next caption, and the third
	/// raises it to 3 and moves to the next scene. With fewer than two objects queued, every click
	/// changes the scene.
	/// </summary>
	public void NextClick()
	{
		if ( EndTitleEffect == false )
			return;

		if ( IsEndSceneCardMoveEffect() == false )
			return;

		CaptionIndex++;
		if ( CaptionIndex >= m_CaptionDataList.Count || m_SceneCaptionList.Count < 2 )
		{
			SetNextScene();
			return;
		}

		ShowNextCaption();
	}

	void ShowNextCaption()
	{
		// Needs at least two entries. Removing index 0 shifts the shown caption to index 0, which
		// is where GetCurrentCaptionCardID and EndActionCaptionTypeWirterEffect read it.
		m_SceneCaptionList[1].SetActive(true);
		SP_Caption CurCaption = m_SceneCaptionList[1].GetComponent<SP_Caption>();
		SetDisableNoCaptionSceneCard(CurCaption.m_CaptionData.CardID);

		GameObject temp = m_SceneCaptionList[0];
		m_SceneCaptionList.Remove(temp);
		Destroy(temp);

		SP_SceneCard[] childobject = m_ParentCurObject.GetComponentsInChildren<SP_SceneCard>();
		foreach( SP_SceneCard Card in childobject )
		{
			Card.InitSceneCardByNextCaption();
		}
	}

	/// <summary>
	/// Walks only the container's direct children, unlike the GetComponentsInChildren searches
	/// elsewhere. Only a card whose ID equals nCardID is marked current.
	/// </summary>
	void SetDisableNoCaptionSceneCard(int nCardID)
	{
		foreach( Transform Tran in m_ParentCurObject.transform )
		{
			SP_SceneCard Card = Tran.GetComponent<SP_SceneCard>();
			if ( Card == null )
				continue;

			Card.SetCurrentCaptionSceneCard(Card.m_SceneCardData.ID == nCardID);
		}
	}

	/// <summary>
	/// Cards with ShowTime 1 are activated if new and refreshed otherwise. Current-card marking is
	/// then reapplied for the caption at index 0, if one exists.
	/// </summary>
	public void EndActionCaptionTypeWirterEffect()
	{
		foreach( Transform Tran in m_ParentCurObject.transform )
		{
			SP_SceneCard SceneCard = Tran.GetComponent<SP_SceneCard>();
			if ( SceneCard == null )
				continue;

			if ( SceneCard.ShowTime == 1 && SceneCard.IsNewSceneCard )
				SceneCard.gameObject.SetActive(true);
			else if ( SceneCard.ShowTime == 1 && SceneCard.IsNewSceneCard == false )
				SceneCard.UpdateData(SceneCard.m_SceneCardData, true);
		}

		if ( m_SceneCaptionList.Count == 0 )
			return;

		SP_Caption CurCaption = m_SceneCaptionList[0].GetComponent<SP_Caption>();
		SetDisableNoCaptionSceneCard(CurCaption.m_CaptionData.CardID);
	}

	/// <summary>
	/// Returns 0 when no caption object is queued.
	/// </summary>
	public int GetCurrentCaptionCardID()
	{
		if ( m_SceneCaptionList.Count == 0 )
			return 0;

		return m_SceneCaptionList[0].GetComponent<SP_Caption>().m_CaptionData.CardID;
	}

	void AllClearCurrentStoryEvent()
	{
		// Order matters here: the seen flag is saved while m_ScenarioMatchData is still set,
		// before that field is nulled below.
		UnloadAdditionAtlas();

		if (m_ScenarioMatchData != null)
			SaveKeyValue(m_ScenarioMatchData.ID);
		
		// Destroy is deferred to the end of the frame, so destroying children while iterating the
		// transform does not disturb the loop.
		foreach (Transform Tran in m_ParentCurObject.transform)
		{
			Destroy(Tran.gameObject);
		}
		
		// GetComponentsInChildren also returns the container's own components, so SE_ components
		// on the container itself are removed too.
		SE_Common[] childobject = m_ParentCurObject.GetComponentsInChildren<SE_Common>();
		foreach(SE_Common typeObject in childobject)
		{
			Destroy(typeObject);
		}

		m_SceneCaptionList.Clear();
		m_CaptionDataList.Clear();

		m_ScenarioMatchData = null;
		m_SceneData = null;
		
		m_Step = 0;

		m_MainTitle = string.Empty;
		m_SubTitle = string.Empty;

		m_TitleEffectObject = null;
		
		m_CaptionListPopupObject = null;

		CaptionIndex = 0;
		CurFirstScene = false;

		EndTitleEffect = false;

		AppBackButtonManager.Instance.RemoveObject( this );
		AppBackButtonManager.Instance.Waiting = false;

		// BGM, which was stopped when the story started, resumes for the menu's current page only
		// when MenuMain exists.
		if ( MenuMain.instance != null )
			CSoundManager.Instance.PlayBGM( (int)MenuMain.instance.CurPage );
	}

	/// <summary>
	/// PlayerPrefs returns 0 for a missing key, so a match never saved counts as valid.
	/// </summary>
	public bool IsValidKeyValue(int MatchID)
	{
		return PlayerPrefs.GetInt(string.Format(c_strStoryEventKey, MatchID)) == 0;
	}
	
	public void SaveKeyValue(int MatchID)
	{
		PlayerPrefs.SetInt(string.Format(c_strStoryEventKey, MatchID), 1);
	}

	/// <summary>
	/// The popup is built once and afterwards only reactivated, until AllClearCurrentStoryEvent
	/// destroys it and nulls the reference.
	/// </summary>
	public void LogBtnClick()
	{
		if (m_CaptionListPopupObject == null)
		{
			m_CaptionListPopupObject = AddPrefabObject(Resources.Load("Prefab/StoryEvent/CaptionListPopup") as GameObject);
			m_CaptionListPopupObject.transform.localPosition = Vector3.back * 20f;
		}
		else
			m_CaptionListPopupObject.SetActive(true);
	}

	/// <summary>
	/// Ends the story the same way the last scene does, except that the manager stays anchored when
	/// the loading scene is MAIN.
	/// </summary>
	public void SkipBtnClick()
	{
		AllClearCurrentStoryEvent();

		if (m_EndActionStoryEventProc != null)
			m_EndActionStoryEventProc();

		if (LoadSceneManager.Instance.eLoadScene != eSCENE.MAIN)
			DetachNGUIAnchor();
	}

	public void AppBackButtonClick()
	{
	}

	#endregion

	#region Addition

	void LoadAdditionAtlas()
    {
        StartCoroutine(LoadAtlasCoroutine());   
    }

	void UnloadAdditionAtlas()
	{
		// Material and texture references are dropped before Unload(true), which also destroys the
		// objects loaded from the bundle.
		if(AdditionAtlas != null)
		{
			AdditionAtlas.alphaMap					= null;
			AdditionAtlas.spriteMaterial.mainTexture= null;
			AdditionAtlas.spriteMaterial			= null;
		}
		AdditionAtlas						= null;

		if(AdditionAssetBundle != null)
		{
			AdditionAssetBundle.Unload(true);
		}
		AdditionAssetBundle					= null;
	}

    /// <summary>
    /// Cached bundle bytes are loaded at once. Otherwise a download object that survives scene
    /// loads is created, and EndLoadAtlas loads the bundle once the download reports completion.
    /// </summary>
    IEnumerator LoadAtlasCoroutine()
    {
        string FileName                 = "StoryEventAddition";

        if (SingletonBehaviour<AssetBundleManager>.Instance.HasAssetBundleBytes(FileName))
            yield return StartCoroutine(LoadAddition(FileName));
        else
        {
            GameObject DownLoadObject   = new GameObject(string.Format("DownLoadObject{0}", FileName));

            DontDestroyOnLoad(DownLoadObject);

            Singleton<ResourceDownLoadManager>.Instance.AddResourceDownLoadComponent(DownLoadObject, FileName, EndLoadAtlas, true);
        }
    }
	
    IEnumerator LoadAddition(string filename)
    {
        byte[] bytes                = SingletonBehaviour<AssetBundleManager>.Instance.GetAssetBundleBytes(filename);

        // The bundle loads asynchronously, so the loop waits one frame at a time. A null bundle
        // ends the coroutine without setting the atlas.
        AssetBundleCreateRequest assetReq = AssetBundle.CreateFromMemory(bytes);

        while (!assetReq.isDone)
        {
            yield return null;
        }
        if (assetReq.assetBundle == null)
                yield break;

        AdditionAssetBundle         = assetReq.assetBundle;

        Object obj                  = AdditionAssetBundle.mainAsset;

        if(obj != null)
        {
            UIAtlas atlas               = ((GameObject)obj).GetComponent<UIAtlas>();

            // The material's shader is replaced by name before the atlas is exposed through
            // AdditionAtlas.
            atlas.spriteMaterial.shader = Shader.Find("Custom/Combine RGB and Alpha");

            AdditionAtlas               = atlas;
        }

        yield return null;
    }

    void EndLoadAtlas(string filename)
    {
        StartCoroutine(LoadAddition(filename));
    }

	#endregion
}

/*
 * Drives one story scene card view. SetData sets up a newly spawned card from a SceneCard record:
 * frame sprite, mirroring, texture and colour mode, entry animation, shake and effect. UpdateData
 * applies a later record to an existing card, tweening it between positions and playing exit
 * animations that destroy the object. FixedUpdate polls StoryEventManager every 0.2 s to dim cards
 * that are not the current caption card, and SetCurrentCaptionSceneCard slides side cards between
 * speaking and non-speaking x offsets. SetData is expected to run first, because FixedUpdate and
 * GetRevisionPos read m_SceneCardData and the position helpers use the m_transform that SetData
 * assigns.
 */
using UnityEngine;

public class SP_SceneCard : SP_Common
{
    //장면카드 등장 시작
	private const float c_fStartPosX = 680.0f;
	//장면카드 등장 끝, 배경 가까이
    private const float c_fEndPosX = 248.0f;
    //장면카드 등장 끝, 배경 멀리
    private const float c_fEndPosX2 = 400.0f;
    //장면카드 다음 화자 위치규칙 해제
    private const float c_fDisableEndPosX = 278.0f;
    //이동할때 시간
    private const float c_fMoveTwPosTime = 0.25f;
    /// <summary>
    /// Duration of the short slide SetCurrentCaptionSceneCard plays when the speaking card changes.
    /// </summary>
    private const float c_fTalkTwPosTime = 0.1f;
	/// <summary>
	/// Duration of each half of the SHAKE3 bounce, down then back, so the whole bounce takes 0.2 s.
	/// </summary>
	private const float c_fSpringTime = 0.1f;
	/// <summary>
	/// Duration of the FADEIN and FADEOUT alpha tweens.
	/// </summary>
	private const float c_fAlphaTime = 0.5f;
	/// <summary>
	/// Local z used in every computed end position, so a moved card keeps the same depth.
	/// </summary>
	private const float c_fDepthZ = -4;
    /// <summary>
    /// Interval in seconds between the caption-card checks in FixedUpdate.
    /// </summary>
    private const float c_fUpdateTime = 0.2f;

    /// <summary>
    /// Shake components, the SHAKE3 spring tween and the emotion effect prefabs are attached here
    /// rather than to this object.
    /// </summary>
    public Transform ParentSceneCard;
	/// <summary>
	/// Its x scale becomes -1 to mirror the card when the record's Reverse is non-zero.
	/// </summary>
	public Transform ParentReverse;
	public UITexture TexCardMain;
	public UISprite SprCardBG;
    /// <summary>
    /// Dimming overlay; FixedUpdate shows it while this card is not the current caption card.
    /// </summary>
    public UISprite SprCardBlack;
    /// <summary>
    /// The children of ParentEffect and ParentEffectColor are named after eSE_SCENECARD_EFFECT
    /// values; SetEffect activates a child by that name and EndEffect deactivates all of them.
    /// </summary>
    public Transform ParentEffect;
	public Transform ParentEffectColor;
    
    /// <summary>
    /// Last applied position; UpdateData compares it with the new record to decide whether
    /// ChangePosition must tween the card.
    /// </summary>
    public eSE_SCENECARD_POS Pos { get; set; }
    /// <summary>
    /// Copied from SceneCard.Show; a value of 1 keeps the card hidden after SetData, makes
    /// UpdateData skip its visual work unless forced, and blocks SetCurrentCaptionSceneCard.
    /// </summary>
    public int ShowTime { get; set; }
    public SceneCard m_SceneCardData { get; set; }
    /// <summary>
    /// Refreshed by FixedUpdate; SetCurrentCaptionSceneCard returns early when it already equals
    /// the requested state.
    /// </summary>
    public bool IsCaptionSceneCard { get; set; }
    /// <summary>
    /// True after SetData and false after any UpdateData.
    /// </summary>
    public bool IsNewSceneCard { get; set; }
    /// <summary>
    /// Fixed-step time gathered since the last caption check.
    /// </summary>
    float m_fLocalTime = 0.0f;

    /// <summary>
    /// Adds fixedDeltaTime on each physics step and runs the check once the sum reaches 0.2 s; with
    /// a 0.02 s step, that is about every tenth step.
    /// </summary>
    void FixedUpdate()
    {
        m_fLocalTime += Time.fixedDeltaTime;
        
        if(m_fLocalTime >= c_fUpdateTime)
        {
            // The sum is reset to zero rather than reduced by 0.2, so time past the threshold is
            // dropped.
            m_fLocalTime = 0.0f;

            int nCurrentCaptionSceneCardTableId = SingletonBehaviour<StoryEventManager>.Instance.GetCurrentCaptionCardID();
            
            // Compares the manager's current caption card id with this card's character id, then
            // hides the overlay on the speaking card and shows it on all others.
            IsCaptionSceneCard = nCurrentCaptionSceneCardTableId == m_SceneCardData.ID;
            SprCardBlack.gameObject.SetActive(!IsCaptionSceneCard);
        }
    }

	public override void SetData(object data)
	{
	    // m_transform is cached here, before SetFxAndPosition writes localPosition through it, and
	    // UpdateData relies on SetData having set it.
	    m_transform = transform;
        
		SceneCard sceneCard = data as SceneCard;
        // Must be stored before SetFxAndPosition, since GetRevisionPos reads m_SceneCardData.ID.
        m_SceneCardData = sceneCard;
        IsNewSceneCard = true;

        // The record's ID is used as a character id; the character gives the frame sprite
        // parameters and the card image name.
        Character ch = SingletonBehaviour<DBManager>.Instance.GetCharacter(sceneCard.ID);

        SprCardBG.spriteName = Singleton<ResourceManager>.Instance.GetCardFrameBackSpriteName(ch.Ch_Element, ch.Ch_Value, ch.Ch_Position.IsManager());
        // Reverse 0 keeps the normal scale; any other value mirrors the card on x.
        ParentReverse.transform.localScale = sceneCard.Reverse == 0 ? new Vector3(1f, 1f, 1f) : new Vector3(-1f, 1f, 1f);
		ShowTime = sceneCard.Show;

        // Pos is set before SetEffect, which passes it on to the emotion effects.
        Pos = (eSE_SCENECARD_POS)sceneCard.Position;
		var csFileName = Singleton<ResourceManager>.Instance.GetCardImageCSName(ch);
		LoadTextureAndColor(csFileName, (eSE_SCENECARD_COLOR)sceneCard.EffColor);

		// Places the card and starts its entry animation; see SetFxAndPosition for the target
		// worked out per position.
		SetFxAndPosition((eSE_SCENECARD_FX)sceneCard.Fx, Pos);
		SetShake((eSE_SCENECARD_SHAKE)sceneCard.Shake);
		SetEffect((eSE_SCENECARD_EFFECT)sceneCard.Effect);

		// A card with Show 1 is fully set up but deactivated, so something else must activate it
		// later.
		if(ShowTime == 1)
			gameObject.SetActive(false);
	}
    
	/// <summary>
	/// Reapplies a record to a card that already exists; bForce true runs the full update even when
	/// Show is 1.
	/// </summary>
	public override void UpdateData(object data, bool bForce = false)
	{
        SceneCard sceneCard = data as SceneCard;
        // The record and ShowTime are stored before the early return, so FixedUpdate compares
        // against the new ID even when the visual update is skipped.
        m_SceneCardData = sceneCard;
        IsNewSceneCard = false;

        ShowTime = sceneCard.Show;

        if(ShowTime == 1 && bForce == false)
			return;

        Character ch = SingletonBehaviour<DBManager>.Instance.GetCharacter(sceneCard.ID);

        ParentReverse.transform.localScale = sceneCard.Reverse == 0 ? new Vector3(1f, 1f, 1f) : new Vector3(-1f, 1f, 1f);

        // Tweens to the new side only when the position changed; a slide Fx below then starts its
        // own TweenPosition on the same object afterwards.
        if(Pos != (eSE_SCENECARD_POS)sceneCard.Position)
        {
            ChangePosition(Pos, (eSE_SCENECARD_POS)sceneCard.Position);
        }

        // Pos is overwritten only after ChangePosition, which needs the old value to detect a move
        // away from CENTER.
        Pos = (eSE_SCENECARD_POS)sceneCard.Position;
        var csFileName = Singleton<ResourceManager>.Instance.GetCardImageCSName(ch);
        LoadTextureAndColor(csFileName, (eSE_SCENECARD_COLOR)sceneCard.EffColor);

        // Unlike SetFxAndPosition, NONE leaves the position alone here, and slide-ins start from
        // wherever the card currently is.
        UpdateFxAndPosition((eSE_SCENECARD_FX)sceneCard.Fx, (eSE_SCENECARD_POS)sceneCard.Position);
        SetShake((eSE_SCENECARD_SHAKE)sceneCard.Shake);
        SetEffect((eSE_SCENECARD_EFFECT)sceneCard.Effect);
	}

	/// <summary>
	/// Resets the texture to white at full alpha and disables it, then asks AssetBundleManager to
	/// load the card image with a shader picked from the colour mode. This class does not re-enable
	/// the texture itself.
	/// </summary>
	void LoadTextureAndColor(string CSFileName, eSE_SCENECARD_COLOR eColor)
	{
		TexCardMain.color = new Color(1f, 1f, 1f);
		TexCardMain.alpha = 1f;

		TexCardMain.enabled = false;

		if(eColor == eSE_SCENECARD_COLOR.NONE)
		{
			SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexCardMain.gameObject, CSFileName, typeof(UITexture), eASSETSHADER.NONE);
		}
		else if(eColor == eSE_SCENECARD_COLOR.BLACK)
		{
			SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexCardMain.gameObject, CSFileName, typeof(UITexture), eASSETSHADER.BLACK);
		}
		else if(eColor == eSE_SCENECARD_COLOR.WHITE)
		{
			SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexCardMain.gameObject, CSFileName, typeof(UITexture), eASSETSHADER.WHITE);
		}
		else if(eColor == eSE_SCENECARD_COLOR.ALPHA)
		{
			// ALPHA loads exactly as NONE does; no alpha change is applied here.
			SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexCardMain.gameObject, CSFileName, typeof(UITexture), eASSETSHADER.NONE);
		}
		else if(eColor == eSE_SCENECARD_COLOR.DARK)
		{
			// DARK keeps the normal shader but halves each RGB channel of the tint, set before the
			// load request.
			TexCardMain.color = new Color(0.5f, 0.5f, 0.5f);
			SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexCardMain.gameObject, CSFileName, typeof(UITexture), eASSETSHADER.NONE);
		}
	}

	/// <summary>
	/// Sets the start position and entry animation of a new card. The target is the end position
	/// plus the revision offset: a LEFT card that is not speaking gets (-248,0,-4) + (-30,0,0) =
	/// (-278,0,-4), while the speaking LEFT card gets (-248,0,-4).
	/// </summary>
	void SetFxAndPosition(eSE_SCENECARD_FX eFx, eSE_SCENECARD_POS ePosition)
	{
		Vector3 v3LogicEndPos = GetEndPosition(ePosition);
        Vector3 v3Revision = GetRevisionPos(ePosition);

        if (eFx == eSE_SCENECARD_FX.NONE)
		{
			m_transform.localPosition = v3LogicEndPos + v3Revision;
		}
        else if (eFx == eSE_SCENECARD_FX.FADEIN)
        {
            m_transform.localPosition = v3LogicEndPos + v3Revision;

            // Fades in from alpha 0 to 1 over 0.5 s at the final position.
            var twA = TweenAlphaGroup.Begin(gameObject, c_fAlphaTime, 1f);
            twA.from = 0.0f;
            twA.alpha = 0.0f;
        }
        else if (eFx == eSE_SCENECARD_FX.FADEOUT)
        {
            m_transform.localPosition = v3LogicEndPos + v3Revision;

            // Fades from 1 to 0 over 0.5 s; this path sets no onFinished, so the object is not
            // destroyed here.
            var twA = TweenAlphaGroup.Begin(gameObject, c_fAlphaTime, 0f);
            twA.from = 1.0f;
            twA.alpha = 1.0f;
        }
        else if (eFx == eSE_SCENECARD_FX.SLIDEIN_LEFT)
        {
            // Begin is given a zero target that is then overwritten; the card slides from x = -680
            // at depth -4 to its end position in 0.25 s.
            var twP = TweenPosition.Begin(gameObject, c_fMoveTwPosTime, Vector3.zero);
            twP.from = (Vector3.left * c_fStartPosX) + (Vector3.forward * c_fDepthZ);
            twP.to = v3LogicEndPos + v3Revision;
            twP.method = UITweener.Method.EaseInOut;
        }
        else if (eFx == eSE_SCENECARD_FX.SLIDEOUT_LEFT)
		{
            // Slides the card off to x = -680, and EndSlideOut then destroys it.
            var twP = TweenPosition.Begin(gameObject, c_fMoveTwPosTime, Vector3.zero);
            twP.to = (Vector3.left * c_fStartPosX) + (Vector3.forward * c_fDepthZ);
            twP.method = UITweener.Method.EaseInOut;
            twP.onFinished = EndSlideOut;
		}
		else if (eFx == eSE_SCENECARD_FX.SLIDEIN_RIGHT)
		{
            // Mirror of the left slide-in, entering from x = +680.
            var twP = TweenPosition.Begin(gameObject, c_fMoveTwPosTime, Vector3.zero);
            twP.from = (Vector3.right * c_fStartPosX) + (Vector3.forward * c_fDepthZ);
            twP.to = v3LogicEndPos + v3Revision;
            twP.method = UITweener.Method.EaseInOut;
        }
        else if (eFx == eSE_SCENECARD_FX.SLIDEOUT_RIGHT)
		{
            // Slides off to x = +680, then destroys the card through EndSlideOut.
            var twP = TweenPosition.Begin(gameObject, c_fMoveTwPosTime, Vector3.zero);
            twP.to = (Vector3.right * c_fStartPosX) + (Vector3.forward * c_fDepthZ);
            twP.method = UITweener.Method.EaseInOut;
            twP.onFinished = EndSlideOut;
        }
	}

	/// <summary>
	/// Plays the Fx of an update on a card that is already placed; the current position is read
	/// before any tween starts, so slide-ins begin from where the card is now.
	/// </summary>
	void UpdateFxAndPosition(eSE_SCENECARD_FX eFx, eSE_SCENECARD_POS ePosition)
	{
		Vector3 v3CurPostion = m_transform.localPosition;
		Vector3 v3LogicEndPos =  GetEndPosition(ePosition);
        Vector3 v3Revision = GetRevisionPos(ePosition);

        if (eFx == eSE_SCENECARD_FX.NONE)
		{
			
		}
		else if (eFx == eSE_SCENECARD_FX.FADEIN)
		{
            // Fades in over 0.5 s; EndFadeIn does nothing when it finishes.
            var twA = TweenAlphaGroup.Begin(gameObject, c_fAlphaTime, 1.0f);
            twA.from = 0.0f;
            twA.alpha = 0.0f;
            twA.onFinished = EndFadeIn;
        }
        else if (eFx == eSE_SCENECARD_FX.FADEOUT)
		{
            // Fades out over 0.5 s, and EndFadeOut then destroys the card.
            var twA = TweenAlphaGroup.Begin(gameObject, c_fAlphaTime, 0.0f);
            twA.from = 1.0f;
            twA.alpha = 1.0f;
            twA.onFinished = EndFadeOut;
        }
        else if (eFx == eSE_SCENECARD_FX.SLIDEIN_LEFT)
        {
            // Slides from the current spot to the end position plus revision, for example from
            // (-400,0,-4) to (-278,0,-4) for a LEFT card that is not speaking.
            var twP = TweenPosition.Begin(gameObject, c_fMoveTwPosTime, Vector3.zero);
            twP.from = v3CurPostion;
            twP.to = v3LogicEndPos + v3Revision;
            twP.method = UITweener.Method.EaseInOut;
            twP.onFinished = EndSlideIn;
        }
        else if (eFx == eSE_SCENECARD_FX.SLIDEOUT_LEFT)
		{
            var twP = TweenPosition.Begin(gameObject, c_fMoveTwPosTime, Vector3.zero);
            twP.to = (Vector3.left * c_fStartPosX) + (Vector3.forward * c_fDepthZ);
            twP.method = UITweener.Method.EaseInOut;
            twP.onFinished = EndSlideOut;
        }
        else if (eFx == eSE_SCENECARD_FX.SLIDEIN_RIGHT)
		{
            var twP = TweenPosition.Begin(gameObject, c_fMoveTwPosTime, Vector3.zero);
            twP.from = v3CurPostion;
            twP.to = v3LogicEndPos + v3Revision;
            twP.method = UITweener.Method.EaseInOut;
            twP.onFinished = EndSlideIn;
        }
        else if (eFx == eSE_SCENECARD_FX.SLIDEOUT_RIGHT)
        {
            var twP = TweenPosition.Begin(gameObject, c_fMoveTwPosTime, Vector3.zero);
            twP.to = (Vector3.right * c_fStartPosX) + (Vector3.forward * c_fDepthZ);
            twP.method = UITweener.Method.EaseInOut;
            twP.onFinished = EndSlideOut;
        }
	}

    /// <summary>
    /// Tweens the card to its new side without the revision offset. A card leaving CENTER uses the
    /// wider 400 offset, so CENTER to LEFT goes to (-400,0,-4), while LEFT to RIGHT goes to
    /// (248,0,-4).
    /// </summary>
    void ChangePosition(eSE_SCENECARD_POS ePrevPosition, eSE_SCENECARD_POS eChangePosition)
    {
        Vector3 v3LogicEndPos = Vector3.zero;

        if (ePrevPosition == eSE_SCENECARD_POS.CENTER)
        {
            v3LogicEndPos = GetEndPositionCenterSceneCard(eChangePosition);
        }
        else
        {
            v3LogicEndPos = GetEndPosition(eChangePosition);
        }

        var twP = TweenPosition.Begin(gameObject, c_fMoveTwPosTime, v3LogicEndPos);
        twP.method = UITweener.Method.EaseInOut;
    }

	/// <summary>
	/// LEFT and RIGHT give x = ∓248; CENTER and any other value give x = 0; z is always -4.
	/// </summary>
	Vector3 GetEndPosition(eSE_SCENECARD_POS ePosition)
	{
		if(ePosition == eSE_SCENECARD_POS.LEFT)
		{
			return (Vector3.left * c_fEndPosX) + (Vector3.forward * c_fDepthZ);
		}
		else if(ePosition == eSE_SCENECARD_POS.RIGHT)
		{
			return (Vector3.right * c_fEndPosX) + (Vector3.forward * c_fDepthZ);
		}
		else if(ePosition == eSE_SCENECARD_POS.CENTER)
        {
			return (Vector3.zero) + (Vector3.forward * c_fDepthZ);
        }

        return (Vector3.zero) + (Vector3.forward * c_fDepthZ);
	}

    /// <summary>
    /// Same mapping as GetEndPosition, but with x = ∓400 for the sides.
    /// </summary>
    Vector3 GetEndPositionCenterSceneCard(eSE_SCENECARD_POS ePosition)
    {
        if (ePosition == eSE_SCENECARD_POS.LEFT)
        {
            return (Vector3.left * c_fEndPosX2) + (Vector3.forward * c_fDepthZ);
        }
        else if (ePosition == eSE_SCENECARD_POS.RIGHT)
        {
            return (Vector3.right * c_fEndPosX2) + (Vector3.forward * c_fDepthZ);
        }
        else if (ePosition == eSE_SCENECARD_POS.CENTER)
        {
            return (Vector3.zero) + (Vector3.forward * c_fDepthZ);
        }

        return (Vector3.zero) + (Vector3.forward * c_fDepthZ);
    }

    /// <summary>
    /// Extra offset for cards that are not speaking: the current caption card and CENTER cards get
    /// none, LEFT and RIGHT cards are pushed 30 units further out.
    /// </summary>
    Vector3 GetRevisionPos(eSE_SCENECARD_POS ePosition)
    {
        int nCurrentCaptionSceneCardTableId = SingletonBehaviour<StoryEventManager>.Instance.GetCurrentCaptionCardID();

        if (m_SceneCardData.ID == nCurrentCaptionSceneCardTableId)
        {
            return Vector3.zero;
        }

        if (ePosition == eSE_SCENECARD_POS.LEFT)
        {
            return Vector3.left * 30.0f;
        }
        else if (ePosition == eSE_SCENECARD_POS.RIGHT)
        {
            return Vector3.right * 30.0f;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Non-speaking side position at x = ∓278, which matches the speaking position ∓248 plus the
    /// 30-unit revision offset.
    /// </summary>
    Vector3 GetDisableEndPos(eSE_SCENECARD_POS ePosition)
    {
        if (ePosition == eSE_SCENECARD_POS.LEFT)
        {
            return (Vector3.left * c_fDisableEndPosX) + (Vector3.forward * c_fDepthZ);
        }
        else if (ePosition == eSE_SCENECARD_POS.RIGHT)
        {
            return (Vector3.right * c_fDisableEndPosX) + (Vector3.forward * c_fDepthZ);
        }
        else if (ePosition == eSE_SCENECARD_POS.CENTER)
        {
            return (Vector3.zero) + (Vector3.forward * c_fDepthZ);
        }

        return (Vector3.zero) + (Vector3.forward * c_fDepthZ);
    }

    /// <summary>
    /// Moves a side card between its speaking and non-speaking spots. It returns early when the
    /// card is already in the requested state, inactive, hidden (Show 1) or centred.
    /// IsCaptionSceneCard is not changed here; FixedUpdate refreshes it on its next check.
    /// </summary>
    public void SetCurrentCaptionSceneCard(bool Enable)
    {
        if (IsCaptionSceneCard == Enable)
        {
            return;
        }

        if (this.gameObject.activeSelf == false)
        {
            return;
        }

        if(ShowTime == 1)
        {
            return;
        }

        if(Pos == eSE_SCENECARD_POS.CENTER)
        {
            return;
        }

        Vector3 v3LogicEndPos = Vector3.zero;

        if (Enable)
        {
            v3LogicEndPos = GetEndPosition(Pos);
        }
        else
        {
            v3LogicEndPos = GetDisableEndPos(Pos);
        }

        // Enable true targets x = ∓248, false targets x = ∓278, over 0.1 s from the current
        // position.
        var twP = TweenPosition.Begin(gameObject, c_fTalkTwPosTime, v3LogicEndPos);
        twP.from = transform.localPosition;
        // NGUI's Begin reuses the object's TweenPosition, so clearing onFinished keeps an earlier
        // EndSlideIn or EndSlideOut from running when this move ends.
        twP.onFinished = null;
    }

	void EndFadeIn(UITweener tween)
	{
		
	}

	void EndFadeOut(UITweener tween)
	{
		// Destroys the whole card object, not just the tween.
		Destroy(gameObject);
	}

	void EndSlideIn(UITweener tween)
	{
		
	}

	void EndSlideOut(UITweener tween)
	{
		// A slide-out always ends by destroying the card.
		Destroy(gameObject);
	}

	/// <summary>
	/// Each call adds a new shake component to ParentSceneCard. SHAKE1 and SHAKE2 hand off to the
	/// shake classes with their own arguments, and SHAKE3 plays a two-step bounce through the tween
	/// callbacks below.
	/// </summary>
	void SetShake(eSE_SCENECARD_SHAKE eShake)
	{
		if(eShake == eSE_SCENECARD_SHAKE.SHAKE1)
		{
			CCameraShakeLocal cShake = ParentSceneCard.gameObject.AddComponent<CCameraShakeLocal>();
			cShake.StartShake(32.0f);
		}
		else if(eShake == eSE_SCENECARD_SHAKE.SHAKE2)
		{
			CCameraShake2 cShake = ParentSceneCard.gameObject.AddComponent<CCameraShake2>();
			cShake.StartShake(5, 1f, 10000, 0.03f);
		}
		else if(eShake == eSE_SCENECARD_SHAKE.SHAKE3)
		{
            // First half of the bounce: drops ParentSceneCard to y = -50 over 0.1 s, easing in.
            var twP = TweenPosition.Begin(ParentSceneCard.gameObject, c_fSpringTime, Vector3.down * 50f);
            twP.method = UITweener.Method.EaseIn;
            twP.onFinished = EndPosSpring1;
		}
	}

	void EndPosSpring1(UITweener tween)
	{
        // Second half: returns ParentSceneCard to the origin over 0.1 s, easing out.
        var twP = TweenPosition.Begin(ParentSceneCard.gameObject, c_fSpringTime, Vector3.zero);
        twP.method = UITweener.Method.EaseOut;
        twP.onFinished = EndPosSpring2;
    }

	void EndPosSpring2(UITweener tween)
	{
		// Removes only the finished tween component, leaving ParentSceneCard in place.
		Destroy(tween);
	}

	/// <summary>
	/// Activates the child named after the effect under both effect parents. HIT1 and HIT2 add a
	/// shake and restart the child's SprAnim sprite animation, which calls EndEffect when it
	/// finishes, so those effect children need a SprAnim child. CHAOS, SWEAT, HEART and NOTE spawn
	/// an effect prefab 180 units above the card at z = -2 and pass it the card's position.
	/// </summary>
	void SetEffect(eSE_SCENECARD_EFFECT eEffect)
	{

        Transform tfEffect = UIUtil.ActivateChildWithName(ParentEffect, eEffect.ToString());
        Transform tfColorEffect = UIUtil.ActivateChildWithName(ParentEffectColor, eEffect.ToString());

        if (eEffect == eSE_SCENECARD_EFFECT.HIT1)
		{
			CCameraShake2 cShake = ParentSceneCard.gameObject.AddComponent<CCameraShake2>();
			cShake.StartShake(6f, 1f, 0.4f, 0.01f);

            GameObject goAnim = tfEffect.Find("SprAnim").gameObject;
            goAnim.SetActive(true);
            UISpriteAnimationInstant SpriteAnim = goAnim.GetComponent<UISpriteAnimationInstant>();
            SpriteAnim.Reset();
            SpriteAnim.OnFinished = EndEffect;
		}
		else if(eEffect == eSE_SCENECARD_EFFECT.HIT2)
		{
            CCameraShake2 cShake = ParentSceneCard.gameObject.AddComponent<CCameraShake2>();
            cShake.StartShake(16f, 1.5f, 0.7f, 0.01f);

            GameObject goAnim = tfEffect.Find("SprAnim").gameObject;
            goAnim.SetActive(true);
            UISpriteAnimationInstant SpriteAnim = goAnim.GetComponent<UISpriteAnimationInstant>();
            SpriteAnim.Reset();
            SpriteAnim.OnFinished = EndEffect;
        }
		else if(eEffect == eSE_SCENECARD_EFFECT.CHAOS)
		{
            GameObject goEffect = AddEffectObject(Resources.Load("Prefab/StoryEvent/Effect_Chaos") as GameObject);
            goEffect.transform.localPosition = (Vector3.up * 180.0f) + (Vector3.back * 2f);
            goEffect.GetComponent<Effect_Chaos>().SetEffect(Pos);
        }
        else if (eEffect == eSE_SCENECARD_EFFECT.SWEAT)
        {
            GameObject goEffect = AddEffectObject(Resources.Load("Prefab/StoryEvent/Effect_Sweat") as GameObject);
            goEffect.transform.localPosition = (Vector3.up * 180.0f) + (Vector3.back * 2f);
            goEffect.GetComponent<Effect_Sweat>().SetEffect(Pos);
        }
        else if (eEffect == eSE_SCENECARD_EFFECT.HEART)
        {
            GameObject goEffect = AddEffectObject(Resources.Load("Prefab/StoryEvent/Effect_Heart") as GameObject);
            goEffect.transform.localPosition = (Vector3.up * 180.0f) + (Vector3.back * 2f);
            goEffect.GetComponent<Effect_Heart>().SetEffect(Pos);
        }
        else if (eEffect == eSE_SCENECARD_EFFECT.NOTE)
        {
            GameObject goEffect = AddEffectObject(Resources.Load("Prefab/StoryEvent/Effect_Note") as GameObject);
            goEffect.transform.localPosition = (Vector3.up * 180.0f) + (Vector3.back * 2f);
            goEffect.GetComponent<Effect_Note>().SetEffect(Pos);
        }
	}

    GameObject AddEffectObject(GameObject ResourceObject)
    {
        // Only the first active Effect_Base under ParentSceneCard is looked up and destroyed
        // before the new effect is added, so normally one emotion effect remains per card.
        var oldObj = ParentSceneCard.GetComponentInChildren<Effect_Base>();

        if (oldObj != null)
            Destroy(oldObj.gameObject);

        return NGUITools.AddChild(ParentSceneCard.gameObject, ResourceObject);
    }

	/// <summary>
	/// Hides every child of both effect parents, including any not started by the current effect.
	/// </summary>
	void EndEffect()
    {
		foreach(Transform item in ParentEffect)
		{
			item.gameObject.SetActive(false);
		}

		foreach(Transform item in ParentEffectColor)
		{
			item.gameObject.SetActive(false);
		}
    }

    //다음 대사가 같은 장면카드 효과는 이어서 보여줘야함 샤시 흔들리는 것 중단...
    public void InitSceneCardByNextCaption()
    {
        // Only a CCameraShake2 on ParentSceneCard is reset and removed; a CCameraShakeLocal from
        // SHAKE1 and any spring tween are left running. GetComponent returns a single instance, so
        // when several were added, one is stopped per call.
        CCameraShake2 cShake = ParentSceneCard.GetComponent<CCameraShake2>();

        if (cShake != null)
        {
            cShake.InitShake();
            Destroy(cShake);
        }
    }
}

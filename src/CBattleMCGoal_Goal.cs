using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;

/// <summary>
/// Goal scene that shows the scoring card art, an optional reward box, the text clips, a sound,
/// vibration and a voice line.
/// </summary>
public class CBattleMCGoal_Goal : BasePumpkinBehaviour
{
	public MovieClip m_MC_Art1;
	public MovieClip m_MC_Art2;
	public MovieClip m_MC_Box;				//슈팅박스 오브젝트

    public GameObject m_MC_TextGoal;        //슈팅텍스트
    public GameObject m_MC_TextGet;         //획득 텍스트

    public UISprite m_SprBox;				//슈팅박스 스프라이트
    MovieClip MCBoard;						//스코어보드 무비크립

    //OnStart is called once the SWF has been downloaded and prepared for display
	//as well as completely loaded.
	public override void OnStart()
	{
		base.OnStart();

		//Find the MovieClip back in this MC
		//This is because this is a nested MC, so must be retrieved using the display object modoule.
		//Deactivate, as it will not appear onscreen until it requested by the engine.

		m_MC_Art1 = root.getChildByName<MovieClip>("mc_art_1M");
		m_MC_Art2 = root.getChildByName<MovieClip>("mc_art_2M");
		m_MC_Box = root.getChildByName<MovieClip>("gotchaBox");
		
        // SWF frame labels drive these callbacks. If a label is renamed in the SWF, its callback
        // simply never runs.
        root.addFrameScript("Num_P", ShowScore);																									//슈팅후 스코어보드 호출
		root.addFrameScript("ChangeNum_P", ScoreIncrease);																							//골 성공시 스코어 증가
		root.addFrameScript("snd_goal", GoalSoundPlay);																							//골 사운드
		root.addFrameScript("DD_P", GoalVibration);																								//골 진동

		// Hidden until SetMCGoal activates it.
		gameObject.SetActive(false);
        m_MC_TextGoal.SetActive(false);
        m_MC_TextGet.SetActive(false);
    }

	//This function assigns the scoring card fusion into the cards will be shot in the parameter by the data of each card.
	//frameScript in SWF file, which has a specific label and proceeding callbacks following C # will be called.
	public void SetMCGoal(Card UserCard, Card RivalCard,int rarity , byte GoalRewardType , int GoalRewardId , MovieClipPlayer.FrameCallback EndFunc)
	{
		// rarity selects the reward box sprite, and EndFunc is fired on the clip's last frame.
		gameObject.SetActive(true);																																			//골 게시(게임화면에서는 안보임.)

		// Clears textures left from a previous goal before the new art loads asynchronously.
		setClear(m_MC_Art1);																																				//아트1 오브젝트 클리어
		setClear(m_MC_Art2);																																				//아트2 오브젝트 클리어
		setClear(m_MC_Box);                                                                                                                                                                 //박스 오브젝트 클리어

        // The user's scoring card goes into art slot 1 and the rival's into slot 2.
        if (BattlePlayManager.Instance.GoalInUser == Singleton<BattleInfo>.Instance.UserPlayer)
		{
			string filename = Singleton<ResourceManager>.Instance.GetCardImageCSName(BattlePlayManager.Instance.GoalInCard.data.CharInfo);
			SingletonBehaviour<AssetBundleManager>.Instance.SetMovieClipAsset(gameObject, m_MC_Art1, filename, EndLoadAction,false);														//아트텍스쳐 적용
        }
		else
		{
			string filename = Singleton<ResourceManager>.Instance.GetCardImageCSName(BattlePlayManager.Instance.GoalInCard.data.CharInfo);
			SingletonBehaviour<AssetBundleManager>.Instance.SetMovieClipAsset(gameObject, m_MC_Art2, filename, EndLoadAction,false);														//아트텍스쳐 적용
        }

        // Reward text and box are shown only for the user's goals, and never in colosseum or arena
        // PvP.
        if (BattlePlayManager.Instance.GoalInUser == Singleton<BattleInfo>.Instance.UserPlayer)
        {
            //if (battle content type is colosseum and PVP Arena) battle content is not painted
            if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.COLOSSEUM)
            {
                m_MC_TextGet.gameObject.SetActive(false);
            }
            else if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.ARENA)
            {
                m_MC_TextGet.gameObject.SetActive(false);
            }
            else
            {
                m_SprBox.spriteName = Singleton<ResourceManager>.Instance.GetBoxBackSprName(rarity);                //버프박스 등급에 따라 다름
                setTexture(m_MC_Box, m_SprBox);
                m_MC_TextGet.gameObject.SetActive(true);
                // Restarts from frame 0 so a reused clip plays again from the start.
                m_MC_TextGet.GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(0);
            }
        }
        else
        {
            m_MC_TextGet.gameObject.SetActive(false);
        }

        m_MC_TextGoal.SetActive(true);
        m_MC_TextGoal.GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(0);

        MovieClip mc = transform.GetComponent<MovieClipBehaviour>().movieClip;
		// totalFrames is the last frame, so EndFunc runs when the goal clip finishes.
		mc.addFrameScript(mc.totalFrames, EndFunc);

        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlaySoundAssetLoad(CSoundManager.Instance.GetDefaultSource(), "snd_match_goal", typeof(AudioClip));
        // The voice line starts 1.5 seconds after the goal sound.
        Invoke("PlayShootMent", 1.5f);
    }

    void PlayShootMent()
    {
        CSoundManager.Instance.PlayCharWinSound(BattlePlayManager.Instance.GoalInCard.data.CharInfo.Ch_ID, 3,false, GoalSpeechBubble);
    }

    //This function should be called when the card move finished.
    public void StopGoal()
    {
        gameObject.SetActive(false);
        m_MC_TextGoal.SetActive(false);
        m_MC_TextGet.gameObject.SetActive(false);
    }

    private void ShowScore(CEvent e)
    {
    }

    /// <summary>
    /// The score increases on the ChangeNum_P frame, so a board read before that frame still shows
    /// the old value.
    /// </summary>
    private void ScoreIncrease(CEvent e)
    {
        CBattleGameContent GameContent = BattlePlayManager.Instance.GetGameContent(BattlePlayManager.Instance.GoalInUser);
        GameContent.Score += 1;
    }

    private void GoalSoundPlay(CEvent e)
    {

    }

    private void GoalVibration(CEvent e)
    {
        // Vibrates only when the vibration option is on.
        if (Singleton<OptionManager>.Instance.Vibration)
        {
            Handheld.Vibrate();
        }
    }

    void EndLoadAction(MovieClip MCTexture, AssetBundle assetbundle, bool Alpha)
    {
        UnityEngine.Object obj = assetbundle.mainAsset;
        GameObject ImageObj = obj as GameObject;

        if (ImageObj != null)
        {
            UIAtlas Atlas = ImageObj.GetComponent<UIAtlas>();
            if (Atlas != null)
            {
				// Changes the atlas material in place, which affects every user of that atlas.
				Atlas.spriteMaterial.shader = Shader.Find("Custom/Combine RGB and Alpha");
				Atlas.spriteMaterial.mainTexture.filterMode = FilterMode.Trilinear;

                // Card art region of 588 by 882. The offsets centre it with a 10 unit shift:
                // OffsetX = -294 + 10 = -284 and OffsetY = -441.
                float Width = 588f;
                float Height = 882f;
                float OffsetX = -(Width / 2.0f) + 10.0f;
                float OffsetY = -(Height / 2.0f);

                SetMaterial(MCTexture, Atlas.spriteMaterial, Width, Height, OffsetX, OffsetY,0.9f);
            }
        }
    }

    void GoalSpeechBubble(string SoundName)
    {
        StartCoroutine(SpeechBubbleCoroutine(SoundName));
    }
    IEnumerator SpeechBubbleCoroutine(string SoundName)
    {
        // Waits one frame before creating the speech bubble.
        yield return null;
        BattleSceneManager.Instance.CreateSpeechBubble(SWFPanelManager.Instance.transform, 0f, 250f, (BattlePlayManager.Instance.GoalInUser is Player), SoundName);
    }
}

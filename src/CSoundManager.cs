/*
 * Plays all game audio from one persistent object: a one-shot effect source, a looping effect
 * source, a voice source and two music sources used for crossfades. Effect and voice requests are
 * turned into asset names and handed to the asset bundle loader with the target source, which
 * plays them once loaded; character voices first map the character to its sound id and may pick a
 * numbered variant. LoadAllBgm caches music clips by name, after which Initialize fills the three
 * indexed tracks used by PlayBGM(int). Switching indexed tracks starts a crossfade that
 * FixedUpdate advances on each physics step.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

//
// Singleton instance of a CSoundManager
//
public class CSoundManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until this component's Awake has run.
    /// </summary>
    public static CSoundManager Instance { get; set; }

    public float BGMVolume { get; set; }

    public float Volume { get; set; }

    /// <summary>
    /// Length in seconds of the music crossfade that FixedUpdate performs.
    /// </summary>
    private const float c_fFadeTime = 1.5f;

	private Transform				        m_transform;
	private AudioListener			        m_Listener;
	private AudioSource 			        m_Source;
	private AudioSource				        m_LoopSource;
    private AudioSource                     m_BGMSourcePrev;
    private AudioSource                     m_BGMSourceCur;
    private AudioSource                     m_MentSource;

    /// <summary>
    /// Indexed tracks for PlayBGM(int): 0 is battle, 1 is main and 2 is manage, as filled by
    /// Initialize.
    /// </summary>
    private AudioClip[]                     m_BGM = new AudioClip[3];
    public AudioClip[]                      ManHeroinMentList = new AudioClip[21];
    public AudioClip[]                      WomanHeroinMentList = new AudioClip[21];
    public AudioClip                        ClickAudioClip;

    /// <summary>
    /// True while a crossfade between m_BGMSourcePrev and m_BGMSourceCur is in progress;
    /// PlayBGM(int) sets it and FixedUpdate clears it.
    /// </summary>
    private bool                            bProcBGM;
    private float                           ProcBGMTime;
    private int                             nPrevBGM;
    private int                             nCurBGM;
    /// <summary>
    /// Clips preloaded by LoadAllBgm; IsBGM also treats these exact names as music.
    /// </summary>
    private string[] bgmNames = { "MainBGM_Main", "MainBGM_Manage", "MainBGM_Battle", "snd_card_background", "snd_music_gacha" };
    /// <summary>
    /// Keyed by the requested asset name, which PlayBGM(string) looks up before it falls back to an
    /// asynchronous load.
    /// </summary>
    private Dictionary<string, AudioClip> bgmClipList = new Dictionary<string, AudioClip>();
    void Awake()
    {
        Instance = this;

        DontDestroyOnLoad(this.gameObject);   ///< 자동 파괴되지 않도록 처리
            
        // Reseeds Unity's global generator, which GetRandomCharSound uses to choose voice
        // variants.
        UnityEngine.Random.seed = (int)(Time.time * 1000.0f);

        m_transform = transform;

        // The listener and all five sources sit on this one object, so they survive scene loads
        // with it.
        m_Listener = m_transform.gameObject.AddComponent<@AudioListener>();
        m_Source = m_Listener.gameObject.AddComponent<@AudioSource>();
        m_LoopSource = m_Listener.gameObject.AddComponent<@AudioSource>();
        m_BGMSourcePrev = m_Listener.gameObject.AddComponent<@AudioSource>();
        m_BGMSourceCur = m_Listener.gameObject.AddComponent<@AudioSource>();
        m_MentSource = m_Listener.gameObject.AddComponent<@AudioSource>();

        BGMVolume = 0.4f;
        Volume = 1.0f;

        // Only the looping effect source and the two music sources repeat; one-shot effects and
        // voice lines do not.
        m_LoopSource.loop = true;
        m_BGMSourcePrev.loop = true;
        m_BGMSourceCur.loop = true;

        // The music sources get their volume when a track starts, not here.
        m_Source.volume = Volume;
        m_LoopSource.volume = Volume;
        m_MentSource.volume = Volume;
    }

    void FixedUpdate()
    {
        if(bProcBGM)
        {
            // The counter is reset before it is incremented, so each step moves the volumes by
            // BGMVolume * fixedDeltaTime / 1.5. With BGMVolume 0.4 and a 0.02 s step, that is
            // about 0.0053 per step, which reaches 0.4 after about 75 steps, or 1.5 s.
            ProcBGMTime = 0.0f;
            ProcBGMTime += Time.fixedDeltaTime;
             
            float fVolume = BGMVolume * ProcBGMTime / c_fFadeTime;
            m_BGMSourcePrev.volume -= fVolume;
            m_BGMSourceCur.volume += fVolume;
            // Once the new track reaches its target, its volume is clamped to BGMVolume. The old
            // source's clip is then released; by this point its volume has fallen by the same
            // amount.
            if (m_BGMSourceCur.volume >= BGMVolume)
            {
                bProcBGM = false;
                ProcBGMTime = 0.0f;

                m_BGMSourceCur.volume = BGMVolume;
                m_BGMSourcePrev.clip = null;
            }
        }
    }

    public void LoadAllBgm()
    {
        // Each load completes through its callback, so the cache fills asynchronously and
        // Initialize must not run before the three main tracks have arrived.
        foreach(var name in  bgmNames)
        {
            AssetBundleManager.Instance.LoadSoundAssetObject(name, (bgmName, obj)=>
            {
                // Dictionary.Add throws on a key it already holds, so a second LoadAllBgm call
                // fails on the first name that is already cached.
                bgmClipList.Add(bgmName, obj);
                // Registers the name's hash with the bundle manager so that the music bundle is
                // kept across scene loads.
                AssetBundleManager.Instance.AddDontDestroyBundle(bgmName.GetHashCode());
            });
        }
    }

    /// <summary>
    /// Returns true for a name listed in bgmNames, or for any name that contains "bgm" or "BGM".
    /// For example, "battle_bgm_earth" matches, while "Bgm_x" does not, because the substring
    /// checks are case-sensitive.
    /// </summary>
    public bool IsBGM(string fileName)
    {
        foreach(var name in bgmNames)
        {
            if(name == fileName)
            {
                return true;
            }
        }
        if (fileName.IndexOf("bgm") >= 0)
        {
            return true;
        }
        if (fileName.IndexOf("BGM") >= 0)
        {
            return true;
        }
    
        return false;
    }

    public AudioClip GetBGMClip(string filename)
    {
        // Compares against each clip's own name, not the cache key, and returns the first match or
        // null.
        foreach(var clip in bgmClipList.Values)
        {
            if (clip.name == filename) return clip;
        }
        return null;
    }

    /// <summary>
    /// Reads from the cache with the indexer, which throws KeyNotFoundException if a track has not
    /// been loaded yet. Slots that are already filled are left alone.
    /// </summary>
    public void Initialize()
    {
        if (m_BGM[0] == null)
        {
            m_BGM[0] = bgmClipList["MainBGM_Battle"];
        }

        if (m_BGM[1] == null)
        {
            m_BGM[1] = bgmClipList["MainBGM_Main"];
        }

        if (m_BGM[2] == null)
        {
            m_BGM[2] = bgmClipList["MainBGM_Manage"];
        }
    }
    public void MentSoundOnOff(bool bOn)
    {
        // Muting sets the voice source's volume to 0. PlayOneShot scales by that source volume, so
        // later lines play silently instead of being skipped.
        if (bOn  && m_MentSource != null)
            m_MentSource.volume = Volume;
        else if (bOn == false && m_MentSource != null)
            m_MentSource.volume = 0.0f;

    }

    public void PlayAudioClip(AudioClip[] arAudioClip, int nIndex)
    {
        if (!OptionManager.Instance.SndEffOn)
        {
            return;
        }

        // A null slot is skipped, but an index outside the array throws.
        if (arAudioClip[nIndex] != null)
        {
            m_Source.PlayOneShot(arAudioClip[nIndex], m_Source.volume);
        }
    }

    string GetRandomCharSound(int charID, string fileNameFormat, int minIdx = 1, int maxIdx = 3)
    {
        // Random.Range with ints excludes its upper bound, hence maxIdx + 1. For example, charID
        // 101 with "snd_{0}_battle{1}" and the range 1..3 yields one of snd_101_battle1 to
        // snd_101_battle3.
        string fileName = string.Format(fileNameFormat, charID, UnityEngine.Random.Range(minIdx, maxIdx + 1));

        // If the chosen variant has no bundle bytes, variant 1 is used instead, e.g.
        // snd_101_battle1.
        if(!AssetBundleManager.Instance.HasAssetBundleBytes(fileName))
        {
            fileName = string.Format(fileNameFormat, charID, 1);
        }

        return fileName;
    }

    /// <summary>
    /// With OneShot false, the loader replaces the default source's clip rather than layering a
    /// one-shot over it.
    /// </summary>
    public void PlaySound(string fileName, bool OneShot = true)
    {
		if (!OptionManager.Instance.SndEffOn)
		{
			return;
		}
		string fileNameNoExt = fileName;

        AssetBundleManager.Instance.ExecutePlaySoundAssetLoad(m_Source, fileNameNoExt, typeof(AudioClip), OneShot);
    }

    public void StopSound()
    {
        if(m_Source != null)
        {
            m_Source.Stop();
        }
    }

    /// <summary>
    /// Plays on a caller-supplied source, still gated by the sound-effects option.
    /// </summary>
    public void PlaySound(string fileName, AudioSource Source)
    {
		if (!OptionManager.Instance.SndEffOn)
		{
			return;
		}
		AssetBundleManager.Instance.ExecutePlaySoundAssetLoad(Source, fileName, typeof(AudioClip), true);
    }

    void PlayRandomCharSound(int charID, string fileNameFormat, int minIdx = 1, int maxIdx = 3, bool bStopPrevSnd = false, Action<string> ActionBubble = null)
    {
        // The character's Ch_Sound_ID names the sound files. An unknown character keeps the id it
        // was given, so several characters can share one voice set.
        Character charInfo =  DBManager.Instance.GetCharacter(charID);
        if (charInfo != null)
        {
            charID = charInfo.Ch_Sound_ID;
        }

        // Stopping first keeps this line from overlapping the previous one on the shared voice
        // source.
        if (bStopPrevSnd) { m_MentSource.Stop(); }

        string fileName = GetRandomCharSound(charID, fileNameFormat, minIdx, maxIdx);

        AssetBundleManager.Instance.ExecutePlaySoundAssetLoad(m_MentSource, fileName, typeof(AudioClip), true);

        // The callback receives the chosen file name as soon as the load is requested, not when
        // playback ends.
        if (ActionBubble != null) { ActionBubble(fileName); }
    }

    void PlayCharSound(int charID, string fileNameFormat, int index, bool bStopPrevSnd, Action<string> ActionBubble = null)
    {
        Character charInfo = DBManager.Instance.GetCharacter(charID);
        if (charInfo != null)
        {
            charID = charInfo.Ch_Sound_ID;
        }

        if (bStopPrevSnd) { m_MentSource.Stop(); }

        string fileName = string.Format(fileNameFormat, charID, index);

        AssetBundleManager.Instance.ExecutePlaySoundAssetLoad(m_MentSource, fileName, typeof(AudioClip), true);

        if (ActionBubble != null) { ActionBubble(fileName); }
    }

    /// <summary>
    /// Plays on the caller's source and does not check the sound-effects option.
    /// </summary>
    public void PlayBattleRandomCharSound(AudioSource AudioSrc, int nCharID, int nMinIdx = 1, int nMaxIdx = 3)
    {
        Character charInfo = DBManager.Instance.GetCharacter(nCharID);
        if(charInfo != null)
        {
            nCharID = charInfo.Ch_Sound_ID;
        }
        var fileName = GetRandomCharSound(nCharID, "snd_{0}_battle{1}", nMinIdx, nMaxIdx);

        AssetBundleManager.Instance.ExecutePlaySoundAssetLoad(AudioSrc, fileName, typeof(AudioClip), true);
    }

    ///
    /// < 전투 시 사용
    ///
    public void PlayCharBattleSound(int charID, bool bStopPrevSnd = false, Action<string> _ActionBubble = null)
    {
        bool bPrevSound = bStopPrevSnd;
        PlayRandomCharSound(charID, "snd_{0}_battle{1}", 1, 3, bPrevSound, _ActionBubble);
    }

    public void PlayCharBattleSound(int charID, int index, bool bStopPrevSnd = false, Action<string> _ActionBubble = null)
    {
        PlayCharSound(charID, "snd_{0}_battle{1}", index, bStopPrevSnd, _ActionBubble);
    }

    public void PlayCharIdleSound(int charID, bool bStopPrevSnd = false, Action<string> _ActionBubble = null)
    {
        bool bPrevSnd = bStopPrevSnd;
        PlayRandomCharSound(charID, "snd_{0}_idle{1}", 1, 3, bPrevSnd, _ActionBubble);
    }

    public void PlayCharIdleSound(int charID, int index, bool bStopPrevSnd = false, Action<string> _ActionBubble = null)
    {
        PlayCharSound(charID, "snd_{0}_idle{1}", index, bStopPrevSnd, _ActionBubble);
    }

    public void PlayAppearSound(int charID, bool bStopPrevSnd = false, Action<string> _ActionBubble = null)
    {
        Character charData = DBManager.Instance.GetCharacter(charID);
        if (charData != null)
        {
            // Characters with a manager position get an idle line and all others get a battle
            // line; an unknown character plays nothing.
            if (charData.Ch_Position.IsManager())
            {
                PlayCharIdleSound(charID, bStopPrevSnd, _ActionBubble);
            }
            else
            {
                PlayCharBattleSound(charID, bStopPrevSnd, _ActionBubble);
            }
        }
    }

    ///
    /// < 매치 사이클 중 캐릭터 준비 상태
    ///
    public void PlayCharReadySound(int charID, bool _bStopPrevSnd = false)
    {
        bool bPrevSnd = _bStopPrevSnd;
        PlayRandomCharSound(charID, "snd_{0}_ready{1}", 1, 3, bPrevSnd);
    }

    public void PlayCharReadySound(int charID, int index, bool bStopPrevSnd = false, Action<string> _ActionBubble = null)
    {
        PlayCharSound(charID, "snd_{0}_ready{1}", index, bStopPrevSnd, _ActionBubble);
    }

    ///
    /// < 매치 사이클 중 큐브 선택 시
    ///
    public void PlayCharActionSound(int charID)
    {
        PlayRandomCharSound(charID, "snd_{0}_action{1}", 1, 3);
    }

    public void PlayCharActionSound(int charID, int index, bool bStopPrevSnd = false, Action<string> _ActionBubble = null)
    {
        PlayCharSound(charID, "snd_{0}_action{1}", index, bStopPrevSnd, _ActionBubble);
    }

    public void PlayGoalSuccess(int nCharID)
    {
        PlayRandomCharSound(nCharID, "snd_{0}_win{1}", 1, 3);
    }
    public void PlayCharWinSound(int charID, int index, bool bStopPrevSnd = false, Action<string> _ActionBubble = null)
    {
        PlayCharSound(charID, "snd_{0}_win{1}", index, bStopPrevSnd, _ActionBubble);
    }

    public void PlayCharLoseSound(int charID, int index, bool bStopPrevSnd = false, Action<string> _ActionBubble = null)
    {
        PlayCharSound(charID, "snd_{0}_lose{1}", index, bStopPrevSnd, _ActionBubble);
    }

    public void PlayCharSkillSound(int charID, int index, bool bStopPrevSnd = false, Action<string> _ActionBubble = null)
    {
        PlayCharSound(charID, "snd_{0}_skill{1}", index, bStopPrevSnd, _ActionBubble);
    }

    public void PlayMentSound(string fileName)
    {
        PlayMentSound(GetMentSoundAudioClip(fileName));
    }

    public void PlayMentSound(AudioClip audioClip)
    {
        m_MentSource.Stop();
        m_MentSource.PlayOneShot(audioClip, m_MentSource.volume);
    }

    public void UpdateScenePlayMentSound(AudioClip audioClip)
    {
        m_MentSource.Stop();
        m_MentSource.PlayOneShot(audioClip, m_MentSource.volume);
    }

    public AudioClip GetMentSoundAudioClip(string fileName)
    {
        // Chooses the woman or man voice list based on ManagementManager's flag, then searches it
        // linearly by clip name; returns null when no name matches.
        bool bHeroine = ManagementManager.Instance.IsHeroineEve();

        if(bHeroine)
        {
            for (int i = 0; i < WomanHeroinMentList.Length; ++i)
            {
                if (WomanHeroinMentList[i].name == fileName)
                {
                    return WomanHeroinMentList[i];
                }
            }
        }
        else
        {
            for (int i = 0; i < ManHeroinMentList.Length; ++i)
            {
                if (ManHeroinMentList[i].name == fileName)
                {
                    return ManHeroinMentList[i];
                }
            }
        }

        return null;
    }

    public void PlayMatchBattle(int nIndex)
    {
        if (!OptionManager.Instance.SndEffOn)
        {
            return;
        }

        // For example, nIndex 2 requests snd_match_battle2 on the default source.
        string fileName = string.Format("snd_match_battle{0}", nIndex);
        AssetBundleManager.Instance.ExecutePlaySoundAssetLoad(m_Source, fileName, typeof(AudioClip), true);
    }

    public void PlayCubeEnable(bool bEnable)
    {
        if (!OptionManager.Instance.SndEffOn)
        {
            return;
        }

        if (bEnable)
        {
            AssetBundleManager.Instance.ExecutePlaySoundAssetLoad(m_Source, "snd_match_activate", typeof(AudioClip), true);
        }
        else
        {
            AssetBundleManager.Instance.ExecutePlaySoundAssetLoad(m_Source, "snd_match_cancel", typeof(AudioClip), true);
        }
    }

    public void PlayBattleStart()
    {
        if (!OptionManager.Instance.SndEffOn)
        {
            return;
        }
		
        AssetBundleManager.Instance.ExecutePlaySoundAssetLoad(m_Source, "snd_match_start", typeof(AudioClip), true);
    }

    ///
    /// < 전투 중 음성 멘트
    ///
    public void PlayBattleCardUp(int nCharID, int nMinIdx = 1, int nMaxIdx = 3, Action<string> _ActionBubble = null)
    {
        PlayRandomCharSound(nCharID, "snd_{0}_battle{1}", 1, 3, false, _ActionBubble);
    }

    public void PlayBattleWin(int nCharID, int nMinIdx = 1, int nMaxIdx = 3, Action<string> _ActionBubble = null)
    {
        PlayRandomCharSound(nCharID, "snd_{0}_win{1}", 1, 3, false, _ActionBubble);
    }

    public void PlayBattleLose(int nCharID, Action<string> _ActionBubble = null)
    {
        string fileName = string.Format("snd_{0}_lose1", nCharID);
        AssetBundleManager.Instance.ExecutePlaySoundAssetLoad(m_MentSource, fileName, typeof(AudioClip), true);

        if (_ActionBubble != null) { _ActionBubble(fileName); }
    }

    ///
    /// < 전투 중 스킬 사용
    ///
    public void PlayBattleSkill(int nCharID, int nMinIdx = 1, int nMaxIdx = 2, Action<string> _ActionBubble = null)
    {
        PlayRandomCharSound(nCharID, "snd_{0}_skill{1}", nMinIdx, nMaxIdx, false, _ActionBubble);
    }

    ///
    /// < BGM
    ///

    public void PlayBGM(int nPage)
    {
        if (!OptionManager.Instance.SndBGMOn)
        {
            return;
        }

        // The indexes are updated before the option check is passed on to playback, so nCurBGM
        // always holds the page of the last call that ran.
        nPrevBGM = nCurBGM;
        nCurBGM = nPage;

        // With no current clip, the track starts immediately at full volume without a crossfade.
        if ( m_BGMSourceCur.clip == null )
        {
            m_BGMSourceCur.clip = m_BGM[nCurBGM];
            m_BGMSourceCur.volume = BGMVolume;
            m_BGMSourceCur.Play();
        }
        else
        {
            bProcBGM = true;
            ProcBGMTime = 0.0f;
            // The outgoing clip is moved to the second source at full volume and resumed at its
            // current position, so it continues seamlessly while it fades out.
            m_BGMSourcePrev.clip = m_BGMSourceCur.clip;
            m_BGMSourcePrev.volume = BGMVolume;
            m_BGMSourcePrev.Play();
            m_BGMSourcePrev.time = m_BGMSourceCur.time;

            m_BGMSourceCur.clip = m_BGM[nCurBGM];
            m_BGMSourceCur.volume = 0.0f;
            m_BGMSourceCur.Play();
            // The new track starts at the old track's playback position rather than at 0, and at
            // volume 0 so that FixedUpdate can fade it in.
            m_BGMSourceCur.time = m_BGMSourcePrev.time;
        }
    }

    private void PlayBGM(string fileName)
    {
        if (!OptionManager.Instance.SndBGMOn)
        {
            return;
        }

        AudioClip clip = null;
        // A cached clip replaces the current track at once and restarts from 0; this path does not
        // crossfade.
        if (bgmClipList.TryGetValue(fileName, out clip))
        {
            m_BGMSourceCur.clip = clip;
            m_BGMSourceCur.volume = BGMVolume;
            m_BGMSourceCur.time = 0.0f;
            m_BGMSourceCur.Play();
        }
        else
        {
            // On a cache miss, the clip is loaded and PlayAssetLoadBGM starts it when it arrives.
            AssetBundleManager.Instance.LoadSoundAssetObject(fileName, PlayAssetLoadBGM);
        }
    }

    void PlayAssetLoadBGM(string BGMName, AudioClip clip)
    {
        m_BGMSourceCur.clip = clip;
        m_BGMSourceCur.volume = BGMVolume;
        m_BGMSourceCur.time = 0.0f;
        m_BGMSourceCur.Play();
    }

    public void PlayBattleBGM(string background)
    {
        // The suffix keeps its underscore: "bg_forest" gives idx 2, the suffix "_forest" and the
        // track name "battle_bgm_forest".
        int idx = background.LastIndexOf("_");
        string bgmName = "battle_bgm" + background.Substring(idx, background.Length-idx);

        PlayBGM(bgmName);
    }

    public void PlayLoginBGM()
    {
        PlayBGM("battle_bgm_earth");
    }

    public void PlayGachaBgSound()
    {
        PlayBGM("snd_music_gacha");
    }

    public void PlayGachaBgSound2()
    {
        PlayBGM("snd_card_background");
    }
    
    public void StopGachaBgSound()
    {
        StopBGM();
    }

    public void StopBGM()
    {
        if( m_BGMSourceCur != null)
        {
            m_BGMSourceCur.Stop();
        }
    }

    public AudioSource GetDefaultSource()
    {
        return m_Source;
    }

    public AudioSource GetMentSource()
    {
        return m_MentSource;
    }

    public void PlaySoundAssetBundle(AudioSource AudioSrc, AssetBundle assetbundle, bool OneShot)
    {
		// Only the default source is gated by the sound-effects option; voice and caller sources
		// play regardless.
		if (AudioSrc == m_Source && !OptionManager.Instance.SndEffOn)
		{
			return;
		}

        if (OneShot)
        {
            // The bundle's main asset is cast with as, so a bundle whose main asset is not an
            // AudioClip yields null here.
            AudioSrc.PlayOneShot(assetbundle.mainAsset as AudioClip, AudioSrc.volume);
        }
        else
        {
            AudioSrc.clip = assetbundle.mainAsset as AudioClip;
            AudioSrc.volume = AudioSrc.volume;
            AudioSrc.Play();
        }
    }

    public void PlaySkillElementSound(eChElement element)
    {
        string fileName = string.Empty;
        switch (element)
        {
            case eChElement.fire:
                fileName = "snd_skill_fire";
                break;
            case eChElement.electric:
                fileName = "snd_skill_light";
                break;
            case eChElement.wind:
                fileName = "snd_skill_wind";
                break;
            case eChElement.light:
                fileName = "snd_skill_light";
                break;
            case eChElement.darkness:
                fileName = "snd_skill_darkness";
                break;
        }

        PlaySound(fileName);
    }

    ///
    /// < 경험치 게이지
    /// 
    public void PlayExpProgressSound()
    {
        if (!OptionManager.Instance.SndEffOn)
        {
            return;
        }

        // Loaded from Resources on every call and played on the looping source until
        // StopExpProgressSound is called.
        AudioClip expProgressSound = (AudioClip)Resources.Load("Sound/snd_gage");

        m_LoopSource.clip = expProgressSound;
        m_LoopSource.Play();
    }

    public void StopExpProgressSound()
    {
        m_LoopSource.Stop();
    }

    ///
    /// < TitleLogo
    /// 
    public void PlayTitleLogo()
    {
        if (!OptionManager.Instance.SndEffOn)
        {
            return;
        }

        AudioClip clip = (AudioClip)Resources.Load("Sound/snd_title_logo");
        m_Source.PlayOneShot(clip);
    }

    public string GetBGMName()
    {
        // Returns an empty string when no music source or clip is present.
        if(m_BGMSourceCur != null && m_BGMSourceCur.clip != null)
        {
            return m_BGMSourceCur.clip.name;
        }

        return string.Empty;
    }
}

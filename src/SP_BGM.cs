/*
 * Plays a story sound from BGM data. Files the sound manager knows as background music loop and
 * can fade, while other files play once through the effect-sound path. Music is skipped when the
 * BGM option is off. Its clip comes from the sound manager's cache, from an already loaded asset
 * bundle, or from an asynchronous bundle load whose callback starts playback. Fx selects the
 * start: 0 plays at BGM volume, 1 starts silent and fades in, and 2 fades out and stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SP_BGM : SP_Common
{
  #region SerializeField

  public AudioSource m_AudioSource;

  #endregion

  // メンバー
  BGM m_BGMData;

  // 初期設定
  public override void SetData(object data)
  {
    BGM value = data as BGM;
    // Stored because SetBGMPlay may run later from the load callback and still needs the Fx value.
    m_BGMData = value;
    if (CSoundManager.Instance.IsBGM(value.File))
    {
      SetBGMSoundPlay(value);
    }
    else
    {
      SetEffectSoundPlay(value);
    }
  }

  void SetBGMSoundPlay(BGM data)
  {
    if (!Singleton<OptionManager>.Instance.SndBGMOn)
    { // SE & BGM を一括管理させる事もできるが、EFFECT だけ外してみた
      return;
    }
    AudioClip clip = CSoundManager.Instance.GetBGMClip(data.File);

    // The clip is looked up in this order: cached clip, then the main asset of a loaded bundle,
    // then an asynchronous load.
    if (clip == null)
    {
      AssetBundleBase ab = SingletonBehaviour<AssetBundleManager>.Instance.GetAssetBundle(data.File);
      if (ab == null)
      {
        SingletonBehaviour<AssetBundleManager>.Instance.LoadSoundAssetObject(data.File, 		(string filename, AudioClip bgmclip) =>
			{
			SetBGMPlay(filename, bgmclip);
			return;
			});
      }
      else
      {
        SetBGMPlay(data.File, ab.ThisAssetBundle.mainAsset as AudioClip);
      }
    }
    else
    {
      SetBGMPlay(data.File, clip);
    }
  }

  void SetBGMPlay(string filename, AudioClip clip)
  {
    if (clip != null)
    {
      m_AudioSource.loop = true;
      // Fx values other than 0, 1 or 2 only set looping and play nothing.
      if (m_BGMData.Fx == 0)
      {
        m_AudioSource.volume = CSoundManager.Instance.BGMVolume;
        m_AudioSource.clip = clip;
        m_AudioSource.Play();
      }
      else if (m_BGMData.Fx == 1)
      {
        m_AudioSource.volume = 0;
        m_AudioSource.clip = clip;
        m_AudioSource.Play();
        StartCoroutine(FadeInBGM());
      }
      else if (m_BGMData.Fx == 2)
      {
        m_AudioSource.clip = clip;
        StartCoroutine(FadeOutBGM());
      }
    }
  }

  void SetEffectSoundPlay(BGM data)
  {
    m_AudioSource.loop = false;
    if (data.Fx == 0)
    {
      m_AudioSource.volume = CSoundManager.Instance.BGMVolume;
      CSoundManager.Instance.PlaySound(data.File, m_AudioSource);
    }
    else if (data.Fx == 1)
    {
      m_AudioSource.volume = 0;
      SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlaySoundAssetLoad(m_AudioSource, data.File, typeof(AudioClip), true);
      StartCoroutine(FadeInBGM());
    }
    else if (data.Fx == 2)
    {
      StartCoroutine(FadeOutBGM());
    }
  }

  IEnumerator FadeInBGM()
  {
    // Adds 0.05 each frame until the volume reaches BGMVolume; with a volume of 0.8 this takes 16
    // frames.
    while (m_AudioSource.volume < CSoundManager.Instance.BGMVolume)
    {
      m_AudioSource.volume += 0.05f;
      yield return null;
    }
  }

  IEnumerator FadeOutBGM()
  {
    // AudioSource clamps volume to the range 0 to 1, so the loop ends at 0. Starting from 1.0 it
    // takes 20 frames, followed by Stop.
    while (m_AudioSource.volume > 0)
    {
      m_AudioSource.volume -= 0.05f;
      yield return null;
    }
    m_AudioSource.Stop();
  }

  void OnDestroy()
  {
    m_AudioSource.Stop();
    m_AudioSource = null;
  }
}

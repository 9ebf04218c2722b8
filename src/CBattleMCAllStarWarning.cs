/*
 * Plays a warning movie clip before a match and reports back when it ends. Play first runs Init,
 * which registers the End_P1 and End_P2 frame scripts and looks up the two art child clips. It
 * then loads the enemy ace's card image and, on the hero side only, the hero's card image into
 * those clips, restarts the timeline, shows the object and plays a sound. When the timeline
 * reaches its end markers, playback is hidden, rewound and the stored callback is invoked.
 */
using pumpkin.events;
using pumpkin.swf;
using System;
using UnityEngine;

public class CBattleMCAllStarWarning : BasePumpkinBehaviour
{
    /// <summary>
    /// 초기화여부 확인
    /// </summary>
    private bool m_IsInit;

    private pumpkin.display.MovieClip m_mcArtEnemy;
    private pumpkin.display.MovieClip m_mcArtHero;
    private Action m_OnEndFunc;

    private bool m_IsHero;

    /// <summary>
    /// 초기화
    /// </summary>
    private void Init()
    {
        // The flag stops repeated Play calls from registering the frame scripts a second time and
        // from repeating the child lookups.
        if (!m_IsInit)
        {
            root.addFrameScript("End_P1", (CEvent e) =>
            {
                OnEndPoint1();
            });
            root.addFrameScript("End_P2", (CEvent e) =>
            {
                OnEndPoint2();
            });

            m_mcArtEnemy = root.getChildByName<pumpkin.display.MovieClip>("mc_art01_warning");
            m_mcArtHero = root.getChildByName<pumpkin.display.MovieClip>("mc_art02_warning");

            m_IsInit = true;
        }
    }

    /// <summary>
    /// With a null matchInfo, the method calls onEndFunc at once and returns false, so a caller
    /// waiting on the callback still goes on. Otherwise it returns true once playback has started.
    /// </summary>
    public bool Play(RMatch matchInfo, bool isHero, Action onEndFunc = null)
    {
        Init();

        if (matchInfo == null)
        {
            if (onEndFunc != null)
                onEndFunc();

            return false;
        }

        m_IsHero = isHero;
        m_OnEndFunc = onEndFunc;

        // 빅매치 미리보기(진영별)
        var card = SingletonBehaviour<DBManager>.Instance.GetCharacter(matchInfo.match_player_ace);
        var enemyCSName = Singleton<ResourceManager>.Instance.GetCardImageCSName(card);
        SingletonBehaviour<AssetBundleManager>.Instance.SetMovieClipAsset(gameObject, m_mcArtEnemy, enemyCSName);

        // m_mcArtHero only gets new art on the hero side; otherwise it keeps whatever it already
        // holds.
        if (isHero)
        {
            card = SingletonBehaviour<DBManager>.Instance.GetCharacter(matchInfo.match_hero);
            var heroCSName = Singleton<ResourceManager>.Instance.GetCardImageCSName(card);
            SingletonBehaviour<AssetBundleManager>.Instance.SetMovieClipAsset(gameObject, m_mcArtHero, heroCSName);
        }

        root.gotoAndPlay(0);
        gameObject.SetActive(true);
        CSoundManager.Instance.PlaySound("snd_raid_warning");

        return true;
    }

    private void OnEndPoint1()
    {
        // Off the hero side, playback ends at the first marker. On the hero side it runs on until
        // End_P2.
        if (!m_IsHero)
            OnEndPoint2();
    }

    private void OnEndPoint2()
    {
        // The object is hidden and rewound before the callback runs. If the callback calls Play
        // again, Play's own gotoAndPlay and SetActive(true) come last, so the new run is not
        // undone.
        gameObject.SetActive(false);
        root.gotoAndStop(0);

        if (m_OnEndFunc != null)
            m_OnEndFunc();
    }
}

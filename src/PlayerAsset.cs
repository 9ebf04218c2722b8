/*
 * Holds the player's account values and runs three timed refills. PlayerAsset is a plain record of
 * currencies, stamina, spirit, globes and other counters. The singleton PlayerAssetManager wraps
 * that record with properties that write a field and then tell every registered PlayerAssetUpdater
 * to redraw. Each physics step, FixedUpdate counts down the displayed refill timers; when one
 * reaches zero while its value is below the cap, the matching Refresh method adds one point and
 * restarts or zeroes that timer. Setting the stamina timer also schedules or cancels a local push
 * notification, and buffs and event dates sit in lists searched linearly by id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerAsset {
    
    /// <summary>
    /// Backing field for DefaultCard; it starts at 0, so assigning 0 to a fresh record loads no
    /// scenario.
    /// </summary>
    byte m_nDefaultCard = 0;

    public System.Int64 Gold { get; set; }
    public System.Int64 Cash { get; set; }
    public int UserHandle { get; set; }
    public byte[] AccountID { get; set; }
    public byte[] NickName { get; set; }
    public int MaxStamina { get; set; }
    public int MaxSpirit { get; set; }
    public int Stamina { get; set; }
    public int Spirit { get; set; }
    public System.UInt16 HomeLv { get; set; }
    public System.UInt32 HomeExp { get; set; }
    public System.UInt32 HomeMaxExp { get; set; }
    public System.UInt16 MaxInven { get; set; }
    public System.UInt16 MaxFriend { get; set; }
    public System.UInt16 Cost { get; set; }
    public System.Int64 GP { get; set; }
    public System.Int64 FP { get; set; }
    public int DailyLogin { get; set; }
    public byte DailyLoginXml { get; set; }
    public int RemainDailyTime { get; set; }
    public int QuietDailyLogin { get; set; }
    public bool ShowDailyEvent { get; set; }
    public int GachaTicket { get; set; }
    public System.UInt16 Tutorial { get; set; }

    public byte DefaultCard
    {
        get { return m_nDefaultCard; }
        set 
        {
            // The scenario XML for the new card is loaded only when the value actually changes,
            // and the field is written after the load.
            if (m_nDefaultCard != value)
            {
                DBManager.Instance.LoadScenarioXml((eDEFAULTCARD)value);
            }

            m_nDefaultCard = value;
        }
    }

    public System.UInt32 BestScore { get; set; }

    public int Globe { get; set; }
    public bool ShowBeginnerPack { get; set; }

    public int BossPoint { get; set; }
    public bool IsBossOpen { get; set; }
    public int BossPointIcon { get; set; }

    public int DimensionStone { get; set; }

    public int PVPScore { get; set; }
    public bool IsGuest { get; set; }
    public bool IsManager { get; set; }
}									

/// <summary>
/// FixedUpdate and UpdateBuffItem compare EndTime against local DateTime.Now to find expired buffs.
/// </summary>
public class BasicBuffInfo
{
    public BasicBuff BuffInfo { get; set; }
    public System.DateTime EndTime { get; set; }
}

/// <summary>
/// Looked up and removed by BasicEventDate.list_num compared with an eSCHEDULE value.
/// </summary>
public class EventDate
{
    public BasicEventDate EventDateInfo { get; set; }
    public System.DateTime StartTime { get; set; }
    public System.DateTime EndTime { get; set; }
}

public class PlayerAssetManager : SingletonBehaviour<PlayerAssetManager> {

    /// <summary>
    /// These are refill intervals in milliseconds, the same unit as the *_RemainRefill_Time fields:
    /// 300000 is five minutes per stamina point, 180000 is three minutes per spirit point and
    /// 1800000 is thirty minutes per globe.
    /// </summary>
    public const int c_nSTRefillTime = 300000;
    public const int c_nBPRefillTime = 180000;
    public const int c_nGlobeRefillTime = 1800000;

    /// <summary>
    /// This is the globe cap checked by FixedUpdate, RefreshGlobe and the updater's globe
    /// countdown.
    /// </summary>
    public const int c_nMaxGlobe = 4;

    public List<BasicBuffInfo> BuffList = new List<BasicBuffInfo>();

    public Dictionary<int, BasicTeamAffection> m_TeamAffectionList = new Dictionary<int, BasicTeamAffection>();

    public List<string> EventBannerNoticeList = new List<string>();

    public int TeamAffectionCard { get; set; }
    public int TeamAffectionId { get; set; }

    /// <summary>
    /// Returns null when nKey is absent, because TryGetValue then leaves res at its default.
    /// </summary>
    public BasicTeamAffection GetBasicTeamAffection(int nKey)
    {
        BasicTeamAffection res = null;

        m_TeamAffectionList.TryGetValue(nKey, out res);

        return res;
    }

    /// <summary>
    /// A set, so each updater is notified at most once per change however often it registers.
    /// </summary>
    private HashSet<PlayerAssetUpdater> m_Updaters = new HashSet<PlayerAssetUpdater>();
    private PlayerAsset m_Asset = new PlayerAsset();

    /// <summary>
    /// These keep the last refill time assigned, while the ShowRemain* properties are the copies
    /// that FixedUpdate counts down.
    /// </summary>
    private int nSP_RemainRefill_Time = 0;  // milliseconds
    private int nST_RemainRefill_Time = 0;  // milliseconds
    private int nGlobe_RemainRefill_Time = 0;  // milliseconds

    public int SP_RemainRefill_Time
    {
        get
        {
            return nSP_RemainRefill_Time;
        }
        set
        {
            // Every assignment restarts the display countdown from the given value, even when the
            // stored value is unchanged.
            ShowRemainSPTime = value;
            if (nSP_RemainRefill_Time != value)
            {
                nSP_RemainRefill_Time = value;
            }
        }
    }

    public int ST_RemainRefill_Time
    {
        get
        {
            return nST_RemainRefill_Time;
        }
        set
        {
            ShowRemainSTTime = value;
            if (nST_RemainRefill_Time != value)
            {
                nST_RemainRefill_Time = value;
            }

            // Example: with MaxStamina 10, ST 7 and 120000 ms left, nTime = (120000 + 2 × 300000)
            // / 1000 = 720 seconds until stamina is full.
            if (ST < AssetInfo.MaxStamina && Singleton<OptionManager>.Instance.PushOn)
            {
                long nTime = (nST_RemainRefill_Time + (AssetInfo.MaxStamina - ST - 1) * c_nSTRefillTime) / 1000;

                System.DateTime sPushTime = System.DateTime.Now.AddSeconds(nTime);
                // Notification 1 is registered only when full stamina is more than 1800 seconds
                // away and the local hour at that moment is 8 or later; otherwise it is cancelled,
                // so the 720-second example above cancels it.
                if (nTime > 1800 && sPushTime.Hour >= 8)
                    SingletonBehaviour<DRATADEXPushManager>.Instance.PushPlugin.registerLocalpush(1, SingletonBehaviour<DBManager>.Instance.GetText("ui_pushmessage_title"), SingletonBehaviour<DBManager>.Instance.GetText("ui_pushmessage_stamina"), "", "bar", "app_icon", "", "app", nTime);
                else
                    SingletonBehaviour<DRATADEXPushManager>.Instance.PushPlugin.unRegisterLocalpush(1);
            }
            else
            {
                // Full stamina, or pushes switched off in options, cancels notification 1.
                SingletonBehaviour<DRATADEXPushManager>.Instance.PushPlugin.unRegisterLocalpush(1);
            }
        }
    }

    public int Globe_RemainRefill_Time
    {
        get 
        {
            return nGlobe_RemainRefill_Time;
        }
        set 
        {
            ShowRemainGlobeTime = value;
            if (nGlobe_RemainRefill_Time != value)
            {
                nGlobe_RemainRefill_Time = value;
            }
        }
    }

    /// <summary>
    /// Display countdowns in milliseconds, lowered each physics step; they can go below zero, and
    /// the updater floors them at zero when it shows them.
    /// </summary>
    public float ShowRemainSPTime { get; set; }
    public float ShowRemainSTTime { get; set; }
    public float ShowRemainGlobeTime { get; set; }

    /* DailyEvent Check */
    public System.DateTime EndDailyEvent { get; set; }

    /* Asset Properties */	
    public long Gold
    {
        get
        {
            return m_Asset.Gold;
        }

        // Gold and Cash call Save after notifying updaters; the other asset setters only notify.
        set
        {
            m_Asset.Gold = value;
            UpdateUpdater();
            Save();
        }

    }
    public long Cash
    {
        get
        {
            return m_Asset.Cash;
        }

        set
        {
            m_Asset.Cash = value;
            UpdateUpdater();
            Save();
        }

    }
    /// <summary>
    /// Like the other setters below, this writes the record and redraws every registered updater.
    /// </summary>
    public long GP
    {
        get
        {
            return m_Asset.GP;
        }

        set
        {
            m_Asset.GP = value;
            UpdateUpdater();
        }
    }
    public long FP
    {
        get
        {
            return m_Asset.FP;
        }

        set
        {
            m_Asset.FP = value;
            UpdateUpdater();
        }
    }
    public int GachaTicket
    {
        get
        {
            return m_Asset.GachaTicket;
        }

        set
        {
            m_Asset.GachaTicket = value;
            UpdateUpdater();
        }
    }

    public bool IsBossOpen
    {
        get
        {
            return m_Asset.IsBossOpen;
        }

        set
        {
            m_Asset.IsBossOpen = value;
            UpdateUpdater();
        }
    }

    public int BossPointIcon
    {
        get
        {
            return m_Asset.BossPointIcon;
        }

        set
        {
            m_Asset.BossPointIcon = value;
            UpdateUpdater();
        }
    }

    public int BossPoint
    {
        get
        {
            return m_Asset.BossPoint;
        }

        set
        {
            m_Asset.BossPoint = value;
            UpdateUpdater();
        }
    }

    public int DimensionStone
    {
        get
        {
            return m_Asset.DimensionStone;
        }

        set
        {
            m_Asset.DimensionStone = value;
            UpdateUpdater();
        }
    }

    /* Game용 */
    public int PVPScore
    {
        get
        {
            return m_Asset.PVPScore;
        }

        set
        {
            m_Asset.PVPScore = value;
            UpdateUpdater();
        }
    }

    /// <summary>
    /// This is read-only here and is converted from the stored byte array by
    /// Util.GetStringTrimNull; it is set through AssetInfo.
    /// </summary>
    public string NickName
    {
        get
        {
            return Util.GetStringTrimNull(m_Asset.NickName);
        }
    }

    public int ST
    {
        get
        {
            return m_Asset.Stamina;
        }
        // The value is stored as given, and reaching or passing MaxStamina cancels notification 1
        // before the updaters redraw.
        set
        {
            m_Asset.Stamina = value;

            if (m_Asset.Stamina >= m_Asset.MaxStamina)
            {
                SingletonBehaviour<DRATADEXPushManager>.Instance.PushPlugin.unRegisterLocalpush(1);
            }

            UpdateUpdater();
        }
    }
	public int BP
	{
		get 
        {
            return m_Asset.Spirit;
		}
		// The value is capped at MaxSpirit, so assigning 7 with a maximum of 5 stores 5.
		set
        {
            m_Asset.Spirit = value;

            if (m_Asset.Spirit >= m_Asset.MaxSpirit)
            {
                m_Asset.Spirit = m_Asset.MaxSpirit;
            }
            UpdateUpdater();
		}
	}

    public int Globe
    {
        get
        {
            return m_Asset.Globe;
        }
        // The value is capped at 4; there is no lower bound.
        set
        {
            m_Asset.Globe = value;

            if (m_Asset.Globe >= 4)
            {
                m_Asset.Globe = 4;
            }
            UpdateUpdater();
        }
    }

    public System.UInt16 Level
    {
        get
        {
            return m_Asset.HomeLv;
        }

        set
        {
            m_Asset.HomeLv = value;
            UpdateUpdater();
        }
    }
    public uint Exp
    {
        get
        {
            return m_Asset.HomeExp;
        }

        set
        {
            m_Asset.HomeExp = value;
            UpdateUpdater();
        }
    }

    /// <summary>
    /// This returns the record itself, so writing its fields directly skips the updater
    /// notifications and Save.
    /// </summary>
    public PlayerAsset AssetInfo
    {
        get
        {
            return m_Asset;
        }
    }

    public int EarnedExp { get; set; }
    public long EffectGold { get; set; }
    public System.UInt16 EffectHomeLv { get; set; }
    public uint EffectHomeExp { get; set; }

    /// <summary>
    /// Private constructor: the manager is reached through Instance.
    /// </summary>
    private PlayerAssetManager() { }

    /// <summary>
    /// Linear scan that returns the first buff whose buff_id matches, or null; every entry's
    /// BuffInfo must be non-null.
    /// </summary>
    public BasicBuffInfo GetBasicBuffInfo(int buffid)
    {
        foreach(BasicBuffInfo info in BuffList)
        {
            BasicBuff buffItem = info.BuffInfo;
            if (buffItem.buff_id == buffid)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Linear scan by list_num that returns the first match or null.
    /// </summary>
    public EventDate GetEventDateInfo(eSCHEDULE eSchedule)
    {
        foreach (EventDate info in EventDateList)
        {
            BasicEventDate eventDateItem = info.EventDateInfo;
            if (eventDateItem.list_num == (int)eSchedule)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// The default NONE clears every event date; any other value removes all entries with that
    /// list_num.
    /// </summary>
    public void RemoveEventDateInfo(eSCHEDULE eSchedule = eSCHEDULE.NONE)
    {
        if (eSchedule == eSCHEDULE.NONE)
        {
            EventDateList.Clear();
        }
        else
        {
            EventDateList.RemoveAll(data => data.EventDateInfo.list_num == (int)eSchedule);
        }
    }

    public List<EventDate> EventDateList = new List<EventDate>();

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed step, so a 0.02 s step takes 20 from each
    /// countdown. Countdowns keep falling at the cap, but a refresh fires only while the value is
    /// off its cap.
    /// </summary>
    void FixedUpdate()
    {
        ShowRemainSTTime -= Time.deltaTime * 1000;
        ShowRemainSPTime -= Time.deltaTime * 1000;
        ShowRemainGlobeTime -= Time.deltaTime * 1000;

        if (ST < AssetInfo.MaxStamina && ShowRemainSTTime <= 0)
        {
            RefreshST();
        }

        if (BP != AssetInfo.MaxSpirit && ShowRemainSPTime <= 0)
        {
            RefreshLP();
        }

        if (Globe != PlayerAssetManager.c_nMaxGlobe && ShowRemainGlobeTime <= 0)
        {
            RefreshGlobe();
        }

        // The loop stops at the first expired buff and lets UpdateBuffItem prune them all, so
        // BuffList is never changed while this foreach enumerates it.
        foreach (BasicBuffInfo info in BuffList)
        {
            if (System.DateTime.Now > info.EndTime)
            {
                UpdateBuffItem();
                break;
            }
        }
    }

    public void RegisterUpdater(PlayerAssetUpdater updater)
    {
        if (!m_Updaters.Contains(updater))
        {
            m_Updaters.Add(updater);
        }
    }
    public void DeregisterUpdater(PlayerAssetUpdater updater)
    {
        if (m_Updaters.Contains(updater))
        {
            m_Updaters.Remove(updater);
        }
    }
    /// <summary>
    /// Calls UpdateData on each registered updater; HashSet enumeration order is not defined.
    /// </summary>
    void UpdateUpdater()
    {
        foreach (PlayerAssetUpdater update in m_Updaters)
        {
            update.UpdateData();
        }
    }

    public void Load() {
        if (NetworkManager.Instance.IsActivated)
        {
            // do not use local data if network is activated. 
            return;
        }
    }
    public void Save() {
        if (NetworkManager.Instance.IsActivated)
        {
            // do not use local data if network is activated. 
            return;
        }
    }

    /// <summary>
    /// BP++ goes through the BP setter, so it caps and redraws; the timer then becomes 0 at the cap
    /// or restarts at 180000 ms.
    /// </summary>
    private void RefreshLP()
    {
        Debug.Log("Call RefreshLP");

        BP++;

        if (BP >= AssetInfo.MaxSpirit)
        {
            BP = AssetInfo.MaxSpirit;

            SP_RemainRefill_Time = 0;
        }
        else
        {
            SP_RemainRefill_Time = c_nBPRefillTime;
        }
    }

    /// <summary>
    /// Setting 0 at full stamina makes the timer setter cancel the push, and restarting at 300000
    /// ms makes it recompute the push time.
    /// </summary>
    private void RefreshST()
    {
        Debug.Log("Call RefreshST");

        ST++;

        if (ST >= AssetInfo.MaxStamina)
        {
            ST_RemainRefill_Time = 0;
        }
        else
        {
            ST_RemainRefill_Time = c_nSTRefillTime;
        }
    }

    /// <summary>
    /// Like RefreshLP, but for globes with the fixed cap and the 1800000 ms interval.
    /// </summary>
    private void RefreshGlobe()
    {
        Debug.Log("Call RefreshGlobe");

        Globe++;

        if (Globe >= PlayerAssetManager.c_nMaxGlobe)
        {
            Globe = PlayerAssetManager.c_nMaxGlobe;
            Globe_RemainRefill_Time = 0;
        }
        else
        {
            Globe_RemainRefill_Time = c_nGlobeRefillTime;
        }
    }

    public void UpdateBuffItem()
    {
        // The index advances only when a buff is kept, because Remove shifts the later entries
        // down into slot i.
        int i = 0;
        while (i < BuffList.Count)
        {
            BasicBuffInfo info = BuffList[i];
            if (System.DateTime.Now > info.EndTime)
            {
                BuffList.Remove(info);
            }
            else
            {
                i++;
            }
        }

        // In the battle scene, or when the main menu or its buff list is absent, only the data is
        // pruned and no list is redrawn.
        if (LoadSceneManager.Instance.eLoadScene == eSCENE.BATTLE)
            return;

        if (MenuMain.instance == null || MenuMain.instance.BuffItemListObject == null)
            return;

        MenuMain.instance.BuffItemListObject.GetComponent<CMainBuffItemList>().UpdateMainBuffItemList();
    }

    /// <summary>
    /// Clears the selected team affection card and id to 0.
    /// </summary>
    public void InitTeamAffection()
    {
        TeamAffectionCard = 0;
        TeamAffectionId = 0;
    }
}

/*
 * Holds the state of one battle for the rest of the program: the two sides, the match, chapter,
 * weather and background, what the battle gained, and five parallel reward slots. SetMatchData is
 * called per match and resets the reward IDs. The SetBattleRewardID overloads then fill the slots,
 * and the Get methods read them back by goal index, sending any index past the end to the last
 * slot. RewardCardLv can be set only through those overloads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleInfo : Singleton<BattleInfo>
{
    /// <summary>
    /// Created in the constructor along with the rival and the match, so these three are not null
    /// unless a setter assigns null.
    /// </summary>
    private Player m_UserPlayer;
    private Enemy m_RivalPlayer;
    /// <summary>
    /// Not created in the constructor, so it stays null until Friend is assigned.
    /// </summary>
    private FriendInfo m_FriendInfo;
    private Match m_BattleMatch;
    private Chapter m_BattleChapter;
    private eWEATHER m_eWeather;
    public eCONTENT m_eContentType;
    public eCHAPTER m_eChapterType;

    /// <summary>
    /// The six reward arrays are parallel: index i of each describes the same reward slot. Each has
    /// five entries, and the copy loops and the getter fallbacks depend on that length.
    /// </summary>
    byte[] m_arRewardType = new byte[5];
    int[]  m_arRewardID = new int[5];
    byte[] m_arRewardPlusType = new byte[5];
    byte[] m_arRewardIsNew = new byte[5];
    byte[] m_arRewardGetType = new byte[5];
    byte[] m_arClover = new byte[5];
    
    public BattleInfo()
    {
        m_UserPlayer = new Player();
        m_RivalPlayer = new Enemy();
        m_BattleMatch = new Match();
        
        InitRewardID();
    }
  
    public Player UserPlayer 
    {
        get {return m_UserPlayer;}
        set
        {
            m_UserPlayer = value;
        }
    }

    public Enemy RivalPlayer
    {
        get {return m_RivalPlayer;}
        set
        {
            m_RivalPlayer = value;
        }
    }

    public FriendInfo Friend
    {
        get {return m_FriendInfo;}
        set
        {
            m_FriendInfo = value;
        }
    }
    public eHELPCARD m_eHelpCard
    {
        get;
        set;
    }

    public Match BattleMatch
    {
        get {  return m_BattleMatch;}
        set
        {
            m_BattleMatch = value;
        }
    }

    public Chapter BattleChapter
    {
        get { return m_BattleChapter; }
        set
        {
            m_BattleChapter = value;
        }
    }

    public eWEATHER Weather
    {
        get { return m_eWeather; }
        set
        {
            m_eWeather = value;
        }
    }

    public string Background
    {
        get;
        set;
    }

    public FriendInfo.FriendState m_eFriendState
    {
        get;
        set;
    }

    public long AllStarRoomSID
    {
        get;
        set;
    }

    public int SelectedTeamIdx
    {
        get;
        set;
    }


    public int ExpAccountGained
    {
        get;
        set;
    }

    public List<int> ExpCardGainedList
    {
        get;
        set;
    }

    public int GoldGained
    {
        get;
        set;
    }

    public int BossPointGained
    {
        get;
        set;
    }

    /// <summary>
    /// Written only by the SetBattleRewardID overloads, and each call replaces the level from the
    /// previous one.
    /// </summary>
    public int RewardCardLv
    {
        get;
        private set;
    }

    /// <summary>
    /// Puts the same non-zero ID in all five slots, so until real rewards arrive GetRewardCardCount
    /// returns 5 and GetRewardCardIDs does not stop early. The other reward arrays keep their
    /// values.
    /// </summary>
    void InitRewardID()
    {
        m_arRewardID[0] = 10101;
        m_arRewardID[1] = 10101;
        m_arRewardID[2] = 10101;
        m_arRewardID[3] = 10101;
        m_arRewardID[4] = 10101;
    }
    
    /// <summary>
    /// The match and chapter are stored as given, null included. The reward IDs are reset at the
    /// end so IDs from an earlier battle do not carry over. The type, plus, new, get and clover
    /// arrays are not reset.
    /// </summary>
    public void SetMatchData( eCONTENT gameType, eCHAPTER ChapterType, Chapter chapter, Match match, eWEATHER eWeather, string background)
    {        
        m_eContentType = gameType;        
        m_BattleMatch = match;
        BattleChapter = chapter;
        m_eChapterType = ChapterType;

        Weather = eWeather;
        this.Background = background;
        InitRewardID();
    }

    public void SetPlayerCards(System.Collections.ArrayList CardList, FormationType type)
    {
        m_UserPlayer.SetCardList(CardList, type);
    }

    public void SetRivalCards(System.Collections.ArrayList CardList, FormationType type)
    {
        m_RivalPlayer.SetCardList(CardList, type);
    }

    /// <summary>
    /// Each entry is set to null before Clear. Both lists are read without a check, so both players
    /// must already have a card list.
    /// </summary>
    public void InitAllCards()
    {
        for (int i = 0; i < m_UserPlayer.m_CardList.Count; i++) {
            m_UserPlayer.m_CardList[i] = null;
        }
        m_UserPlayer.m_CardList.Clear();

        for (int i = 0; i < m_RivalPlayer.m_CardList.Count; i++)
        {
            m_RivalPlayer.m_CardList[i] = null;
        }
        m_RivalPlayer.m_CardList.Clear();
    }

    /// <summary>
    /// Copies exactly five elements from each source array. A source shorter than five throws
    /// IndexOutOfRangeException partway, after the arrays before it were already overwritten.
    /// Elements past the fifth are ignored.
    /// </summary>
    public void SetBattleRewardID(byte[] arRewardType, int[] arCardID, byte[] arPlusType, byte[] arIsNew, byte[] arGetType, byte[] arClover, int cardLv)
    {
        for( int i = 0; i < m_arRewardType.Length; ++i) m_arRewardType[i] = arRewardType[i];
        for(int i = 0; i < m_arRewardID.Length; ++i) m_arRewardID[i] = arCardID[i];
        for(int i = 0; i < m_arRewardPlusType.Length; ++i) m_arRewardPlusType[i] = arPlusType[i];
        for(int i = 0; i < m_arRewardIsNew.Length; ++i) m_arRewardIsNew[i] = arIsNew[i];
        for(int i = 0; i < m_arRewardGetType.Length; ++i) m_arRewardGetType[i] = arGetType[i];

        for(int i = 0; i < m_arClover.Length; ++i) m_arClover[i] =  arClover[i];
        RewardCardLv = cardLv;
    }

    /// <summary>
    /// Fills one slot only, so index must be 0 to 4 or the first write throws. The clover value for
    /// that slot keeps its old value, and RewardCardLv is replaced for the whole battle.
    /// </summary>
    public void SetBattleRewardID(int index, byte type, int id, byte plustype, byte isnew, byte gettype, int level)
    {
        m_arRewardType[index] = type;
        m_arRewardID[index] = id;        
        m_arRewardPlusType[index] = plustype;
        m_arRewardIsNew[index] = isnew;
        m_arRewardGetType[index] = gettype;

        RewardCardLv = level;
    }

    public void DebugBattleRewardId()
    {
        Debug.Log("DebugBattleRewardId");
        for (int i = 0; i < m_arRewardID.Length; ++i)
        {
            Debug.Log(m_arRewardID[i]);
        }
    }

    public byte GetRewardType(int GoalIndex)
    {
        // The fallback covers GoalIndex of 5 or more, which goes to the last slot. A negative
        // GoalIndex still throws. The same rule holds in the getters below.
        if (GoalIndex > m_arRewardType.Length - 1)
        {
            return m_arRewardType[m_arRewardType.Length-1];
        }
        else
        {
            return m_arRewardType[GoalIndex];
        }
    }

    public int GetRewardID(int GoalIndex)
    {
        if (GoalIndex > m_arRewardID.Length - 1)
        {
            return m_arRewardID[m_arRewardID.Length - 1];
        }
        else
        {
            return m_arRewardID[GoalIndex];
        }
    }
    
    /// <summary>
    /// Counts non-zero IDs anywhere in the array, unlike GetRewardCardIDs, which stops at the first
    /// zero. With IDs {5, 0, 7, 0, 0} this returns 2.
    /// </summary>
    public int GetRewardCardCount()
    {
        int count = 0;
        for(int i=0; i<m_arRewardID.Length; i++)
        {
            if(m_arRewardID[i] != 0){
                count++;
            }
        }
        return count;
    }


    public byte GetRewardPlusType(int GoalIndex)
    {
        if (GoalIndex > m_arRewardPlusType.Length - 1)
        {
            return m_arRewardPlusType[m_arRewardPlusType.Length - 1];
        }
        else
        {
            return m_arRewardPlusType[GoalIndex];
        }
    }

    public byte GetRewardIsNew(int GoalIndex)
    {
        // During a tutorial every slot reports 0, whatever flag is stored.
        if (TutorialManager.CreateInstance == true)
            return 0;

        if (GoalIndex > m_arRewardIsNew.Length - 1)
        {
            return m_arRewardIsNew[m_arRewardIsNew.Length-1];
        }
        else
        {
            return m_arRewardIsNew[GoalIndex];
        }
    }

    public byte GetRewardGetType(int GoalIndex)
    {
        if (GoalIndex > m_arRewardGetType.Length - 1)
        {
            return m_arRewardGetType[m_arRewardGetType.Length-1];
        }
        else
        {
            return m_arRewardGetType[GoalIndex];
        }
    }

    public byte GetRewardClover(int Index)
    {
        if (Index > m_arClover.Length - 1)
        {
            return m_arClover[m_arClover.Length- 1];
        }
        else
        {
            return m_arClover[Index];
        }
    }

    /// <summary>
    /// Walks the slots in order and stops at the first zero ID. Of the slots before that zero, only
    /// those with reward type 0 are added. Example: IDs {11, 12, 0, 13, 14} with types {0, 1, 0, 0,
    /// 0} give [11]. Slot 1 is skipped by its type, and slot 3 is never reached.
    /// </summary>
    public List<int> GetRewardCardIDs()
    {
        List<int> cardList = new List<int>();

        for (int i = 0; i < m_arRewardType.Length; i++)
        {                        
            if (m_arRewardID[i] == 0)
                break;

            if(m_arRewardType[i]==0)
                cardList.Add(m_arRewardID[i]);

        }
        return cardList;
    }
}

/*
 * Keeps the player's PVP state (support card id, score and current mode) and answers league,
 * reward and display-name questions by reading reward rows from DBManager on every call. Setting
 * the score also copies it to PlayerAssetManager. The mode-dependent methods check PVPType and
 * hand the request to the arena manager or the league manager. For any other mode they return null
 * or zero, or only log. SendPVPInfoMsg registers an optional receiver for the reply before it
 * sends the request for the current mode.
 */
using UnityEngine;
using System;

public class PVPManager : Singleton<PVPManager>
{
	/// <summary>
	/// Formation slot read by PVPAceCard to find the player's PVP team.
	/// </summary>
	public const int	c_nPVPTeamIndex	= 5;
	public const int	c_nPVPSupportIndex = 10;

	/// <summary>
	/// Row indices into the DBManager PVP reward table that GetLeague compares against. A higher
	/// index is checked earlier and gives a higher league.
	/// </summary>
	public const int	c_nDB_GALAXYIndex = 6;
	public const int	c_nDB_CHAMPIONSIndex = 5;
	public const int	c_nDB_DIAMONDIndex = 4;
	public const int	c_nDB_PLATINUMIndex = 3;
	public const int	c_nDB_GOLDIndex = 2;
	public const int	c_nDB_SILVERIndex = 1;
	public const int	c_nDB_BRONZEIndex = 0;

	private long		m_nSupportCardID		= 0;
	private int			m_PVPScore 				= 0;
	public ePVPTYPE		PVPType					= ePVPTYPE.ARENA;

	public long SupportCardID
	{
		get { return m_nSupportCardID; } 
		set { m_nSupportCardID = value; } 
	}

	public InvenCard PVPSupportCard
	{
		get
		{
			return Singleton<Inventory>.Instance.GetCard(SupportCardID);
		}
	}

	public InvenCard PVPAceCard
	{
		get
		{
			return Singleton<TeamFormationManager>.Instance.GetFormation(c_nPVPTeamIndex).Ace;
		}
	}

	public eWEATHER PVPWeather
	{
		get
		{
			// Fixed value; no mode or state changes it.
			return eWEATHER.GRAVITY;
		}
	}

	public int PVPScore
	{
		get { return m_PVPScore; } 

		set
		{
			m_PVPScore = value;
			// Keeps PlayerAssetManager's score in step with this one on every assignment,
			// including the reset in Initialize.
			SingletonBehaviour<PlayerAssetManager>.Instance.PVPScore = value;
		} 
	}

	public void Initialize()
	{
		PVPScore = 0;
		PVPType = ePVPTYPE.ARENA;
	}

	/// <summary>
	/// Tests the thresholds from the top league down, and the first Pr_require that nPoint reaches
	/// wins. For example, with SILVER at 100 and GOLD at 200, 150 points fails the earlier tests
	/// and returns SILVER. Points below the SILVER row fall through to BRONZE without reading row
	/// 0.
	/// </summary>
	public ePVPLEAGUE GetLeague(int nPoint)
	{
		if( nPoint >= SingletonBehaviour<DBManager>.Instance.GetPVPRewardItem(PVPManager.c_nDB_GALAXYIndex).Pr_require )
		{
			return ePVPLEAGUE.GALAXY;
		}
		else if( nPoint >= SingletonBehaviour<DBManager>.Instance.GetPVPRewardItem(PVPManager.c_nDB_CHAMPIONSIndex).Pr_require )
		{
			return ePVPLEAGUE.CHAMPIONS;
		}
		else if( nPoint >= SingletonBehaviour<DBManager>.Instance.GetPVPRewardItem(PVPManager.c_nDB_DIAMONDIndex).Pr_require )
		{
			return ePVPLEAGUE.DIAMOND;
		}
		else if( nPoint >= SingletonBehaviour<DBManager>.Instance.GetPVPRewardItem(PVPManager.c_nDB_PLATINUMIndex).Pr_require )
		{
			return ePVPLEAGUE.PLATINUM;
		}
		else if( nPoint >= SingletonBehaviour<DBManager>.Instance.GetPVPRewardItem(PVPManager.c_nDB_GOLDIndex).Pr_require )
		{
			return ePVPLEAGUE.GOLD;
		}
		else if( nPoint >= SingletonBehaviour<DBManager>.Instance.GetPVPRewardItem(PVPManager.c_nDB_SILVERIndex).Pr_require )
		{
			return ePVPLEAGUE.SILVER;
		}
		else
		{
			return ePVPLEAGUE.BRONZE;
		}
	}

	public PvpRewardLink GetPVPRewardItem(int nPoint)
	{
		// Walks the reward rows from the last index to the first and returns the first row whose
		// requirement is met, so the highest-index match wins.
		for(int i=SingletonBehaviour<DBManager>.Instance.m_PVPRewards.Count-1;i>=0;--i)
		{
			var reward = SingletonBehaviour<DBManager>.Instance.GetPVPRewardItem(i);
			if(nPoint >= reward.Pr_require)
				return reward;
		}

		// When no row's requirement is met, row 0 is returned anyway, so callers never get null
		// from this loop.
		return SingletonBehaviour<DBManager>.Instance.GetPVPRewardItem(0);
	}

	public string GetLeagueName(int nPoint)
	{
		// Text keys are one-based. A league whose enum value is 2 reads "ui_pvp_league_Rank_3".
		int nLeague = (int)GetLeague(nPoint) + 1;
		return SingletonBehaviour<DBManager>.Instance.GetText(string.Format("ui_pvp_league_Rank_{0}",nLeague));
	}

	public string GetLeagueNameByLeague(int nLeague)
	{
		return SingletonBehaviour<DBManager>.Instance.GetText(string.Format("ui_pvp_league_Rank_{0}",(nLeague+1)));
	}

	/// <summary>
	/// Stages 1, 2 and 4 have their own text. Any other number, such as 8, 3 or 0, is formatted
	/// into the quarterfinal text.
	/// </summary>
	public string GetStageName(int nStage)
	{
		string strStageName = string.Empty;
		if(nStage == 1)
		{
			strStageName = SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_result_victory");
		}
		else if(nStage == 2)
		{
			strStageName = SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_result_final");
		}
		else if(nStage == 4)
		{
			strStageName = SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_result_semifinal");
		}
		else
		{
			strStageName = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_result_quarterfinal"), nStage);
		}

		return strStageName;
	}

	// === for league ui sprite name
	public string GetLeagueSpriteName(ePVPLEAGUE eLeague)
	{
		string strLeaguename = string.Empty;
		switch(eLeague)
		{
			case ePVPLEAGUE.BRONZE:		strLeaguename = "pvpCon_Bronze"; break;
			case ePVPLEAGUE.SILVER:		strLeaguename = "pvpCon_Silver"; break;
			case ePVPLEAGUE.GOLD:		strLeaguename = "pvpCon_Gold"; break;
			case ePVPLEAGUE.PLATINUM:	strLeaguename = "pvpCon_Platinum"; break;
			case ePVPLEAGUE.DIAMOND:	strLeaguename = "pvpCon_Diamond"; break;
			case ePVPLEAGUE.CHAMPIONS:	strLeaguename = "pvpCon_Champions"; break;
			// A league not listed here leaves the name empty.
			case ePVPLEAGUE.GALAXY:		strLeaguename = "pvpCon_Gallaxy"; break;
		}
		return strLeaguename;
	}

	// setting a message receiver and request for the pvp information
	public void SendPVPInfoMsg(UnityEngine.Object Receiver = null)
	{
		if(PVPType == ePVPTYPE.ARENA)
		{
			// Registering before sending ensures the reply has somewhere to go. With a null
			// Receiver the request is sent and no receiver is added.
			if(Receiver != null){
				SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_ARENA_INFO, Receiver);
			}
			CS_ArenaInfo pkMsg = new CS_ArenaInfo();
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(pkMsg);			
		}
		else if(PVPType == ePVPTYPE.LEAGUE)
		{
			if(Receiver != null){
				SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_INFO, Receiver);
			}
			CS_GalaxyInfo pkMsg = new CS_GalaxyInfo();
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(pkMsg);
		}
		else
		{
			// Modes other than arena and league send nothing.
			Debug.Log(PVPType);
		}
	}

	public InvenCard GetPVPTargetAceInfo()
	{
		if(PVPType == ePVPTYPE.ARENA)
		{
			return Singleton<PVPArenaManager>.Instance.GetTargetAceInfo();
		}
		else if(PVPType == ePVPTYPE.LEAGUE)
		{
			return Singleton<PVPLeagueManager>.Instance.GetTargetAceInfo();
		}
		else
		{
			Debug.Log("PVP Type Error!!!");
		}

		return null;
	}

	public InvenCard GetPVPTargetTeamInfo(int index)
	{
		if(PVPType == ePVPTYPE.ARENA)
		{
			// index goes straight into TargetTeam, so the caller must keep it within that array.
			return Singleton<PVPArenaManager>.Instance.TargetTeam[index];
		}
		else if(PVPType == ePVPTYPE.LEAGUE)
		{
			return Singleton<PVPLeagueManager>.Instance.TargetTeam[index];
		}

		return null;
	}

	public int GetValuePVPTargetByAllManager(eSKEFFECT eEffect)
	{
		if(PVPType == ePVPTYPE.ARENA)
		{
			return Singleton<PVPArenaManager>.Instance.GetValuePVPTargetByAllManager(eEffect);
		}
		else if(PVPType == ePVPTYPE.LEAGUE)
		{
			return Singleton<PVPLeagueManager>.Instance.GetValuePVPTargetByAllManager(eEffect);
		}

		return 0;
	}	
}

/*
 * Tracks the combined HP of each of an owner's three formation lines: forwards, midfielders, and
 * defenders with the goalkeeper. InitContent stores the owner, sums each line's card MaxHP into an
 * HPInfo, and then fills each line to its maximum.
 */
using UnityEngine;

public class HPInfo
{
	private float m_fHP;
	
	public float MaxHP;
	public float HP
	{
		get { return m_fHP; }
		// Clamps to 0..MaxHP; with MaxHP 100, setting 120 stores 100 and setting -5 stores 0.
		// MaxHP must be set first, or the value clamps to 0.
		set
		{
			m_fHP = value;
			if(m_fHP < 0)					m_fHP = 0;
			else if(m_fHP > MaxHP)			m_fHP = MaxHP;
		}
	}
}

public class CBattleLineContent{
	
	/// <summary>
	/// The values index arHPInfo; MAX is 3, matching its length.
	/// </summary>
	private	enum eLINE
	{
		FW = 0,
		MF,
		DFGK,
		
		MAX
	}
	
	public User Owner;
	public HPInfo[] arHPInfo = new HPInfo[3];
	
	public CBattleLineContent()
	{}

	public void InitContent (User player)
	{
		Owner = player;
		InitHP();
	}
	
	private void InitHP()
	{
		arHPInfo[0] = new HPInfo();
		arHPInfo[1] = new HPInfo();
		arHPInfo[2] = new HPInfo();
		
		int CardCount = 0;
		int StartCount = 0;
		
		//FW
		CardCount = Owner.GetFormationCardCont(eBATTLEPLAY_POSITION.POS_FW);
		StartCount = 0;
		for(int i=0; i < CardCount; ++i)
		{
			arHPInfo[(int)eLINE.FW].MaxHP += Owner.GetCard(StartCount + i).MaxHP;
		}
		
		//MF
		CardCount = Owner.GetFormationCardCont(eBATTLEPLAY_POSITION.POS_MF);
		// Cards are indexed in formation order. MF cards start right after the FW total, and DF
		// and GK cards after the MF total.
		StartCount = Owner.GetFormationTotalCount(eBATTLEPLAY_POSITION.POS_FW);
		for(int i=0; i < CardCount; ++i)
		{
			arHPInfo[(int)eLINE.MF].MaxHP += Owner.GetCard(StartCount + i).MaxHP;
		}
		
		//DFGK
		CardCount = Owner.GetFormationCardCont(eBATTLEPLAY_POSITION.POS_DF);
		CardCount += Owner.GetFormationCardCont(eBATTLEPLAY_POSITION.POS_GK);
		StartCount = Owner.GetFormationTotalCount(eBATTLEPLAY_POSITION.POS_MF);
		for(int i=0; i < CardCount; ++i)
		{
			arHPInfo[(int)eLINE.DFGK].MaxHP += Owner.GetCard(StartCount + i).MaxHP;
		}
		
		
		// Runs after all the sums, so each line starts at full HP.
		for(int i=0; i < (int)eLINE.MAX; ++i)
		{
			arHPInfo[i].HP = arHPInfo[i].MaxHP;
		}
	}
}

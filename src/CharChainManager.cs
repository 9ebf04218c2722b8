/*
 * Tracks which chain positions each card has completed, along with the chain currently being
 * attempted, and checks whether a battle lineup fulfils it. Completion is stored per card ID as an
 * 8-bit BitArray in which bit 0 is position 1; the SetData overloads replace or edit that mask and
 * GetData reads it back. CurChainMissionInfo resolves the current character's chain record on
 * every read, and CheckChainMission uses it to test the teams and, on success, sends a
 * CS_CharacterChain request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharChainManager : Singleton<CharChainManager>
{
	public int CurChainCharBaseID { get; set; }
	public int CurChainValue { get; set; }
	public byte CurChainPosition { get; set; }
	public CnMissionInfo CurChainMissionInfo
	{
		get
		{
			Character charInfo = DBManager.Instance.GetCharacter(CurChainCharBaseID);
			if (charInfo != null)
			{
				CharacterCh charChain = DBManager.Instance.GetCharacterCh(charInfo.Ch_Chain_Id);
				if (charChain != null)
				{
					return charChain.GetMissionInfo(CurChainPosition - 1);
				}
			}

			return null;
		}
	}

	private Dictionary<int, BitArray> m_DicCompletedCharChain = new Dictionary<int, BitArray>();

	public void Clear()
	{
		m_DicCompletedCharChain.Clear();
	}

	public void SetData(ref BasicCompletedCharChain data)
	{
		this.SetData(data.card_id, data.position);
	}

	public void SetData(int card_id, byte positions)
	{
		// A zero mask removes the entry, so GetData then reports every position false; otherwise,
		// e.g., 0x05 marks positions 1 and 3.
		if (positions == 0)
		{
			m_DicCompletedCharChain.Remove(card_id);
		}
		else
		{
			m_DicCompletedCharChain[card_id] = new BitArray(new byte[] { positions });
		}
	}

	public void SetData(int card_id, byte position, bool bCompleted)
	{
		BitArray bitmask = null;
		if (!m_DicCompletedCharChain.TryGetValue(card_id, out bitmask))
		{
			bitmask = new BitArray(new byte[] { 0 });
			m_DicCompletedCharChain[card_id] = bitmask;
		}

		// position is 1-based and must be 1 to 8, or the BitArray indexer throws.
		bitmask[position - 1] = bCompleted;
	}

	public bool[] GetData(int card_id)
	{
		BitArray bitmask = null;
		bool[] result = new bool[8];
		if (m_DicCompletedCharChain.TryGetValue(card_id, out bitmask))
		{
			bitmask.CopyTo(result, 0);
		}

		return result;
	}

	public bool GetData(int card_id, byte position)
	{
		BitArray bitmask = null;
		return m_DicCompletedCharChain.TryGetValue(card_id, out bitmask) ? bitmask.Get(position - 1) : false;
	}

	public bool IsFullCompleted(int card_id)
	{
		bool[] data = GetData(card_id);
		// Only positions 1 to 4 count toward full completion.
		for (int i = 0; i < 4; ++i)
		{
			if (!data[i])
			{
				return false;
			}
		}

		return true;
	}

	public bool CheckChainMission(ArrayList userCardList, InvenCard friendCard, ArrayList enemyCardList)
	{
		CnMissionInfo missionInfo = CurChainMissionInfo;
		if (missionInfo != null)
		{
			EffectDB effectInfo = DBManager.Instance.GetEffectDB(missionInfo.Effect);
			if (effectInfo != null)
			{
				bool bMain = false;
				bool bEffectComplete = false;

				// 유저 팀
				foreach (Card card in userCardList)
				{
					if (card == null)
					{
						continue;
					}

					// 메인 확인
					if (!bMain && card.data.CharInfo.Ch_Number == this.CurChainCharBaseID)
					{
						bMain = true;
					}

					// 발동조건 확인 (팀미션-내)
					if (!bEffectComplete && (effectInfo.Effect_Mission & 0x1) == 0x1)
					{
						foreach (int chChainID in missionInfo.Characters)
						{
							if (chChainID == 0)
							{
								break;
							}

							if (chChainID == card.data.CharInfo.Ch_Chain_Id)
							{
								bEffectComplete = true;
								break;
							}
						}
					}

					if (bMain && bEffectComplete)
					{
						break;
					}
				}


				// 프랜드
				if (bMain && !bEffectComplete && (effectInfo.Effect_Mission & 0x1) == 0x1 && friendCard != null)
				{
					foreach (int chChainID in missionInfo.Characters)
					{
						if (chChainID == 0)
						{
							break;
						}

						if (chChainID == friendCard.CharInfo.Ch_Chain_Id)
						{
							bEffectComplete = true;
							break;
						}
					}
				}

				// 적 팀
				if (bMain && !bEffectComplete && (effectInfo.Effect_Mission & 0x2) == 0x2)
				{
					foreach (Card card in enemyCardList)
					{
						if (card != null)
						{
							// 발동조건 확인 (팀미션-적)
							foreach (int chChainID in missionInfo.Characters)
							{
								if (chChainID == 0)
								{
									break;
								}

								if (chChainID == card.data.CharInfo.Ch_Chain_Id)
								{
									bEffectComplete = true;
									break;
								}
							}
						}

						if (bEffectComplete)
						{
							break;
						}
					}
				}

				// 완료시
				if (bMain && bEffectComplete)
				{
					CS_CharacterChain msg = new CS_CharacterChain();
					// Position and base ID come from the current chain; the method returns true
					// right after sending, without waiting for a reply.
					msg.chain_command = 2;
					msg.chain_position = CharChainManager.Instance.CurChainPosition;
					msg.card_base_id = CharChainManager.Instance.CurChainCharBaseID;
					NetworkManager.Instance.ReqSendMsg(msg);
					return true;
				}
			}
		}
		return false;
	}
}

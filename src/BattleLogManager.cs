/*
 * Creates the stacked battle log lines for each player. CreateLog spawns a prefab under the
 * player's log panel, attaches the Log_ component named by the eBATTLELOG value, and keeps the
 * object in the player's m_LogList; the fade tween's finish removes it from that list and destroys
 * it. EndMoveAddObject moves the earliest-added pending line into place, restacks the settled
 * ones, and chains itself so pending lines arrive one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleLogManager : MonoBehaviour
{
	public const float c_fLogMoveTime  = 0.2f;
	public const float c_fLogAlphaTime = 0.2f;

	/// <summary>
	/// Set in Awake and cleared to null in OnDestroy.
	/// </summary>
	public static BattleLogManager Instance { get; set; }

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	public void CreateLog(Card CardInfo ,User player , eBATTLELOG type , int value1 = 0 , int value2 = 0 , int value3 = 0)
	{
		foreach(GameObject Item in player.m_LogList)
		{
			// Looks for a component named after the new log type. Only skill passive and skill
			// active logs are then compared, and a matching skill id (value1) drops the new log so
			// the same skill is not listed twice; other types are never dropped.
			Log_Base CLog = Item.GetComponent(type.ToString()) as Log_Base;
			if(CLog != null)
			{
				LOG_SkillPassive CPassiveLog = CLog as LOG_SkillPassive; 
				if(CPassiveLog != null)
				{
					if(CPassiveLog.m_Value1 == value1)
					{
						return;
					}
				}
				LOG_SkillActive CActiveLog = CLog as LOG_SkillActive; 
				if(CActiveLog != null)
				{
					if(CActiveLog.m_Value1 == value1)
					{
						return;
					}
				}
			}
		}

	    Transform LogPanel = BackBarPanelManager.Instance.GetPlayerBackPanel(player).Find("Log");
	
		GameObject NewItem = (Instantiate(Resources.Load("Prefab/Battle_New/BattleLog")) as GameObject);
		NewItem.transform.parent = LogPanel;
		NewItem.transform.localScale = Vector3.one;
		if(player.m_LogList.Count == 0)
		{
			// The first line starts at the start position, and later ones start m_fEndHidePosY
			// above the end position; for example, an end position of (100, 50) with a hide offset
			// of 40 gives (100, 90, -1).
			NewItem.transform.localPosition = Vector3.right * player.m_fLogStartPos[0] + Vector3.up * player.m_fLogStartPos[1] + Vector3.back;
		}
		else
		{
			NewItem.transform.localPosition = Vector3.right * player.m_fLogEndPos[0] + Vector3.up * player.m_fLogEndPos[1] + Vector3.up * player.m_fEndHidePosY + Vector3.back;
		}

		player.m_LogList.Add(NewItem);
		// Adding the component by string requires the eBATTLELOG name to match a class deriving
		// from Log_Base, which the next GetComponent call relies on.
		NewItem.AddComponent(type.ToString());
		
		NewItem.GetComponent<Log_Base>().SetBattleLog(CardInfo, player , type, value1 , value2 , value3);
		NewItem.GetComponent<TweenAlpha>().enabled = false;

		// A lone log fades and slides straight to the end position. Otherwise placement is left to
		// player.UpdateLogItemPosition, which is called here only while the player's MoveLog flag
		// is false.
		if(player.m_LogList.Count == 1)
		{
			player.MoveLog = true;
			NewItem.GetComponent<TweenAlpha>().Play(true);
			NewItem.GetComponent<TweenAlpha>().Reset();
			NewItem.GetComponent<TweenAlpha>().onFinished = delegate (UITweener tween) { EndTweenAlpha(tween , player); };

			NewItem.GetComponent<Log_Base>().m_Move = false;

			Vector3 targetPos = Vector3.right * player.m_fLogEndPos[0] + Vector3.up * player.m_fLogEndPos[1] + Vector3.back;
			TweenPosition Tpos = TweenPosition.Begin(NewItem, 0.2f, targetPos);
			Tpos.onFinished =  player.UpdateLogItemPosition;
		}
		else
		{
			if(player.MoveLog == false)
				player.UpdateLogItemPosition( NewItem.GetComponent<TweenAlpha>() );
		}
	}

	void EndMoveAddObject(UITweener tween)
	{
		tween.GetComponent<CSwitchOnOff2>().enabled = true;

		Log_Base CBattleLogBase = tween.GetComponent<Log_Base>();

		if(CBattleLogBase.m_player.m_LogList.Count == 1)
		{
			return;
		}

		bool JustOne = true;

		for (int i = 0; i < CBattleLogBase.m_player.m_LogList.Count; i++)
		{
			Vector3 targetPos = Vector3.right * CBattleLogBase.m_player.m_fLogEndPos[0] + Vector3.up * CBattleLogBase.m_player.m_fLogEndPos[1] + Vector3.back;

			GameObject gObj = CBattleLogBase.m_player.m_LogList[i];
			if(gObj.GetComponent<Log_Base>().m_Move == true && JustOne)
			{
				JustOne = false;

				gObj.GetComponent<Log_Base>().m_Move = false;

				TweenPosition Tpos = TweenPosition.Begin(gObj , 0.2f , targetPos);
				Tpos.onFinished =  EndMoveAddObject;
				gObj.GetComponent<TweenAlpha>().Play(true);
				gObj.GetComponent<TweenAlpha>().Reset();
				gObj.GetComponent<TweenAlpha>().onFinished = delegate(UITweener tweenalpha){ EndTweenAlpha(tweenalpha , CBattleLogBase.m_player); };
			}
			else if(gObj.GetComponent<Log_Base>().m_Move == false)
			{
				// Settled lines are stacked upward from the end position by index; with a spacing
				// of 30, index 2 lands 60 above it.
				targetPos += Vector3.up * (float)i * CBattleLogBase.m_player.m_fLogSpace;

				TweenPosition Tpos = TweenPosition.Begin(gObj , 0.2f , targetPos);
				Tpos.onFinished =  EndMoveGapPos;
			}
		}		
	}

	void EndMoveGapPos(UITweener tween)
	{
		tween.GetComponent<CSwitchOnOff2>().enabled = true;
	}

	public void CreateLogDelay(float fDelay, User player, eBATTLELOG type,  int value1 = 0, int value2 = 0 , int value3 = 0)
	{
		StartCoroutine(CreateLogCoroutine(fDelay, player, type, value1, value2, value3));        
	}

	IEnumerator CreateLogCoroutine(float fDelay, User player, eBATTLELOG type, int value1, int value2 , int value3)
	{
		yield return new WaitForSeconds(fDelay);
		// A delayed log is created with no card.
		CreateLog(null ,player, type, value1, value2, value3);
	}

	void EndTweenAlpha(UITweener tween , User player)
	{
		GameObject NewItem = tween.transform.gameObject;
		
		player.m_LogList.Remove(NewItem);
		Object.Destroy (NewItem);
	}

	public void DestroyLog(GameObject LogObject)
	{
		Object.Destroy(LogObject);
	}

}

/*
 * Fills a popup with a team formation's summary and shows it. Open activates the popup and fills
 * labels from TeamFormation: capacity, current cost against the player's cost limit, attack,
 * defence and hit points. It also fills one count label and row of blocks per element, plus the
 * ace card item. Tapping the background hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamCapacityPopup : MonoBehaviour
{
    public UILabel m_TeamCapacityValueLabel;
    public UILabel m_CostValueLabel;

    public UILabel m_AttackValueLabel;
    public UILabel m_DefenceValueLabel;
    public UILabel m_HitPointValueLabel;

    public UILabel m_FireCntLabel;
    public List<GameObject> m_FireCntBlockList;

    public UILabel m_ElectricCntLabel;
    public List<GameObject> m_ElectricCntBlockList;

    public UILabel m_WindCntLabel;
    public List<GameObject> m_WindCntBlockList;

    public UILabel m_LightCntLabel;
    public List<GameObject> m_LightCntBlockList;

    public UILabel m_DarknessCntLabel;
    public List<GameObject> m_DarknessCntBlockList;

    public MenuFriendListItem m_AceCardInfoItem;


    void OnClickBg()
    {
        gameObject.SetActive(false);
    }

    public void Open(TeamFormation team)
    {
        gameObject.SetActive(true);

        m_TeamCapacityValueLabel.text = team.CalcTeamCapacity().ToString();

        // The current cost is wrapped in an NGUI color tag, then "/" and the player's cost limit
        // follow, e.g. "<colored 12>/30".
        m_CostValueLabel.text = string.Format("[ABE400]{0}[-]/{1}",team.CalcCurCost(), SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Cost);

        m_AttackValueLabel.text = team.CalcTeamAttack().ToString();
        m_DefenceValueLabel.text = team.CalcTeamDefence().ToString();
        m_HitPointValueLabel.text = team.CalcTeamHitPoint().ToString();

        SetCharacterCnt(team.GetCardCntWithElement(eChElement.fire), m_FireCntLabel, m_FireCntBlockList);
        SetCharacterCnt(team.GetCardCntWithElement(eChElement.electric), m_ElectricCntLabel, m_ElectricCntBlockList);
        SetCharacterCnt(team.GetCardCntWithElement(eChElement.wind), m_WindCntLabel, m_WindCntBlockList);
        SetCharacterCnt(team.GetCardCntWithElement(eChElement.light), m_LightCntLabel, m_LightCntBlockList);
        SetCharacterCnt(team.GetCardCntWithElement(eChElement.darkness), m_DarknessCntLabel, m_DarknessCntBlockList);

        m_AceCardInfoItem.InitDummyCardInfo(team.Ace);
    }

    /// <summary>
    /// Block i is active only when cnt &gt; i, so the first cnt blocks show. Example: cnt 3 with
    /// five blocks shows blocks 0 to 2; cnt 0 or below hides all, and counts past the list length
    /// show all.
    /// </summary>
    void SetCharacterCnt(int cnt, UILabel cntLabel, List<GameObject> cntBlockList)
    {
        cntLabel.text = cnt.ToString();

        for (int i = 0; i < cntBlockList.Count; i++)
        {
            cntBlockList[i].SetActive(cnt > i);
        }
    }
}

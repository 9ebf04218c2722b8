using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cards of the team that played, on the clear popup: one BattleClearCardContent a formation
/// slot, in the server's slot order (FW 0-2, MF 3-5, DF 6-8, GK 9), each with the exp it gained.
/// </summary>
public class BattleClearCardContentsPanel : MonoBehaviour
{
    public BattleClearCardContent[] m_CardContents = new BattleClearCardContent[10];

    /// <summary>
    /// cardExpList holds each slot's exp in server slot order; without it every card shows exp.
    /// Empty slots are hidden.
    /// </summary>
    public void SetData( int teamIdx, int exp, List<int> cardExpList )
    {
        TeamFormation formation = Singleton<TeamFormationManager>.Instance.GetFormation(teamIdx);

        for (int i = 0; i < m_CardContents.Length; ++i)
        {
            BattleClearCardContent content = m_CardContents[i];
            if (content == null)
                continue;

            eChPosition pos;
            int idx;
            TeamFormation.ToFormationPosIdxFromServerIdx((byte)i, out pos, out idx);
            InvenCard card = formation != null ? formation.GetCard(pos, idx) : null;

            content.gameObject.SetActive(card != null);
            if (card == null)
                continue;

            int cardExp = (cardExpList != null && i < cardExpList.Count) ? cardExpList[i] : exp;
            content.SetData(card, cardExp, pos);
            content.StartPerform();
        }
    }
}

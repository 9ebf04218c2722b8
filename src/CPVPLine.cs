/*
 * Colors one bracket connector between two match slots. SetPVPMatchLine stores the pair. Once the
 * round is decided, it paints the winner's branch and the "Win" stem light blue and the loser's
 * branch black. Before that, all three stay black.
 */
using System.Security.Cryptography;
using UnityEngine;

public class CPVPLine : MonoBehaviour
{
    private Transform m_transform;

    private GalaxySlot m_LeftSlotInfo;
    private GalaxySlot m_RightSlotInfo;
    public int nMatchItemStep = 16;

    void Awake()
    {
        m_transform = transform;
    }

    public void SetPVPMatchLine(GalaxySlot LeftSlotInfo, GalaxySlot RightSlotInfo)
    {
        m_LeftSlotInfo = LeftSlotInfo;
        m_RightSlotInfo = RightSlotInfo;

        if (IsPrevLeague())
        {
            // The lower final_league wins, so left 2 against right 5 gives a left win, and a tie
            // counts as a right win.
            bool bLeftWin = m_LeftSlotInfo.final_league < m_RightSlotInfo.final_league;
            SetWinResultUser(ref bLeftWin, m_LeftSlotInfo, m_RightSlotInfo);

            if (bLeftWin)
            {
                SetLineWinColor(m_transform.Find("Left"));
                SetLineLoseColor(m_transform.Find("Right"));
            }
            else
            {
                SetLineWinColor(m_transform.Find("Right"));
                SetLineLoseColor(m_transform.Find("Left"));
            }
            SetLineWinColor(m_transform.Find("Win"));

        }
        else
        {
            SetLineLoseColor(m_transform.Find("Left"));
            SetLineLoseColor(m_transform.Find("Right"));
            SetLineLoseColor(m_transform.Find("Win"));
        }
    }

    private void SetWinResultUser(ref bool bLeftWin, GalaxySlot LeftGalaxySlotInfo, GalaxySlot RightGalaxySlotInfo)
    {
        // Whichever slot holds the local player is always drawn as the winner. The right check
        // runs last, so it prevails if both slots match.
        if (LeftGalaxySlotInfo.sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
        {
            bLeftWin = true;
        }
        if (RightGalaxySlotInfo.sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
        {
            bLeftWin = false;
        }
    }

    private bool IsPrevLeague()
    {
        // With a step of 8, a NowStage of 4 counts as decided, while 8 or 16 does not.
        return (nMatchItemStep > Singleton<PVPLeagueManager>.Instance.NowStage);
    }

    private void SetLineWinColor(Transform Parent)
    {
        UISprite[] Sprs = Parent.GetComponentsInChildren<UISprite>();
        foreach (UISprite Spr in Sprs)
        {
            // The win color is RGB 140, 189, 255, scaled to the 0 to 1 range that Color expects.
            Spr.color = new Color(140 / 255f, 189 / 255f, 255 / 255f);
        }
    }

    private void SetLineLoseColor(Transform Parent)
    {
        UISprite[] Sprs = Parent.GetComponentsInChildren<UISprite>();
        foreach (UISprite Spr in Sprs)
        {
            Spr.color = new Color(0, 0, 0);
        }
    }
}

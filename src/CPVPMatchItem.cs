/*
 * Fills one bracket match card for a pair of slots at the round given by nMatchItemStep. Rounds
 * not yet reached show the Disable child with the round's name. The current and past rounds show
 * the Enable child with both players' names, thumbnails and flags. Past rounds add win or die
 * markers and dim the loser, using the same winner rule as CPVPLine. A frame marks the card that
 * holds the local player.
 */
using System.Security.Cryptography;
using UnityEngine;

public class CPVPMatchItem : MonoBehaviour
{
    private Transform m_transform;

    private GalaxySlot m_LeftSlotInfo;
    private GalaxySlot m_RightSlotInfo;
    public int nMatchItemStep = 16;

    void Awake()
    {
        m_transform = transform;
    }

    public void SetPVPMatchItem(GalaxySlot LeftSlotInfo, GalaxySlot RightSlotInfo)
    {
        m_LeftSlotInfo = LeftSlotInfo;
        m_RightSlotInfo = RightSlotInfo;

        bool bEnable = IsEnable();

        m_transform.Find("Enable").gameObject.SetActive(bEnable);
        m_transform.Find("Disable").gameObject.SetActive(!bEnable);

        if (bEnable)
        {
            SetEnableInfo();
        }
        else
        {
            SetDisable();
        }
    }

    private bool IsEnable()
    {
        // With a step of 4, a NowStage of 4 or 2 enables the card, while a NowStage of 8 shows it
        // disabled.
        return (nMatchItemStep >= Singleton<PVPLeagueManager>.Instance.NowStage);
    }

    private bool IsPrevLeague()
    {
        // The comparison is strict, so the round in progress (step equal to NowStage) shows the
        // players without results.
        return (nMatchItemStep > Singleton<PVPLeagueManager>.Instance.NowStage);
    }

    private bool IsInUser()
    {
        if (m_LeftSlotInfo.sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle || 
            m_RightSlotInfo.sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
        {
            return true;
        }
        return false;
    }

    private void SetEnableInfo()
    {
        Transform Parent = m_transform.Find("Enable");

        Transform LeftChild  = Parent.Find("LeftInfo");
        Transform RightChild = Parent.Find("RightInfo");

        bool bPrevLeague = IsPrevLeague();

        // The lower final_league wins and a tie goes right. SetWinResultUser then forces the local
        // player's side to win.
        bool bLeftWin = m_LeftSlotInfo.final_league < m_RightSlotInfo.final_league;
        SetWinResultUser(ref bLeftWin, m_LeftSlotInfo, m_RightSlotInfo);

        SetEnableChild(LeftChild, m_LeftSlotInfo, bPrevLeague, bLeftWin);
        // The right side gets the negated flag, so in a decided round exactly one side is marked
        // the winner.
        SetEnableChild(RightChild, m_RightSlotInfo, bPrevLeague, !bLeftWin);

        UISprite Spr = Parent.Find("SprUserFrame").GetComponent<UISprite>();
        Spr.gameObject.SetActive(IsInUser());
    }

    private void SetWinResultUser(ref bool bLeftWin, GalaxySlot LeftGalaxySlotInfo, GalaxySlot RightGalaxySlotInfo)
    {
        if (LeftGalaxySlotInfo.sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
        {
            bLeftWin = true;
        }
        if (RightGalaxySlotInfo.sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle)
        {
            bLeftWin = false;
        }
    }

    private void SetDisable()
    {
        Transform Parent = m_transform.Find("Disable");

		UILabel Label = Parent.Find("Label").GetComponent<UILabel>();
		// Every step other than 4 and 2 keeps the quarterfinal text with the step number filled
		// in. Steps 4 and 2 switch to the semifinal and final keys.
		Label.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_result_quarterfinal"), nMatchItemStep);
		if (nMatchItemStep == 4)
		{
			Label.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_result_semifinal");
		}
		else if (nMatchItemStep == 2)
		{
			Label.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_result_final");
		}
    }

    private void SetEnableChild(Transform Parent, GalaxySlot GalaxySlotInfo, bool bPrevLeague, bool bWin)
    {
        UILabel NameLabel = Parent.Find("LabelName").GetComponent<UILabel>();
        NameLabel.text = Util.GetStringTrimNull(GalaxySlotInfo.nickname, 0, 0);

        // Alpha and marker states are reset first because the public setter can fill the same card
        // again with different results.
        NameLabel.alpha = 1f;

        UISprite UserIcon = Parent.Find("SprThumb").GetComponent<UISprite>();
        UserIcon.alpha = 1f;

        Character CharInfo = SingletonBehaviour<DBManager>.Instance.GetCharacter(GalaxySlotInfo.card_id);
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(UserIcon, CharInfo, (int)GalaxySlotInfo.special_enchant_lv, true, null);

        UISprite SprWin = Parent.Find("SprWin").GetComponent<UISprite>();
        SprWin.alpha = 1f;
        SprWin.gameObject.SetActive(false);
        
        UISprite SprDie = Parent.Find("SprDie").GetComponent<UISprite>();
        SprDie.gameObject.SetActive(false);


        if (bPrevLeague)
        {
            SprWin.gameObject.SetActive(bWin);
            SprDie.gameObject.SetActive(!bWin);

            // The loser's name, thumbnail and win sprite drop to 60 percent alpha.
            if (!bWin)
            {
                //LoseDisable
                NameLabel.alpha = 0.6f;
                UserIcon.alpha = 0.6f;

                SprWin.alpha = 0.6f;
                SprDie.gameObject.SetActive(true);
            }
        }

        UISprite CountryIcon = Parent.Find("CountryIconParent").Find("CountryIcon").GetComponent<UISprite>();
        string Country = Util.GetStringTrimNull(GalaxySlotInfo.country, 0, 0);
        // The flag shows only on the global server, only for a non-empty country, and only when
        // the win marker is hidden, so the winner of a decided round shows no flag.
        CountryIcon.gameObject.SetActive(Singleton<OptionManager>.Instance.IsGlobalServer && !SprWin.gameObject.activeSelf && !string.IsNullOrEmpty(Country));
        if (CountryIcon.gameObject.activeSelf)
        {
            CountryIcon.spriteName = Singleton<ResourceManager>.Instance.GetCountryIconSprName(Country);
            CountryIcon.MakePixelPerfect();
        }
    }
}

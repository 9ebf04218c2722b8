/*
 * Fills one ranking row, either from a server GalaxyRank entry through SetRankItem or from the
 * local player's own data through SetRankItemMe. Both follow the same layout. Ranks accepted by
 * PVPLeagueManager.IsHighRank use a per-rank child under ParentHigh, and other ranks use one
 * formatted label under ParentNormal. The card thumbnail, league icon and name, country flag,
 * nickname and score are then set. Most widgets are found by child name on each call, so those
 * names must exist in the prefab.
 */
using System.Security.Cryptography;
using UnityEngine;

public class CPVPRankItem : MonoBehaviour
{
    
    private Transform m_transform;

    public Transform ParentHigh;
    public Transform ParentNormal;

    public UILabel LabelLeague;
    public UISprite CountryIcon;
    public UILabel LabelName;
    public UILabel LabelPoint;

    public UISprite SprCard;
    public UISprite SprLeague;

    public void SetRankItem(GalaxyRank RankInfo)
    {
        m_transform = transform;

        // A rank of 0 marks an empty entry, so the row is hidden and nothing else is set.
        if (RankInfo.rank == 0)
        {
            m_transform.gameObject.SetActive(false);
            return;
        }
        m_transform.gameObject.SetActive(true);

        //Reset all.
        ParentHigh.gameObject.SetActive(false);
        ParentNormal.gameObject.SetActive(false);

        bool Flag = Singleton<PVPLeagueManager>.Instance.IsHighRank(RankInfo.rank);

        if (Flag)
        {
            ParentHigh.gameObject.SetActive(true);

            // Every child of ParentHigh is hidden so that only the one for this rank stays visible
            // when the row is filled again.
            foreach (Transform Child in ParentHigh)
            {
                Child.gameObject.SetActive(false);
            }
            // High-rank children are numbered from zero: rank 1 uses "Rank0" and rank 3 uses
            // "Rank2".
            int nRank = RankInfo.rank - 1;
            Transform Parent = ParentHigh.Find(string.Format("Rank{0}", nRank));
            Parent.gameObject.SetActive(true);


            UILabel Label = Parent.Find("LabelRank").GetComponent<UILabel>();
            Label.text = RankInfo.rank.ToString();
        }
        else
        {
            ParentNormal.gameObject.SetActive(true);

            UILabel Label = ParentNormal.Find("LabelRank").GetComponent<UILabel>();
            // Lower ranks share one label, filled through the "ui_arena_ranking" text with the
            // rank number.
            Label.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking"), RankInfo.rank);
        }

        Character SelectCard = SingletonBehaviour<DBManager>.Instance.GetCharacter(RankInfo.ace_card);
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprCard, SelectCard, 0, true);
        
        UISprite SprLeague = m_transform.Find("SprLeague").GetComponent<UISprite>();
        // The league icon and the league name both come from the score, truncated to int.
        SprLeague.spriteName = Singleton<PVPManager>.Instance.GetLeagueSpriteName(Singleton<PVPManager>.Instance.GetLeague((int)RankInfo.score));

        UILabel LabelLeague = m_transform.Find("LabelLeague").GetComponent<UILabel>();
        LabelLeague.text = Singleton<PVPManager>.Instance.GetLeagueName((int)RankInfo.score);

        // CountryIcon can be left unassigned, in which case the flag step is skipped. Otherwise
        // the flag shows only on the global server and only for a non-empty country.
        if (CountryIcon != null)
        {
            string Country = Util.GetStringTrimNull(RankInfo.country, 0, 0);
            CountryIcon.gameObject.SetActive(Singleton<OptionManager>.Instance.IsGlobalServer && !string.IsNullOrEmpty(Country));
            if (CountryIcon.gameObject.activeSelf)
            {
                CountryIcon.spriteName = Singleton<ResourceManager>.Instance.GetCountryIconSprName(Country);
                CountryIcon.MakePixelPerfect();
            }
        }

        UILabel LabelName = m_transform.Find("LabelName").GetComponent<UILabel>();
        LabelName.text = Util.GetStringTrimNull(RankInfo.nickname, 0, 0);

        UILabel LabelScore = m_transform.Find("LabelPoint").GetComponent<UILabel>();
        LabelScore.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking_score"), RankInfo.score);
    }

    /// <summary>
    /// Mirrors SetRankItem for the local player but has no rank-0 check, so this row is always
    /// shown, and its rank comes from PVPLeagueManager.UserRank.
    /// </summary>
    public void SetRankItemMe()
    {
        m_transform = transform;

        //Reset all.
        ParentHigh.gameObject.SetActive(false);
        ParentNormal.gameObject.SetActive(false);

        bool Flag = Singleton<PVPLeagueManager>.Instance.IsHighRank(Singleton<PVPLeagueManager>.Instance.UserRank);

        if (Flag)
        {
            ParentHigh.gameObject.SetActive(true);

            foreach (Transform Child in ParentHigh)
            {
                Child.gameObject.SetActive(false);
            }
            // Uses the same zero-based naming: a UserRank of 2 uses "Rank1".
            int nRank = Singleton<PVPLeagueManager>.Instance.UserRank - 1;
            Transform Parent = ParentHigh.Find(string.Format("Rank{0}", nRank));
            Parent.gameObject.SetActive(true);


            UILabel Label = Parent.Find("LabelRank").GetComponent<UILabel>();
            Label.text = Singleton<PVPLeagueManager>.Instance.UserRank.ToString();
        }
        else
        {
            ParentNormal.gameObject.SetActive(true);

            UILabel Label = ParentNormal.Find("LabelRank").GetComponent<UILabel>();
            Label.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking"), Singleton<PVPLeagueManager>.Instance.UserRank);
        }

        UISprite Spr = m_transform.Find("SprCard").GetComponent<UISprite>();
        // The player's thumbnail uses PVPManager.PVPAceCard through a shorter
        // SetCharThumbnailImgSpr overload, and the league comes from PVPScore.
        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(Spr, Singleton<PVPManager>.Instance.PVPAceCard, true);

        UISprite SprLeague = m_transform.Find("SprLeague").GetComponent<UISprite>();
        SprLeague.spriteName = Singleton<PVPManager>.Instance.GetLeagueSpriteName(Singleton<PVPManager>.Instance.GetLeague(Singleton<PVPManager>.Instance.PVPScore));

        UILabel LabelLeague = m_transform.Find("LabelLeague").GetComponent<UILabel>();
        LabelLeague.text = Singleton<PVPManager>.Instance.GetLeagueName(Singleton<PVPManager>.Instance.PVPScore);

        if (CountryIcon != null)
        {
            // The player's country comes from NetworkManager rather than from a ranking entry.
            string Country = SingletonBehaviour<NetworkManager>.Instance.Country;
            CountryIcon.gameObject.SetActive(Singleton<OptionManager>.Instance.IsGlobalServer && !string.IsNullOrEmpty(Country));
            if (CountryIcon.gameObject.activeSelf)
            {
                CountryIcon.spriteName = Singleton<ResourceManager>.Instance.GetCountryIconSprName(Country);
                CountryIcon.MakePixelPerfect();
            }
        }

        UILabel LabelName = m_transform.Find("LabelName").GetComponent<UILabel>();
        LabelName.text = Util.GetStringTrimNull(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.NickName, 0, 0);

        UILabel LabelScore = m_transform.Find("LabelPoint").GetComponent<UILabel>();
        LabelScore.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_ranking_score"), Singleton<PVPManager>.Instance.PVPScore);
    }
}

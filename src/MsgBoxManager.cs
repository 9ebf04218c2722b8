/*
 * Scene-level registry that exposes many message boxes and popups through a static Instance, so
 * other code can reach them without searching the hierarchy. The fields are assigned in the
 * inspector. Awake publishes the instance, with the last one to wake winning. OnDestroy clears it,
 * so Instance is null before Awake and after destruction.
 */
using UnityEngine;

public class MsgBoxManager : MonoBehaviour
{
    public static MsgBoxManager Instance { get; private set; }
    
    public CardInfoPopup CardInfoPopup;
    public SpiritStoneManageMain SpiritStoneMain;
    public ForumPanel CharForumPopup;
    public ChatPanel ChatPopup;
    public CheatBoxManager MsgBoxCheat;
    public MsgBoxLodgeLimitOver MsgBoxLodgeLimitOver;
    public MsgBoxOpenMail MsgBoxOpenMail;
    public MsgBoxRewardBehaviour MsgBoxReward;
    public MsgBoxWriteMail MsgBoxWriteMail;
    public MsgBoxWriteMemo MsgBoxWriteMemo;
    /// <summary>
    /// MsgBoxYN and MsgBoxNotice share a type but are separate objects.
    /// </summary>
    public MsgBoxYNBehaviour MsgBoxYN;
    public MsgBoxYNBehaviour MsgBoxYN_AllStar;
    public MsgBoxYN_ReqFriendBehaviour MsgBoxAlreadyFriend;
    public MsgBoxYN_ChangeManagerBehaviour MsgBoxChangeManager;
    public MsgBoxYNBehaviour MsgBoxNotice;
    public MsgBoxYN_ReqFriendBehaviour MsgBoxReqFriend;
    public MsgBoxYN_ShopBehaviour MsgBoxYN_Shop;
    public MsgBoxYN_UseManagerSkillBehaviour MsgBoxUseManagerSkill;
    public MsgBox2BtnBehaviour MsgBox2Btn;
    public MsgBoxIncResultBehaviour MsgBoxIncResult;
    public MsgBoxFP MsgBoxFP;
    public MsgBoxPVPEnter MsgBoxPVPEnterNotice;
    public MsgBoxSpiritStoneLimitOver MsgBoxSpiritStoneLimitOver;
    public MsgBox2BtnBehaviour MsgBox2Btn_hub;
    public MsgBoxYN_BuyGiftBoxBehaviour MsgBoxBuyGiftBox;
    public MsgBoxOpenGiftBoxBehaviour MsgBoxOpenGiftBox;
    public MsgBoxYN_BuyBeginnerPackage MsgBoxBuyBeginnerPackage;
    public MsgBoxBuff MsgBoxBuffPopup;

    /// <summary>
    /// The private constructor stops code from using new. Unity creates components itself through
    /// scene loading or AddComponent.
    /// </summary>
    private MsgBoxManager()
    {
    }

    void Awake()
    {
        Instance = this;   
    }

    void OnDestroy()
    {
        Instance = null;
    }
}

using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 전체 랭킹 방 아이템
/// </summary>
public class MenuAllStarRoomListItem : MonoBehaviour
{
    /// <summary>
    /// 방 상태 열거형
    /// </summary>
    public enum RoomState : byte
    {
        NONE_JOIN       = 0,    // 참가를 아직 하지 않았음
        JOIN_COMPLETE   = 1,    // 참가 완료 했지만 아직 시작을 하지 않음
        WIN             = 2,    // 누군가가 이겼음
        LOSE            = 3,    // 누군가가 졌음
        CANCEL          = 4,    // 인원이 다차지 않았으며 시간 마감으로 인해 취소됨
    }

    /// <summary>
    /// 검은색 배경
    /// </summary>
    public UISprite m_Background;

    /// <summary>
    /// 참여 슬롯 : 참여한 유저 + 참여 가능 인원 수
    /// </summary>
    public List<UISprite> m_JoinSlots;

    /// <summary>
    /// 방 이름
    /// </summary>
    public UILabel m_NameLabel;

    /// <summary>
    /// 상태 컨트롤 오브젝트
    /// </summary>
    public GameObject m_StateCtrlsObj;

    /// <summary>
    /// 카드 이미지
    /// </summary>
    public UISprite m_CardImg;

    /// <summary>
    /// 기본 이름 라벨 색상
    /// </summary>
    private Color m_NormalNameColor = new Color(205f / 255f, 245f / 255f, 49f / 255f);

    /// <summary>
    /// 취소 이름 라벨 색상
    /// </summary>
    private Color m_CancelNameColor = new Color(254f / 255f, 144f / 255f, 32f / 255f);

	/// <summary>
    /// 방 정보.
    /// </summary>
    public BasicAllStarRoomInfo RoomInfo { get; private set; }

    /// <summary>
    /// 현재 방 상태
    /// </summary>
    public RoomState CurState { get; private set; }


    /// <summary>
    /// 초기화
    /// </summary>
    public void Init(BasicAllStarRoomInfo roomInfo)
    {
        RoomInfo = roomInfo;

        switch (roomInfo.room_status)
        {
            // The server status values 2 to 4 match the enum values. Any other status counts as
            // not finished and is split by my_join_status.
            case 2:     CurState = RoomState.WIN;       break;
            case 3:     CurState = RoomState.LOSE;      break;
            case 4:     CurState = RoomState.CANCEL;    break;

            // A my_join_status of 0 means the player has not joined. Any other value counts as
            // joined.
            default:    CurState = (roomInfo.my_join_status == 0) ? RoomState.NONE_JOIN : RoomState.JOIN_COMPLETE;  break;
        }


        Match match = DBManager.Instance.GetGameMatch(roomInfo.match_id);
		if (match != null)
		{
			m_NameLabel.text = DBManager.Instance.GetText(match.match_na_id_Symbol);
		}



        // Only a cancelled room gets the orange name colour. Finished, joined and open rooms keep
        // the normal green.
        m_NameLabel.color = (CurState == RoomState.CANCEL) ? m_CancelNameColor : m_NormalNameColor;


        m_Background.spriteName = GetBackgroundSprName(CurState);


        int index = 0;

        foreach (UISprite slot in m_JoinSlots)
        {
            // Slots fill from the front. For example, join_count 3 with 5 slots shows 3 filled
            // points and 2 empty ones.
            slot.spriteName = (index++ < roomInfo.join_count) ? "global_list_point" : "global_list_pointBg";
        }


        Transform tr = m_StateCtrlsObj.transform;

        GameObject curStateObj = null;

        for (int i = 0; i < tr.childCount; i++)
        {
            Transform child = tr.GetChild(i);

            // State children are matched by their GameObject name, which must equal the RoomState
            // member name such as "WIN" or "CANCEL".
            bool isCurState = (child.name == CurState.ToString());

            child.gameObject.SetActive(isCurState);

            if (isCurState == true)
            {
                curStateObj = child.gameObject;
            }
        }


        // 상태별 오브젝트의 애니메이션 재생.
        if (curStateObj != null)
        {
            TweenAlpha[] objs = curStateObj.GetComponentsInChildren<TweenAlpha>();
            foreach (TweenAlpha obj in objs)
            {
                // Play then Reset restarts each fade from its beginning, so reused items animate
                // again.
                obj.Play(true);
                obj.Reset();
            }


            // 참가 완료 상태일 경우 카드 이미지 설정
            if (CurState == RoomState.JOIN_COMPLETE)
            {
                ResourceManager.Instance.SetCharThumbnailImgSpr(m_CardImg
                                                              , DBManager.Instance.GetCharacter(roomInfo.my_card_id));
            }
        }
    }


    /// <summary>
    /// 배경 스프라이트 이름 가져오기
    /// </summary>
    private string GetBackgroundSprName(RoomState state)
    {
        switch (state)
        {
            case RoomState.NONE_JOIN:           return "global_list2-1";

            case RoomState.JOIN_COMPLETE:
            // Joined and cancelled rooms share one background. They are told apart by the name
            // colour.
            case RoomState.CANCEL:              return "global_list2-3";

            case RoomState.WIN:                 return "global_list2-4";
            case RoomState.LOSE:                return "global_list2-2";
        }

        // This is only reached for a value outside the enum.
        return null;
    }


    /// <summary>
    /// 아이템 클릭
    /// </summary>
    private void ItemClick()
    {
        // Clicks are forwarded only when the current game list is the all-star list. Otherwise
        // nothing happens.
        GameListALLSTAR allStarList = MenuMain.instance.CurGameList as GameListALLSTAR;
        if (allStarList != null)
        {
            allStarList.ItemClick(this);
        }
    }
}

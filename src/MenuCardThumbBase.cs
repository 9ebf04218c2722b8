using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// MenuCardThumb, MenuCardThumbFriend의 베이스.
/// </summary>
public class MenuCardThumbBase : MonoBehaviour
{
    /// <summary>
    /// 속성 스탯 안내 팝업 표시 거리 제한
    /// </summary>
    const float c_fDistance = 40.0f;

    /// <summary>
    /// 에이스 표시 오브젝트
    /// </summary>
    public GameObject AceMarkObject;                            

    /// <summary>
    /// 친구카드 연출 애니메이션 프레임
    /// <para>등장 연출을 담당하는 애니메이션입니다.</para> 
    /// <para>프레임 이벤트로 문구 표시, 숨김이 처리되어 있습니다.</para>
    /// </summary>
    public UIFrameAnimation FriendLineAni;                      

    /// <summary>
    /// 캐릭터 이미지
    /// </summary>
    public GameObject SprTexCard;                               

    public UILabel LabelLevel;

    /// <summary>
    /// 날씨 면역 여부 표시 오브젝트
    /// </summary>
    public Transform ParentWeatherImmunity;                    

    /// <summary>
    /// 날씨 면역 아이콘
    /// </summary>
    public UISprite SprWeatherImmunity;                        

    /// <summary>
    /// 케미 아이콘 표시 자리
    /// </summary>
    public UIGrid ChainEffGrid;

    public InvenCard m_InvenCard;
    public int m_nPos;
    public int m_nIndex;

    protected bool m_bAce;
    protected bool m_bFriend;
    public bool m_bUser;
    public bool CheckCollider;

    protected bool m_bForum;

    /// <summary>
    /// 카드의 위치 프로퍼티
    /// </summary>
    public float ColliderPosX { get; set; }

    /// <summary>
    /// 썸네일 초기화.
    /// </summary>
    public virtual void Init(InvenCard card, int pos, int idx, bool ace, bool friend, bool bUser, eWEATHER eMatchWeather, bool bForum = true) { }

    /// <summary>
    /// 이미지를 복사하여 이동시키며 페이드 아웃.
    /// </summary>
    public virtual void CopyAndFadeOut(float fMove, float fTime)
    {
        // The copy is a separate object used only for the slide-away effect. EndCopyFadeOut
        // destroys it when the move ends.
        GameObject _copy = Instantiate(SprTexCard, transform.position, Quaternion.identity) as GameObject;

        _copy.transform.parent      = this.transform.parent;
        _copy.transform.localScale  = SprTexCard.transform.localScale;
        // One depth below the original keeps the fading copy drawn behind the real card.
        _copy.GetComponent<UISprite>().depth = SprTexCard.GetComponent<UISprite>().depth - 1;

        Vector3 movPos = _copy.transform.localPosition + (Vector3.right * fMove);
        TweenPosition _pos      = TweenPosition.Begin(_copy, fTime, movPos);
        // Only the position tween has a finish callback, so both tweens must share fTime or the
        // copy is destroyed before its fade completes.
        _pos.onFinished         = EndCopyFadeOut;

        TweenAlpha _alpha       = TweenAlpha.Begin(_copy, fTime, 0);
    }

    /// <summary>
    /// 복사 이미지 페이드 아웃 종료.
    /// </summary>
    protected void EndCopyFadeOut(UITweener Tween)
    {
        Destroy(Tween.gameObject);
    }
    /// <summary>
    /// 캐릭터 선택시 페이드 아웃 시킨다.
    /// </summary>
    public void MoveFadeOut(GameObject TargetObject, float fMove, float fTime)
    {
        Vector3 changePos = new Vector3();
        changePos = TargetObject.transform.localPosition;

        // The slide runs from fMove to the right back to the current position while the alpha
        // group fades from 0 to 1, so the card actually fades and slides in.
        TweenPosition pos = TweenPosition.Begin(TargetObject, fTime, changePos);
        pos.Reset();
        pos.from = TargetObject.transform.localPosition + (Vector3.right * fMove);
        pos.to = TargetObject.transform.localPosition;
        pos.method = UITweener.Method.EaseOut;
        pos.onFinished = this.EndMoveFadeOut;

        TweenAlphaGroup alpha = TweenAlphaGroup.Begin(TargetObject, fTime, 1);
        alpha.Reset();
        alpha.alpha = 0;
        alpha.from = 0;
        alpha.to = 1f;
        alpha.onFinished = this.EndAlphaFadeOut;
    }

    /// <summary>
    /// 캐릭터 슬라이드시 페이드아웃 이동 종료
    /// </summary>
    protected void EndMoveFadeOut(UITweener Tween)
    {
        // Only the tween component is destroyed, not the card. The next Begin call then creates a
        // fresh tween.
        Destroy(Tween);

        if (EndMoveOutAction != null)
        {
            EndMoveOutAction();
        }
    }

    /// <summary>
    /// 캐릭터 슬라이드시 페이드아웃 이동시 알파값 변경 종료(코루틴 애니메이션 삭제 이슈)
    /// </summary>
    protected void EndAlphaFadeOut(UITweener Tween)
    {
        Destroy(Tween);
    }

    /// <summary>
    /// 터치시 팝업.
    /// </summary>
    private void OnClickThumb()
    {
        if (m_bUser)
        {
            // The user's own card and other cards open the info popup with different options. Only
            // the non-user path passes the forum flag.
            MsgBoxManager.Instance.CardInfoPopup.Open(m_InvenCard, false, true, null, false, false, true, false, true);
        }
        else
        {
            CardInfoPopup pop = MsgBoxManager.Instance.CardInfoPopup;
            bool isForum = m_bForum;
            pop.Open(m_InvenCard, false, true, null, true, false, false, false, isForum);      
        }
    }

    /// <summary>
    /// 카드 애니메이션 종료 액션
    /// </summary>
    public System.Action EndMoveOutAction = null;

    /// <summary>
    /// 카드의 위치를 비교하여 팝업
    /// </summary>
    public void SetColliderPos(float PosX, bool bCheck)
    {
        ColliderPosX = PosX; CheckCollider = bCheck;
    }

    /// <summary>
    /// 카드의 위치가 일정 대비하여 팝업
    /// </summary>
    public bool IsMoveCollider(float FriendPosX)
    {
        float differ = Mathf.Abs(ColliderPosX - FriendPosX);

        // This is inclusive: two cards exactly 40 units apart still count as overlapping.
        if (differ <= c_fDistance)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 케미 효과 초기화
    /// </summary>
    private void ClearChainEff()
    {
        Transform tr = ChainEffGrid.transform;

        for (int i = 0; i < tr.childCount; i++)
        {
            tr.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 케미 효과 획득 후 표시
    /// </summary>
    public void UpdateChainEff(TeamFormation userTeam, InvenCard friendCard, ArrayList rivalCardList)
    {
        ClearChainEff();

        // The chain calculation runs only for the user's team cards. Every other card keeps all
        // chain icons hidden.
        if(m_InvenCard != null && m_bUser)  // 해당 표시는 사용자 팀에게만 출력함, 사용자 자기자신 포함
        {
            m_InvenCard.CalcChainEff(userTeam, friendCard, rivalCardList, true);

            Transform tr = ChainEffGrid.transform;

            foreach (EffectDB effdb in m_InvenCard.ChainEffList)
            {
                // Every chain effect key needs a grid child named after it, otherwise Find returns
                // null and this throws.
                Transform child = tr.Find(effdb.Key.ToString());
                child.gameObject.SetActive(true);
            }
            
            // Reposition packs the visible icons together after some were hidden.
            ChainEffGrid.Reposition();
        }        
    }
}

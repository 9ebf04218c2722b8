using UnityEngine;

/// <summary>
/// 메뉴 캐릭터.
/// </summary>
public class MenuCharacter : MonoBehaviour
{
    /// <summary>
    /// 등장 모션 금지
    /// </summary>
    private bool m_IsForbidAppearMotion;

    /// <summary>
    /// 등장 모션 금지
    /// </summary>
    public bool IsForbidAppearMotion
    {
        get { return m_IsForbidAppearMotion; }

        set
        {
            m_IsForbidAppearMotion = value;


            // Forbidding the motion snaps the object to the tween's end position and stops the
            // tween, so it sits in its final place without animating.
            if (value == true)
            {
                TweenPosition tweenPos = GetComponent<TweenPosition>();

                transform.localPosition = tweenPos.to;

                tweenPos.enabled = false;
            }
        }
    }


    /** Start.
      @param none
      @return none  */
    void Start()
    {
        // Setting the flag before Start runs suppresses the entrance animation.
        if (IsForbidAppearMotion == false)
        {
            open(true);
        }
    }

    /** 연출 등장.
      @param none
      @return none  */
    public void setOpen()
    {
        open(true);
    }

    /** 연출 퇴장.
      @param none
      @return none  */
    public void setClose()
    {
        open(false);
    }

    /** 연출.개폐.
      @param flag 개폐 여부
      @return none  */
    void open(bool flag)
    {
        TweenPosition title = GetComponent<TweenPosition>();

        // Play(false) runs the tween in reverse, which gives the exit motion.
        title.Play(flag);
        title.Reset();
    }
} // end class MenuCharacter

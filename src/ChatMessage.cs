using UnityEngine;
using System;

/// <summary>
/// One chat message; Message is the formatted display text and the underline indices point into it.
/// </summary>
public class ChatMessage
{
    //System chat messages
    public const string SYSTEM = "[FFDBB0]{0} {1}[-]";

    //Other NickName
    public const string NORMAL = "[FFFFFF]{0} {1}[-]";
    //Other NickName
    public const string CLUB = "[699AFF]{0} {1}[-]";

    public static Color NORMAL_U = Color.white;
    /// <summary>
    /// Club underline colour, about 60 % alpha.
    /// </summary>
    public static Color CLUB_U = new Color(105.0f / 255, 154.0f / 255, 1.0f, 153.0f / 255);

    //SID
    public long Sid { get; set; }

    //채팅 타입
    public eChatType ChatType { get; set; }

    //Channel ID : Userid
    public long Channel { get; set; }

    //System ChatMessage Type
    public eChatSystemType ChatSystemType { get; set; }

    //NickName
    public string Nickname { get; set; }

    //변경된 채팅 메세지
    public string Message { get; set; }

    //원본 채팅 메세지
    public string OrgMessage { get; set; }

    //System Message Msg Path
    public int GetPath { get; set; }
    public int GetPathParam { get; set; }

    //Massage에 카드 정보 
    public InvenCard Card { get; set; }
    public SpiritStone Stone { get; set; }

    //밑줄(ex 레볼루션 스피리트스톤 정보)
    public int UnderlineStartInd { get; set; }
    /// <summary>
    /// End is exclusive; when equal to UnderlineStartInd there is no underline.
    /// </summary>
    public int UnderlineEndInd { get; set; }
    public Color UnderlineColor { get; set; }

    /// <summary>
    /// Compares the nickname only, so another player with the same nickname also counts as mine.
    /// </summary>
    public bool IsMine
    {
        get
        {
            return Nickname == SingletonBehaviour<PlayerAssetManager>.Instance.NickName;
        }
    }
}

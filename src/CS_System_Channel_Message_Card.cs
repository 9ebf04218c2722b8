/*
 * Builds a system-channel card message: the constructor stamps its command and marshaled size, and
 * WriteArray serializes the fields in declaration order.
 */
using UnityEngine;
using System.IO;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_System_Channel_Message_Card
{
    public MsgBase msgBase;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
    public byte[] nickname;
    public int get_type;
    public int get;
    public int param;
    public BasicCardEx item;

    public CS_System_Channel_Message_Card()
    {
        msgBase.msg = MSG_COMMAND.S2S_SYSTEM_CHANNEL_MESSAGE;
        // The size comes from the packed marshaled layout, counting nickname as 40 inline bytes.
        msgBase.size = Marshal.SizeOf(typeof(CS_System_Channel_Message_Card));
        nickname = new byte[40];
    }

 public void WriteArray(BinaryWriter bw)
    {
        // This order follows the declared fields, which the packed layout and size also follow.
        CNetConverter.WriteFields(bw, new object[]{msgBase,nickname,get_type,get,param,item});
    }
}

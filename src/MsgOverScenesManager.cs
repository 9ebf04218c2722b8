/*
 * Keeps a list of named messages, each with an optional payload, and later delivers them to a
 * receiver GameObject through SendMessage. Each name is the method to call and the payload is its
 * argument. PopMsg delivers and removes the oldest entry, and PopAllMsg delivers every entry in
 * insertion order before clearing the list. DontRequireReceiver means a name with no matching
 * method is passed over without an error.
 */
using UnityEngine;
using System.Collections.Generic;

public class MsgOverScenesManager : Singleton<MsgOverScenesManager>
{
    class MsgInfo
    {
        public string msg;
        public object val;

        public MsgInfo( string _msg, object _val)
        {
            msg = _msg;
            val = _val;
        }
    }

    /// <summary>
    /// Duplicate names are kept, so a message put twice is delivered twice.
    /// </summary>
    List<MsgInfo> m_MsgList = new List<MsgInfo>();


    //-------------------------------------------------------------------
    MsgOverScenesManager() { }
    //-------------------------------------------------------------------
    public void PutMsg( string msg, object val = null)
    {
        m_MsgList.Add( new MsgInfo( msg, val) );
    }
    //-------------------------------------------------------------------
    public bool HasMsg( string msg)
    {
        foreach ( var item in m_MsgList)
        {
            if ( item.msg == msg)
                return true;
        }
        return false;
    }
    //-------------------------------------------------------------------
    public void PopAllMsg( GameObject receiverObj)
    {
        foreach ( var item in m_MsgList)
        {
            receiverObj.SendMessage( item.msg, item.val, SendMessageOptions.DontRequireReceiver);
        }
        m_MsgList.Clear();
    }
    //-------------------------------------------------------------------
    public void PopMsg( GameObject receiverObj)
    {
        if ( m_MsgList.Count > 0 )
        {
            receiverObj.SendMessage( m_MsgList[0].msg, m_MsgList[0].val, SendMessageOptions.DontRequireReceiver);
            m_MsgList.RemoveAt( 0);
        }
    }
    //-------------------------------------------------------------------
}

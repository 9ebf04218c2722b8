using UnityEngine;
using System.Net.Sockets;

public partial class NetworkManager : SingletonBehaviour<NetworkManager> {
    /// <summary>
    /// Normal builds connect on this port; review builds use the port one above it.
    /// </summary>
    const int	c_nPort = 16230;
    const int	c_nPort_review = 16231;

    const int	c_nConnectPopupCount = 3;

    const int MAX_TIMEOUT = 10;

    int		m_nReconnectCount;

    JSONObject	m_jsonMyInfo = null;

    TcpClient			m_TcpClient = null;
    NetworkStream		m_NetworkStream = null;

    MsgBoxYNBehaviour m_ExceptionMsgBox = null;

    /// <summary>
    /// Offset into the receive buffer where the next incoming bytes are written.
    /// </summary>
    int			m_CurRecvBufOffset = 0;

    GameObject	m_WaitUIObj = null;

    string	guestUid = "";
    JSONObject	m_jsonBind = null;

    bool		saveUseGuest = false;
}

/*
 * Holds one TcpEndPoint at a time. It connects through a coroutine that yields until the
 * endpoint's events set connectStatus to Connected or FailedConnect, and it pumps the endpoint
 * once per frame. Received protocols and disconnects are forwarded to the two public callbacks,
 * which owners set before connecting because the handlers call them unchecked.
 */
using UnityEngine;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections;

public class NetworkController : MonoBehaviour
{
	// M2C_StartPVPFight.cResult: not queued, the match is made on another server.
	public enum JoinBattleResult : byte { BATTLE_QUEUED_FALSE = 1 }

	public enum ConnectStatus
    {
        IDLE,
        Connecting,
        Connected,
        FailedConnect,
        DisConnected,        
    }
	
	private string m_ip = string.Empty;
	private ushort m_port;
	
	private TcpEndPoint m_TcpEndpoint;
	
	/// <summary>
	/// Written only by Awake, the connect coroutine and the endpoint event handlers; callers poll
	/// it after awaiting a coroutine.
	/// </summary>
	public ConnectStatus connectStatus
	{
		get; private set;
	}
	
	public System.Action<ProtocolBase> OnReceiveProtocol;
	public System.Action OnHandleDisconnect;
	
	void Awake()
	{
		connectStatus = ConnectStatus.IDLE;
	}
	
	// Use this for initialization
	void Start ()
	{

	}


	
	// Update is called once per frame
	void Update ()
	{
		// Calls the endpoint's Think once per frame; the coroutine finishes within the call and
		// does nothing before the first connect.
		StartCoroutine(TcpEndPointThink());
	}
	
	private IEnumerator TcpEndPointThink()
	{
		if (m_TcpEndpoint != null)
			m_TcpEndpoint.Think();
		
		yield break;
	}
	
	/// <summary>
	/// Any previous endpoint is closed and awaited until DisConnected before the new one replaces
	/// it. The timeout is given in seconds and passed on in milliseconds, so 10 becomes 10000.
	/// </summary>
	public IEnumerator connectByIPandPortWithTimeout(string ip, ushort port, int timeout)
	{
		if (m_TcpEndpoint != null)
		{
			m_TcpEndpoint.CloseConnect();
			while(true)
			{
				if (connectStatus == ConnectStatus.DisConnected)
				{
					break;
				}
				
				yield return null;
			}
		}
		
		m_ip = ip;
		m_port = port;
		
		m_TcpEndpoint = new TcpEndPoint();
		m_TcpEndpoint.Connected += OnConnect;
		m_TcpEndpoint.ProtocolReceived += OnRecvProtocol;
		m_TcpEndpoint.Excepted += OnException;
		m_TcpEndpoint.Disconnected += OnDisconnect;
		
		connectStatus = ConnectStatus.Connecting;
		m_TcpEndpoint.StartConnect(m_ip, m_port, timeout * 1000);
		
		while(true)
		{
			if (connectStatus == ConnectStatus.Connected 
				|| connectStatus == ConnectStatus.FailedConnect)
			{
				break;
			}
			
			yield return null;
		}
		
		yield break;
	}
	
	private void OnConnect(object sender, ConnectedEventArgs e)
	{
		if (e.result == ConnectedResult.Success)
		{
			connectStatus = ConnectStatus.Connected;
		}
		else
		{
			connectStatus = ConnectStatus.FailedConnect;
		}
	}
	
	private void OnException(object sender, ExceptionEventArgs e)
	{
		// An exception is treated as a disconnect for status purposes, but OnHandleDisconnect is
		// not called.
		connectStatus = ConnectStatus.DisConnected;
	}
		
	private void OnDisconnect(object sender, DisconnectedEventArgs e)
	{
		connectStatus = ConnectStatus.DisConnected;
		
		OnHandleDisconnect();
	}
	
	private void OnRecvProtocol(object sender, ProtocolReceivedEventArgs e)
	{
		OnReceiveProtocol(e.protocol);
	}
	
	public IEnumerator CloseConnect()
	{
		if (m_TcpEndpoint != null)
		{
			m_TcpEndpoint.CloseConnect();
			while(true)
			{
				if (connectStatus == ConnectStatus.DisConnected)
				{
					break;
				}
				
				yield return null;
			}
		}
	}
	
	public void SendProtocol(ProtocolBase p)
	{
		if (m_TcpEndpoint != null)
			m_TcpEndpoint.SendProtocol(p);
	}
}

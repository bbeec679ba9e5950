/*
 * Shows one friend's name and level from a server friend record and passes itself to the
 * m_ClickFunc handler when clicked.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class ChatFriendUnit : MonoBehaviour
{
	[HideInInspector]
	public delegate void Click(ChatFriendUnit NowFriend);

	public UILabel m_PlayerName;

	public UILabel m_PlayerLv;

	public UISprite m_PlayerIcon;

	[HideInInspector]
	public Click m_ClickFunc;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetData(M2C_DB_FRIEND_DATA dbFriend)
	{
		m_PlayerName.text = dbFriend.pFriendName.ToString();
		m_PlayerLv.text = dbFriend.iLevel.ToString();
	}

	private void OnClick()
	{
		// A click does nothing until a handler is assigned.
		if (m_ClickFunc != null)
		{
			m_ClickFunc(this);
		}
	}
}

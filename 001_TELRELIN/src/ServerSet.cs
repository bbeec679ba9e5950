/*
 * Holds a server-name label, a title-screen controller reference and a connection record for one
 * server entry.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN;

public class ServerSet : MonoBehaviour {

    public UILabel m_ServerName;
    public TitleControll m_TitleControll;
    public _CONNECTION_ m_ConnectionData;

    void ServerSelect()
    {
        if(m_TitleControll != null)
        {

        }
    }
}

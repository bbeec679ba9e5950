/*
 * Renders one of the local player's chat messages as a bubble. It colors the text by message type,
 * shows either an expression sprite or plain text, and resizes the background to match. It sets
 * the hero portrait, and its click forwards the unit to m_ClickFunc.
 */
using System.Linq;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
public class MyTalkUnit : MonoBehaviour
{
	public UISprite m_HeroPic;
	public UISprite m_HeroFrame;
	public UILabel m_Context;
	public UISprite m_Expression;
	public UILabel m_UserName;
	public long m_Uid;//留言ID
	//UI上定义显示函数
	[HideInInspector]
	public Click m_ClickFunc;
	//隐藏对象
	public GameObject[] m_HideObjs = new GameObject[1];
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	//显示函数
	public void SetData(CHAT_DATA chatData)
	{
		// Type 2 messages are drawn in magenta; every other type is black.
		if (chatData.cType == 2)
		{
			m_Context.color = Color.magenta;
		}
		else
		{
			m_Context.color = Color.black;
		}

		if (chatData.bExpression)
		{
			m_Expression.gameObject.SetActive(true);
			_EXPRESSION_ tempDatae = _GAMEDATA_<uint, _EXPRESSION_>.GetData(chatData.uExpressionXID);
			// If the expression id is not in the table, the sprite is still shown but keeps its
			// old image, and the background keeps its old size.
			if (tempDatae != null)
			{
				m_Expression.atlas = GData.dataLoadManager.LoadAtlas(tempDatae.pAtlas, false);
				m_Expression.spriteName = tempDatae.pSprite;
				//resize Info Backgroud
				m_HideObjs[0].GetComponent<UISprite>().width = 274;
				m_HideObjs[0].GetComponent<UISprite>().height = 218;
			}
		}
		else
		{
			m_Expression.gameObject.SetActive(false);
			//resize Info Backgroud
			m_HideObjs[0].GetComponent<UISprite>().width = 528;
			m_HideObjs[0].GetComponent<UISprite>().height = 147;
		}
		// The sender name always comes from the local player, never from chatData.
		m_UserName.text = GData.PlayerParams.m_pName;
		m_Context.text = chatData.pContent;
		m_Uid = chatData.lSID;

		if (chatData.nSChatPicXid != 0)//头像图片
		{
			var heropic = _GAMEDATA_<uint, _HERODATA_>.GetData(chatData.nSChatPicXid);
			if (heropic == null)
				return;

			m_HeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
			m_HeroPic.spriteName = heropic.pSprite.ToString();

			// The portrait frame uses the rank of the matching hero the local player owns. Without
			// a match the frame is left unchanged.
			var dbh = GData.PlayerParams.m_Heros.Values.ToList().Find(
				r => r.heroID == heropic.id);
			if (dbh != null)
			{
				m_HeroFrame.spriteName = GData.PlayerParams.GetHeroRankSprite(dbh.rank);
			}
		}
	}

	private void OnClick()
	{
		if (m_ClickFunc != null)
		{
			m_ClickFunc(this);
		}
	}
	//UI定义点击用的函数
	[HideInInspector]
	public delegate void Click(MyTalkUnit MyData);
}

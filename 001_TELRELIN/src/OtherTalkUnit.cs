/*
 * Renders a chat message from another sender. Type 3 is shown as a bare red system line with every
 * object in m_HideObjs and the expression hidden. Other types show the sender name, colored text,
 * and either an expression sprite or plain text with a resized background. Both cases set the hero
 * portrait, and a click forwards the unit to m_ClickFunc.
 */
using System.Linq;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
public class OtherTalkUnit : MonoBehaviour
{
	public UISprite m_HeroPic;
	public UISprite m_HeroFrame;
	public UILabel m_PlayerName;
	public UILabel m_Context;
	public UISprite m_Expression;
	public long m_Uid;//留言ID
	//UI上定义显示函数
	[HideInInspector]
	public Click m_ClickFunc;
	//隐藏对象
	public GameObject[] m_HideObjs = new GameObject[4];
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
		m_PlayerName.text = chatData.pSName;

		// For system lines the name color is not set, so it keeps whatever an earlier SetData
		// assigned.
		if (chatData.cType == 3)//系统消息留言
		{
			for (int i = 0; i < m_HideObjs.Length; i++)
			{
				m_HideObjs[i].SetActive(false);
			}
			m_Expression.gameObject.SetActive(false);
			m_Context.color = Color.red;
		}
		else
		{
			if (chatData.cType == 2)
			{
				m_PlayerName.color = Color.magenta;
				m_Context.color = Color.magenta;
			}
			else
			{
				m_PlayerName.color = Color.black;
				m_Context.color = Color.black;
			}

			for (int i = 0; i < m_HideObjs.Length; i++)
			{
				m_HideObjs[i].SetActive(true);
			}
			// Shown first, then hidden again below when the message has no expression.
			m_Expression.gameObject.SetActive(true);
			if (chatData.bExpression)
			{
				m_Expression.gameObject.SetActive(true);
				_EXPRESSION_ tempData = _GAMEDATA_<uint, _EXPRESSION_>.GetData(chatData.uExpressionXID);
				if (tempData != null)
				{
					m_Expression.atlas = GData.dataLoadManager.LoadAtlas(tempData.pAtlas, false);
					m_Expression.spriteName = tempData.pSprite;
					//resize Info Backgroud
					m_HideObjs[0].GetComponent<UISprite>().width = 274;
					m_HideObjs[0].GetComponent<UISprite>().height = 219;
				}
			}
			else
			{
				m_Expression.gameObject.SetActive(false);
				//resize Info Backgroud
				m_HideObjs[0].GetComponent<UISprite>().width = 528;
				m_HideObjs[0].GetComponent<UISprite>().height = 142;
			}
		}

		m_Context.text = chatData.pContent;
		m_Uid = chatData.lSID;

		// A portrait id of 0 leaves the previous portrait in place, which matters if this unit is
		// reused for another message.
		if(chatData.nSChatPicXid!= 0)//头像图片
		{
			var heropic = _GAMEDATA_<uint, _HERODATA_>.GetData(chatData.nSChatPicXid);
			if(heropic==null)
				return;
			
			m_HeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
			m_HeroPic.spriteName = heropic.pSprite.ToString();
			
			var dbh = GData.PlayerParams.m_Heros.Values.ToList().Find(
				r=> r.heroID== heropic.id );
			if(dbh != null)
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
	public delegate void Click(OtherTalkUnit MyData);
}

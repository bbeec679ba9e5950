/*
 * One selectable expression icon: SetData shows an expression's sprite, and a click passes that
 * expression to m_ClickFunc.
 */
using UnityEngine;
using TELRELIN.GameData;

public class PicUnit : MonoBehaviour
{
	public UISprite m_Icon;
	//发送UI函数
	[HideInInspector]
	public Click m_ClickFunc;
	//Box标识
	public _EXPRESSION_ m_NowExpression = null;

	//---------------------------------
	// Use this for initialization
	void Start () {}
	// Update is called once per frame
	void Update () {}
	
	//UI数据显示函数
	public void SetData(_EXPRESSION_ ExpressionData)
	{
		// Null input is ignored, so the icon and m_NowExpression keep their previous values.
		if(ExpressionData == null )
		{
			return;
		}
		m_NowExpression = ExpressionData;
		m_Icon.atlas = GData.dataLoadManager.LoadAtlas(ExpressionData.pAtlas,false);
		m_Icon.spriteName = ExpressionData.pSprite;
	}
	void OnClick()
	{
		// Nothing is sent until SetData has stored an expression and a handler is set.
		if (m_ClickFunc != null &&
			m_NowExpression != null)
		{
			m_ClickFunc(m_NowExpression);
		}
	}
	//UI发送用的函数
	[HideInInspector]
	public delegate void Click(_EXPRESSION_ NowExpression);
}

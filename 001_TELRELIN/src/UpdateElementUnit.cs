/*
 * Fills one row of an equipment element-upgrade panel and forwards the player's upgrade request to
 * the owning window. SetData reads the equipment entry, a game-value row for the chosen element
 * index (item ids) and a game-value row for the equipment rank (quantities). From these it fills
 * the icon, name, rank markers and up to five requirement slots against the player's inventory.
 * The index it stores is what OnGetElementBtn later hands to the window, so SetData must run
 * before the button is used.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using System.Linq;
using System;

public class UpdateElementUnit : MonoBehaviour {

	public UILabel m_EquipName;
	/// <summary>
	/// Rank markers; SetData activates the first cRank of them.
	/// </summary>
	public UnityEngine.GameObject[] m_Rank = new GameObject[5];
	public UISprite m_SelectEquipIcon;
	public UISprite m_SelectEquipRank;
	public UILabel m_NeedCost;
	/// <summary>
	/// Requirement slots; the first five mirror Val1..Val5 of the game-value rows, and the sixth is
	/// always hidden by SetData.
	/// </summary>
	public EquipUnit[] m_NeedUnit = new EquipUnit[6];
	public EquipUnit m_MainEquip;
	public GameObject m_GetElementBtn;

	/// <summary>
	/// Must be assigned by the caller before clicks arrive, because both the button and the item
	/// tips use it.
	/// </summary>
	[HideInInspector]
	public EquipUpdateElementWnd m_EquipUpdateElementWnd;

	/// <summary>
	/// Element index stored by the last SetData that got past all three table lookups; an earlier
	/// return keeps the previous value.
	/// </summary>
	protected int m_nIndex = 0;

	void Start () {
		UIEventListener.Get(m_GetElementBtn).onClick = OnGetElementBtn;
	}

	void Update () {
	
	}

	/// <summary>
	/// 设置五个需要Item的数据
	/// </summary>
	/// <param name="Equip">Equip.</param>
	public void SetData( DB_EQUIP_DATA Equip,int nIndex )
	{
		// A missing equipment entry returns before any widget changes, so the row keeps its
		// previous contents.
		_EQUIPDATA_ xmlEquip = _GAMEDATA_<uint, _EQUIPDATA_>.GetData (Equip.uEquipID);
		if (xmlEquip == null) {			
			return;
		}

		m_SelectEquipIcon.atlas = GData.dataLoadManager.LoadAtlas("Data/ICON/Equip1/Equip1", false);
		m_SelectEquipIcon.spriteName = xmlEquip.pSprite;
		m_SelectEquipRank.spriteName = GData.PlayerParams.GetEquipRankSprite (Equip.cRank);

		// Row 10101 + nIndex holds the required item ids, for example row 10102 for index 1.
		_GAMEVAL_ NeedItem = _GAMEDATA_<uint, _GAMEVAL_>.GetData ((uint)(10101+nIndex));
		if (NeedItem == null) 
			return;


		// Row 10001 + (cRank - 1) holds the per-item quantities, for example row 10003 for rank 3.
		// These two returns happen after the icon has already been updated.
		_GAMEVAL_ xmlTotleProperty = _GAMEDATA_<uint, _GAMEVAL_>.GetData ((uint)(10001 + (Equip.cRank - 1)));

		if (null == xmlTotleProperty) {
			return;		
		}

		m_nIndex = nIndex;
		// Appends the localized string 641 + nIndex to the equipment name.
		m_EquipName.text = xmlEquip.pName + "-" + _STRINGDATA_.GetString (Convert.ToUInt32(641 + nIndex));
		for (int i = 0 ; i < m_Rank.Length ; i++) {
			m_Rank[i].SetActive(false);
			// With cRank 3, markers 0 to 2 are shown, and any rank of 5 or more shows all five.
			if( i < Equip.cRank){
				m_Rank[i].SetActive(true);
			}
		}
		m_NeedCost.text = "0";

		for (int i = 0; i < m_NeedUnit.Length; i++) {
			// Clears every slot first, so a slot whose item id is 0 keeps its reset state.
			m_NeedUnit [i].ResetData ();
		}

		// Only element index 0 multiplies quantities by Val6. For example, Val1 = 4 and Val6 = 3
		// require 12 items; other indices use 4.
		int CostTotle = 1;
		if (nIndex == 0) {
			CostTotle = xmlTotleProperty.Val6;
		}

		// Slot visibility follows the rank quantity, but the slot is only filled when the element
		// row names an item.
		if (NeedItem.Val1 > 0) {
			if(xmlTotleProperty.Val1 > 0){
				m_NeedUnit[0].gameObject.SetActive(true);
			}else{
				m_NeedUnit[0].gameObject.SetActive(false);
			}
			// Counts only the first inventory entry with a matching id; other stacks of the same
			// item are not added.
			DB_ITEM_DATA db_item = GData.PlayerParams.m_Items.Values.FirstOrDefault (x=>(uint)x.ItemData.id == NeedItem.Val1);
			_ITEMDATA_ xmlItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData(Convert.ToUInt32 (NeedItem.Val1));
			m_NeedUnit[0].SetData(xmlItem);
			if(db_item != null){
				// The required count wears the red tag when owned is at least the requirement.
				// Otherwise it wears the green tag and the mark is shown, and the same rule
				// applies to each slot below.
				if(db_item.Num >= xmlTotleProperty.Val1 * CostTotle){
					m_NeedUnit[0].m_Num.text = "[FF0000]"+db_item.Num+"[-]/"+xmlTotleProperty.Val1 * CostTotle;
				}else{
					m_NeedUnit[0].m_Num.text = "[00FF00]"+db_item.Num+"[-]/"+xmlTotleProperty.Val1 * CostTotle;
					m_NeedUnit[0].m_Mark.SetActive(true);
				}
			}else{
				m_NeedUnit[0].m_Num.text = "[00FF00]0[-]/"+xmlTotleProperty.Val1 * CostTotle;
				m_NeedUnit[0].m_Mark.SetActive(true);
			}
			// Assignment replaces any handler from an earlier SetData, and each closure captures
			// its own xmlItem.
			UIEventListener.Get(m_NeedUnit[0].gameObject).onClick = delegate(GameObject go) {
				ClickItemDetail(xmlItem);	
			};

		}
		if (NeedItem.Val2 > 0) {
			if(xmlTotleProperty.Val2 > 0){
				m_NeedUnit[1].gameObject.SetActive(true);
			}else{
				m_NeedUnit[1].gameObject.SetActive(false);
			}
			DB_ITEM_DATA db_item = GData.PlayerParams.m_Items.Values.FirstOrDefault (x=>(uint)x.ItemData.id == NeedItem.Val2);
			_ITEMDATA_ xmlItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData(Convert.ToUInt32 (NeedItem.Val2));
			m_NeedUnit[1].SetData(xmlItem);
			if(db_item != null){
				if(db_item.Num >= xmlTotleProperty.Val2 * CostTotle){
					m_NeedUnit[1].m_Num.text = "[FF0000]"+db_item.Num+"[-]/"+xmlTotleProperty.Val2 * CostTotle;
				}else{
					m_NeedUnit[1].m_Num.text = "[00FF00]"+db_item.Num+"[-]/"+xmlTotleProperty.Val2 * CostTotle;
					m_NeedUnit[1].m_Mark.SetActive(true);
				}
			}else{
				m_NeedUnit[1].m_Num.text = "[00FF00]0[-]/"+xmlTotleProperty.Val2 * CostTotle;
				m_NeedUnit[1].m_Mark.SetActive(true);
			}
			UIEventListener.Get(m_NeedUnit[1].gameObject).onClick = delegate(GameObject go) {
				ClickItemDetail(xmlItem);	
			};
			
		}
		if (NeedItem.Val3 > 0) {
			if(xmlTotleProperty.Val3 > 0){
				m_NeedUnit[2].gameObject.SetActive(true);
			}else{
				m_NeedUnit[2].gameObject.SetActive(false);
			}
			DB_ITEM_DATA db_item = GData.PlayerParams.m_Items.Values.FirstOrDefault (x=>(uint)x.ItemData.id == NeedItem.Val3);
			_ITEMDATA_ xmlItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData(Convert.ToUInt32 (NeedItem.Val3));
			m_NeedUnit[2].SetData(xmlItem);
			if(db_item != null){
				if(db_item.Num >= xmlTotleProperty.Val3 * CostTotle){
					m_NeedUnit[2].m_Num.text = "[FF0000]"+db_item.Num+"[-]/"+xmlTotleProperty.Val3 * CostTotle;
				}else{
					m_NeedUnit[2].m_Num.text = "[00FF00]"+db_item.Num+"[-]/"+xmlTotleProperty.Val3 * CostTotle;
					m_NeedUnit[2].m_Mark.SetActive(true);
				}
			}else{
				m_NeedUnit[2].m_Num.text = "[00FF00]0[-]/"+xmlTotleProperty.Val3 * CostTotle;
				m_NeedUnit[2].m_Mark.SetActive(true);
			}
			UIEventListener.Get(m_NeedUnit[2].gameObject).onClick = delegate(GameObject go) {
				ClickItemDetail(xmlItem);	
			};
			
		}
		if (NeedItem.Val4 > 0) {
			if(xmlTotleProperty.Val4 > 0){
				m_NeedUnit[3].gameObject.SetActive(true);
			}else{
				m_NeedUnit[3].gameObject.SetActive(false);
			}
			DB_ITEM_DATA db_item = GData.PlayerParams.m_Items.Values.FirstOrDefault (x=>(uint)x.ItemData.id == NeedItem.Val4);
			_ITEMDATA_ xmlItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData(Convert.ToUInt32 (NeedItem.Val4));
			m_NeedUnit[3].SetData(xmlItem);
			if(db_item != null){
				if(db_item.Num >= xmlTotleProperty.Val4 * CostTotle){
					m_NeedUnit[3].m_Num.text = "[FF0000]"+db_item.Num+"[-]/"+xmlTotleProperty.Val4 * CostTotle;
				}else{
					m_NeedUnit[3].m_Num.text = "[00FF00]"+db_item.Num+"[-]/"+xmlTotleProperty.Val4 * CostTotle;
					m_NeedUnit[3].m_Mark.SetActive(true);
				}
			}else{
				m_NeedUnit[3].m_Num.text = "[00FF00]0[-]/"+xmlTotleProperty.Val4 * CostTotle;
				m_NeedUnit[3].m_Mark.SetActive(true);
			}
			UIEventListener.Get(m_NeedUnit[3].gameObject).onClick = delegate(GameObject go) {
				ClickItemDetail(xmlItem);	
			};		
		}
		if (NeedItem.Val5 > 0) {

			if(xmlTotleProperty.Val5 > 0){
				m_NeedUnit[4].gameObject.SetActive(true);
			}else{
				m_NeedUnit[4].gameObject.SetActive(false);
			}
			DB_ITEM_DATA db_item = GData.PlayerParams.m_Items.Values.FirstOrDefault (x=>(uint)x.ItemData.id == NeedItem.Val5);
			_ITEMDATA_ xmlItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData(Convert.ToUInt32 (NeedItem.Val5));
			m_NeedUnit[4].SetData(xmlItem);
			if(db_item != null){
				if(db_item.Num >= xmlTotleProperty.Val5 * CostTotle){
					m_NeedUnit[4].m_Num.text = "[FF0000]"+db_item.Num+"[-]/"+xmlTotleProperty.Val5 * CostTotle;
				}else{
					m_NeedUnit[4].m_Num.text = "[00FF00]"+db_item.Num+"[-]/"+xmlTotleProperty.Val5 * CostTotle;
					m_NeedUnit[4].m_Mark.SetActive(true);
				}
			}else{
				m_NeedUnit[4].m_Num.text = "[00FF00]0[-]/"+xmlTotleProperty.Val5 * CostTotle;
				m_NeedUnit[4].m_Mark.SetActive(true);
			}
			UIEventListener.Get(m_NeedUnit[4].gameObject).onClick = delegate(GameObject go) {
				ClickItemDetail(xmlItem);	
			};
			
		}


		//隐藏图标
		m_NeedUnit [5].gameObject.SetActive (false);	
	}

	public void OnGetElementBtn(GameObject obj)
	{
		// Passes the stored index, so the window acts on whichever element this row last
		// displayed.
		m_EquipUpdateElementWnd.OnUpdateEquipElement (m_nIndex);
	}


	private void ClickItemDetail(_ITEMDATA_ itemxml){
		// A new tip is loaded on every click and attached under the window. The -1000 local z
		// places it relative to the window's other widgets.
		DataTip tip = GData.dataLoadManager.LoadUI<DataTip>("THSGUIEx/MapWnd/DataTip", true);
		tip.transform.parent = m_EquipUpdateElementWnd.transform;
		tip.transform.localPosition = new Vector3(0,0,-1000);
		tip.SetDataTip(2, itemxml.pAtlas, itemxml.pSprite, itemxml.pName, null);
	}
}

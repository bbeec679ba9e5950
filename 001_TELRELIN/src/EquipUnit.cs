/*
 * Shows one equipment or item slot in a UI list and routes the player's taps, clicks and drags on
 * it to callbacks that the owning window assigns. Create instantiates the slot prefab under a
 * parent, and one of the SetData overloads then fills the icon, rank frame and related widgets
 * from server equipment data, server item data or static item data. Click and press callbacks fire
 * only while the component is enabled and equipment data is set, so a slot filled from item data
 * never reports them. OrderLabel, ShowHolder and ShowNew read the stored equipment data, so they
 * need SetData(DB_EQUIP_DATA) to have run first.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class EquipUnit : MonoBehaviour
{
	 //装备图标
	 public UISprite m_Job;
	 public UISprite m_EquipPic;
	 //星级图片
	 public UISprite m_RankpPic;
	 //武将信息
	 public GameObject m_HeroInfo;
	 //数量
	 public UILabel m_Num;
	 //标记物体
	 public GameObject m_Mark;
	 public GameObject m_Gear;
	 //描述文章
	 public UILabel m_Text;
	 //标记文字
	 public UILabel m_MarkLabel;
	 public GameObject m_SelectObj;
	 public UISprite m_ExclamationMarkSprite;
	 public UISprite m_NewSprite;
	 
	 public GameObject m_HolderObject;
	 public UISprite m_HolderIconSprite;
	 
	 [HideInInspector]
	 public int m_AddExp;
	 [HideInInspector]
	 public TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA m_DBEquipData;
	 [HideInInspector]
	 public TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA m_Item;

	 //delegate passes a EquipUnit object
	 [HideInInspector]
	 public delegate void Click(EquipUnit NowEquip);
	 [HideInInspector]
	 public delegate void Drag(Vector2 Delta);
	 [HideInInspector]
	 public delegate void Press(EquipUnit NowEquip);
	 
	 //点击委托
	 [HideInInspector]
	 public Click m_ClickFunc;
	 [HideInInspector]
	 public Press m_PressFunc;
	 [HideInInspector]
	 public Drag m_DragFunc;
	 
	 //UIPanel
	 private UIPanel m_Panel;
	
	 /// <summary>
	 /// Adds a second EquipUnit on the same GameObject that shares this one's widget references and
	 /// equipment data, then disables it so its click and press handlers return early.
	 /// </summary>
	 public EquipUnit Clone()
	 {
		 EquipUnit clon=gameObject.AddComponent<EquipUnit>();
		 clon.m_Job=m_Job;
		 clon.m_EquipPic=m_EquipPic;
		 clon.m_RankpPic=m_RankpPic;
		 clon.m_HeroInfo=m_HeroInfo;
		 clon.m_Num=m_Num;
		 clon.m_Mark=m_Mark;
		 clon.m_Gear=m_Gear;
		 clon.m_DBEquipData=m_DBEquipData;
		 clon.m_Text=m_Text;
		 clon.m_MarkLabel=m_MarkLabel;
		 clon.m_SelectObj=m_SelectObj;
		 clon.enabled=false;
		 clon.CreatePanel();
		 return clon;
	 }
	 
	 /// <summary>
	 /// Caches the UIPanel found from this transform once; later calls keep the cached panel.
	 /// </summary>
	 void CreatePanel()
	 {
		 if(m_Panel==null)
		 {
			 m_Panel=UIPanel.Find(transform);
		 }
	 }
	
	 void Start () 
     {
          // Wires presses through the event dispatcher rather than a message method, so the press
          // path is TapShowHeroDetail.
          UIEventDispatcher dispather = UIEventDispatcher.Get(gameObject);
          dispather.onPressed = TapShowHeroDetail;
     }
	 
	void OnDrag(Vector2 Delta)
	{
		if(m_DragFunc != null)
		{
			m_DragFunc(Delta);
		}
	}
	
	 /// <summary>
	 /// Returns the slot to an empty state, with a blank icon and the rank 1 frame; optional
	 /// widgets are skipped when unassigned.
	 /// </summary>
	 public void ResetData()
	 {
		 m_DBEquipData = null;
		 m_EquipPic.spriteName = string.Empty;
		 m_RankpPic.spriteName = GData.PlayerParams.GetEquipRankSprite(1);
		 if(m_Num != null)
		 {
			 m_Num.text = string.Empty;
		 }
		 if(m_Text != null)
		 {
			 m_Text.text = string.Empty;
		 }
		 if(m_Mark != null)
		 {
			 m_Mark.SetActive(false);
		 }
		 if(m_Gear != null)
		 {
			 m_Gear.SetActive(false);
		 }
	 }
	 
	 public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA equip)
	 {
		 if(equip == null)
		 {
			 return;
		 }
		 // Unknown equipment IDs stop here, before m_DBEquipData changes, so the slot keeps its
		 // previous contents.
		 TELRELIN.GameData._EQUIPDATA_ dataEquip = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._EQUIPDATA_>.GetData(equip.uEquipID);
		 if(dataEquip == null)
		 {
			 return;
		 }
		 m_DBEquipData = equip;
		 
		 // Runs after m_DBEquipData is assigned, because ShowHolder reads it.
		 ShowHolder();
		 m_EquipPic.atlas = GData.dataLoadManager.LoadAtlas("Data/ICON/Equip1/Equip1", false);
		 m_EquipPic.spriteName = dataEquip.pSprite;
		 m_RankpPic.spriteName = GData.PlayerParams.GetEquipRankSprite(equip.cRank);
		 
		 TELRELIN.GameData._GAMEVAL_ valInfo = null;
		 // Per-rank experience values come from one game value record: rank 1 uses Val1 and rank 6
		 // uses Val6.
		 valInfo = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._GAMEVAL_>.GetData(12002u);
		 switch(equip.cRank)
		 {
			case 1:
				m_AddExp = valInfo.Val1;
				break;
			case 2:
				m_AddExp = valInfo.Val2;
				break;
			case 3:
				m_AddExp = valInfo.Val3;
				break;
			case 4:
				m_AddExp = valInfo.Val4;
				break;
			case 5:
				m_AddExp = valInfo.Val5;
				break;
			case 6:
				m_AddExp = valInfo.Val6;
				break;
		 }
		 m_Num.text = string.Empty;
		 m_Mark.SetActive(false);
		 if(m_Gear != null)
		 {
			 m_Gear.SetActive(false);
		 }
	 }
	 
	 /// <summary>
	 /// Fills the icon from a server item's static data and stores the item; m_DBEquipData is left
	 /// as it was.
	 /// </summary>
	 public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA dbItem)
	{
		if(dbItem == null)
		{
			return;
		}
		m_Item = dbItem;
		m_EquipPic.atlas = GData.dataLoadManager.LoadAtlas(dbItem.ItemData.pAtlas, false);
		m_EquipPic.spriteName = dbItem.ItemData.pSprite;
		m_Num.text = string.Empty;
	}
	 
	 /// <summary>
	 /// Fills only the icon from static item data and shows the count label; nothing is stored on
	 /// the slot.
	 /// </summary>
	 public void SetData(TELRELIN.GameData._ITEMDATA_ xmlItem)
	 {
		 if(xmlItem == null)
		 {
			 return;
		 }
		 m_EquipPic.atlas = GData.dataLoadManager.LoadAtlas(xmlItem.pAtlas, false);
		 m_EquipPic.spriteName = xmlItem.pSprite;
		 m_Num.gameObject.SetActive(true);
	 }

	 /// <summary>
	 /// Press handler set in Start; it forwards to m_PressFunc only when the component is enabled
	 /// and equipment data is present.
	 /// </summary>
	 private void TapShowHeroDetail(GameObject go)
	 {
		 if(!enabled)
	 	 {
		 	return;
		 }
		 
	 	 if(m_PressFunc != null && m_DBEquipData != null)
		 {
			m_PressFunc(this);
		 }
	 }

     public void ShowHolder()
     {
          if (m_DBEquipData == null || m_HolderObject == null || m_HolderIconSprite == null)
          {
               return;
          }

          // Finds the first owned hero whose lEquipUID matches this equipment's unique ID; the
          // hero ID doubles as the holder icon's sprite name.
          var hero = GData.PlayerParams.m_Heros.Values.ToList().Find(data => m_DBEquipData.lUniqueID == data.lEquipUID);
          if (hero != null)
          {
               m_HolderIconSprite.spriteName = hero.heroID.ToString();
               m_HolderObject.SetActive(true);
          }
          else
          {
               m_HolderObject.SetActive(false);
          }
     }

	 public void ShowExclamationMark()
     {
          UnityEngineExtension.SetActive(m_ExclamationMarkSprite, true);
     }
     
     public void ShowNew()
     {
          UnityEngineExtension.SetActive(m_NewSprite, true);
          // Records the equipment's unique ID under the "Equip" key, so m_DBEquipData must be set.
          GData.PlayerParams.SetTempData("Equip", m_DBEquipData.lUniqueID.ToString());
     }
	 
	 public void SetSelect()
	 {
		// activeInHierarchy is also false when a parent is inactive, in which case this branch
		// turns the marker on.
		if(m_SelectObj.activeInHierarchy)
		{
			m_SelectObj.SetActive(false);
		}
		else
		{
			m_SelectObj.SetActive(true);
		}
	 }
	 
	 public void SetMarkLabel(string str)
	 {
		 m_MarkLabel.text = str;
	 }
	 public void SetMarkLabelColor(Color color)
	 {
		 m_MarkLabel.color = color;
	 }
	 
	public void OnClick()
	 {
		 if(!enabled)
		 {
			 return;
		 }

		 if(m_ClickFunc != null && m_DBEquipData != null)
		 {
			 m_ClickFunc(this);
		 }
	 }
	 /// <summary>
	 /// 排序时显示Lable里面应该查看的
	 /// </summary>
	 public void OrderLabel(OrderObject.EquipOrderType orderType)
	 {
		 string valueLabel = string.Empty;
		 TELRELIN.GameData._EQUIPDATA_ dataEquip = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._EQUIPDATA_>.GetData(m_DBEquipData.uEquipID);
		 if(dataEquip == null)
		 {
			 return;
		 }
		 switch(orderType)
		 {
			case OrderObject.EquipOrderType.All:
			case OrderObject.EquipOrderType.Star:
			case OrderObject.EquipOrderType.GetTime:
			case OrderObject.EquipOrderType.HeroWarrior:
			case OrderObject.EquipOrderType.HeroKnight:
			case OrderObject.EquipOrderType.HeroMaster:
			case OrderObject.EquipOrderType.HeroSage:
			case OrderObject.EquipOrderType.HeroBishop:
			case OrderObject.EquipOrderType.HeroArcher:
				valueLabel = "Lv." + m_DBEquipData.cLevel.ToString();
				 break;
			case OrderObject.EquipOrderType.Attack:
				 valueLabel = GData.PlayerParams.GetEquipAttr(m_DBEquipData)[0].ToString();
				 break;
			default:
				break;
		 }
		 SetMarkLabel(valueLabel);
	 }
	 
	 public static EquipUnit Create(Transform tParent)
	 	{
			// Loads the slot prefab from Resources, clones it, parents it through InitTransform
			// and activates it before returning its component.
			UnityEngine.Object tmp = UnityEngine.Resources.Load("THSGUIEx/EquipWnd/EquipUnit");
	      	GameObject CopyObj = (UnityEngine.Object.Instantiate(tmp) as GameObject);
		    EquipUnit windowComp = CopyObj.GetComponent<EquipUnit>();
		    GameMainObject.InitTransform(tParent, windowComp.transform);
		    CopyObj.SetActive(true);
		    return windowComp;
		 }
	 
	 /// <summary>
	 /// Same checks and callback as OnClick, callable directly from tutorial code.
	 /// </summary>
	 public void TutorialOnClick()
	 {
		 if(!enabled)
		 {
			 return;
		 }
		 
		 if (m_ClickFunc != null && m_DBEquipData != null)
		 {
			 m_ClickFunc(this);
		 }
	 }
	 
	 public void MergeShowEffect()
	 {
		 // Spawns a flash effect under this slot and moves it toward a fixed local target, playing
		 // a sound at the same time.
		 StartCoroutine(effectMove((GData.CreateEffectObject("Data/par/Sys_effect/sys_flash", this.transform, 0.0f, new Vector3(0, 0, -20))), new Vector3(-415, 75, -20)));
		 GData.PlayAudioClip("044");
	 }
	 
	 IEnumerator effectMove(GameObject effectObject, Vector3 toVec)
	 {
		 // Each step covers one sixth of the offset from the slot to the target. With the slot at
		 // x=-115 and the target at -415, each step moves -50, so from a local x of 0 six steps
		 // close the 300-unit gap.
		 float transX = (float)(toVec.x - this.transform.localPosition.x) / 6.0f;
		 float transY = (float)(toVec.y - this.transform.localPosition.y) / 6.0f;
		 // Loops while the effect's position relative to the slot's parent is more than 10 units
		 // from the target: squared distance above 100.
		 while(((toVec.x - (float)(effectObject.transform.localPosition.x + this.transform.localPosition.x)) * (toVec.x - (float)(effectObject.transform.localPosition.x + this.transform.localPosition.x)) + (toVec.y - (float)(effectObject.transform.localPosition.y+this.transform.localPosition.y)) * (toVec.y - (float)(effectObject.transform.localPosition.y+this.transform.localPosition.y))) > 100)
		 {
			 effectObject.transform.localPosition += new Vector3(transX, transY, 0);
		 	 yield return new WaitForSeconds(0.1f);
		 }
		 GameObject.DestroyImmediate(effectObject);
		 yield break;
	}
}

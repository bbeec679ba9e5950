/*
 * Turns one piece of equipment into a card that plays a timed reveal. SetData must run first: it
 * stores the equipment record and index, builds a hidden equipment sprite, picks three effect
 * names from the rank, creates the frame effect and wires the click. ShowCard is a coroutine that
 * runs the reveal. It waits up to one second or for a mouse press, then centres the card and adds
 * the fire effect. After one more second it shows the sprite and stars, and after another it
 * removes the light and fire effects and hides the card.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN;
using TELRELIN.GameData;

public class EquipCard : BaseWnd
{
	public UISprite[] m_RankStar;                   //星星图片组
	public GameObject m_SpriteObject;               //装备贴面
	[HideInInspector]
	public DB_EQUIP_DATA m_DBEquip;                 //装备数据
	GameObject m_FrameEffectObj;                    //卡牌边框特效

    /// <summary>
    /// Position given by the caller in SetData; it is stored but not read in this class.
    /// </summary>
    public int m_Index;
	public GameObject m_EquipSpriteObject;          //装备贴面
	/// <summary>
	/// Created during ShowCard and removed by DestroyEffects; the null checks in both keep it to
	/// one instance per reveal.
	/// </summary>
	GameObject LightEffectObject;
	GameObject FireEffectObject;
	string stLightEffectName=string.Empty;          //光效名
	string stFireEffectName=string.Empty;           //火效名
	string stFrameEffectName=string.Empty;          //边框光效名
	[HideInInspector]
	public event System.Action<EquipCard> OnClick;  //卡牌被点击



	//设置
	public void SetData(DB_EQUIP_DATA dbEquip,int index)
	{
		// A null record or an ID missing from the game data table leaves the card's previous state
		// untouched.
		if (dbEquip==null)
		{
			return;
		}
		//添加装备贴面
		_EQUIPDATA_ data = _GAMEDATA_<uint,_EQUIPDATA_>.GetData(dbEquip.uEquipID);
		if (data==null)
		{
			return;
		}
		m_DBEquip=dbEquip;
        m_Index = index;
		// Must come after m_DBEquip is set, because MakeSprite names the new object from its
		// equipment ID. Each call builds a new sprite object, and the field then points at the
		// newest one.
		MakeSprite(data);                   //做贴面


        //新装备特效添加
        switch (m_DBEquip.cRank)
		{
		case 1 :
		case 2 :
            //3星
            stLightEffectName = "sys_light09b";
            stFireEffectName = "sys_card1";
            stFrameEffectName = "sys_light3b";
			break;
		case 3 :
            //4星
            stLightEffectName = "sys_light09g";
            stFireEffectName = "sys_card1";
            stFrameEffectName = "sys_light3g";
			break;
		case 4 :
            //5星
            stLightEffectName = "sys_light09r";
            stFireEffectName = "sys_card1a-1";
            stFrameEffectName = "sys_light3r";
			break;
		case 5 :
            //6星
            stLightEffectName = "sys_light09y";
            stFireEffectName = "sys_card1b-1";
            stFrameEffectName = "sys_light3y";
			break;
		// Any other rank leaves the three effect names as they were from an earlier call.
		default:
			break;
		}
		//卡牌边框特效
		m_FrameEffectObj=GData.CreateEffectObject("Data/par/Sys_effect/"+stFrameEffectName,transform,0,new Vector3(0,0,-5));
		
		//为卡牌添加点击事件
		UIEventListener.Get(gameObject).onClick=o=>
		{
			if (OnClick!=null)
			{
				OnClick(this);
			}
		};
	}
    /// <summary>
    /// 做贴面
    /// </summary>
    /// <param name="equip"></param>
    void MakeSprite(_EQUIPDATA_ equip)
    {
        // The sprite sits under m_SpriteObject at its origin on the "Main" layer. It is kept
        // inactive so the equipment stays hidden until ShowCardResult.
        m_EquipSpriteObject = new GameObject();
        m_EquipSpriteObject.transform.parent = m_SpriteObject.transform;
        m_EquipSpriteObject.transform.localPosition = Vector3.zero;
        m_EquipSpriteObject.name = "EquipID_" + m_DBEquip.uEquipID;
        NGUITools.SetLayer(m_EquipSpriteObject, LayerMask.NameToLayer("Main"));
        UISprite equipSprite = m_EquipSpriteObject.AddComponent<UISprite>();
        equipSprite.atlas = GData.dataLoadManager.LoadAtlas(equip.pFaceAtlas + "/equip", false);
        equipSprite.spriteName = equip.pSprite;
        equipSprite.MakePixelPerfect();

        m_EquipSpriteObject.SetActive(false);
    }
	//创建3星以上的特效
	GameObject SpecialEffect(Transform trans,Vector3 mobile,byte rank)
	{
		string path="Data/par/Sys_effect/";
		string name=string.Empty;
		switch (rank)
		{
		case 4 :
			name="sys_light3r";
			break;
		case 3 :
			name="sys_light3y";
			break;
		default:
			break;
		}
		if (name!=string.Empty)
		{
			GameObject effectObject=Instantiate(GData.dataLoadManager.LoadObject(path+name)) as GameObject;
			GameMainObject.InitTransform(trans,effectObject.transform,mobile);
			NGUITools.SetLayer(effectObject,LayerMask.NameToLayer("Main"));
			RenderQueueController.AddRenderQueueController(effectObject);
			return effectObject;
		}
		return null;
	}

    public IEnumerator ShowCard()
    {
		GetComponent<TweenPosition>().enabled = true;

        gameObject.SetActive(true);

        float fTime = 0;
        // The predicate runs once per frame. While under one second it spawns the light effect
        // once, because of the null check. It finishes on the first left-click or once the total
        // reaches one second, so a click skips the rest of the wait.
        yield return new WaitUntil(() =>
        {
            fTime += Time.deltaTime;
			if (fTime < 1.0f && LightEffectObject == null)
			{
				LightEffectObject=GData.CreateEffectObject("Data/par/Sys_effect/"+stLightEffectName,MakeItemWnd.g_Instance.transform,3,new Vector3(0,0,-260));
			}
            if (Input.GetMouseButtonDown(0) || fTime >= 1.0f)
            {


                return true;
            }
            return false;
        }
        );

		// Turns the position tween off and snaps the card to local origin so it stops animating.
		MoveCradToCenter ();
		
		FireEffectObject=GData.CreateEffectObject("Data/par/Sys_effect/"+stFireEffectName,transform,1,new Vector3(0,0,-5));
		
        yield return new WaitForSeconds(1.0f);

        // Shows the sprite and stars after the fire effect has played for one second.
        ShowCardResult();

        yield return new WaitForSeconds(1.0f);

		// Removes only the light and fire effects; the frame effect made in SetData is not touched
		// here.
		DestroyEffects ();

        this.gameObject.SetActive(false);
    }

	void MoveCradToCenter()
	{
		GetComponent<TweenPosition>().enabled = false;
		transform.localPosition = new Vector3(0, 0, 0);
	}

    /// <summary>
    /// Public so a caller can jump straight to the final face; it also re-centres the card and
    /// reactivates it in case it was hidden.
    /// </summary>
    public void ShowCardResult()
    {
		MoveCradToCenter ();
        this.m_EquipSpriteObject.SetActive(true);
        this.gameObject.SetActive(true);
        ShowRanks();
    }

	public void DestroyEffects()
	{
		if (LightEffectObject!=null)
		{
			DestroyImmediate(LightEffectObject);
		}
		if (FireEffectObject!=null)
		{
			DestroyImmediate(FireEffectObject);
		}
	}

    private void ShowRanks()
    {
        for (int i = 0; i < this.m_RankStar.Length; i++)
        {
            // Lights the first cRank stars and hides the rest; for example, cRank 3 with five
            // stars shows stars 0 to 2 and hides 3 and 4.
            if (i < m_DBEquip.cRank)
            {
                m_RankStar[i].gameObject.SetActive(true);
            }else{
                m_RankStar[i].gameObject.SetActive(false);
            }
        }
    }
}

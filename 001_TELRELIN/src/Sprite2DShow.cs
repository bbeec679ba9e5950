/*
 * Loads a holder prefab and places it. It then instantiates the object at sPath as a child on the
 * holder's layer and caches its SkeletonAnimation for SetAni. SetAni needs SetData to have run
 * first.
 */
using UnityEngine;
using TELRELIN;

public class Sprite2DShow : MonoBehaviour 
{
    private GameObject m_Sprite2DObj;
    [HideInInspector]
    public SkeletonAnimation m_Sprite2DAni;

    public static Sprite2DShow CreateSprite2DShow(Transform sPatent , Vector3 vPos , string sPath)
    {
        Sprite2DShow t_Sprite2DShow = GData.dataLoadManager.LoadUI<Sprite2DShow>( "THSGUIEx/Common/Sprite2DShow" , true);
        t_Sprite2DShow.transform.parent = sPatent;
        t_Sprite2DShow.transform.localPosition = vPos;

        t_Sprite2DShow.SetData(sPath);
        return t_Sprite2DShow;
    }
	
    public void SetData(string sPath)
    {
        m_Sprite2DObj = Instantiate(GData.dataLoadManager.LoadObject(sPath)) as GameObject;   //創造
        m_Sprite2DObj.layer = this.gameObject.layer;
        GameMainObject.InitTransform(this.gameObject.transform, m_Sprite2DObj.transform , Vector3.zero);
        m_Sprite2DAni = m_Sprite2DObj.GetComponent<SkeletonAnimation>();
        // Registers the new object for render queue control.
        RenderQueueController.AddRenderQueueController(m_Sprite2DObj);
    }

    public void SetAni(string sAni , bool bLoop)
    {
        // loop is set first because the AnimationName setter reads it when it starts the
        // animation.
        m_Sprite2DAni.loop = bLoop;
        m_Sprite2DAni.AnimationName = sAni;
    }
}

/*
 * Plays a screen transition. Awake renders the main camera once into a shared 2048x2048 RGB565
 * render texture. Co then shrinks the sprite over 0.3 seconds of real time and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;

// 轉場
public class Switching : MonoBehaviour
{
   public UISprite	m_Sprite;
   public static Switching	g_Instance;

   protected static RenderTexture m_RT;

   public static void CreateSwitching()
   {
      CreateSwitching( true );
   }

   public static void CreateSwitching( bool startco )
   {
      // Only one transition exists at a time; further calls do nothing while g_Instance is set.
      if( g_Instance != null )
         return;

      g_Instance = GData.dataLoadManager.LoadUI<Switching>( "THSGUIEx/Common/Switching" , true );
      g_Instance.transform.parent = GData.m_MainPanel.transform;
      // With startco false, the caller must start Co itself, or the object is never destroyed.
      if( startco )
         g_Instance.StartCoroutine( g_Instance.Co() );
   }

   // Use this for initialization
   void Awake()
   {
      GetComponent<UIPanel>().Refresh();
      
      if( m_RT == null )
      {
         // Static, so it is created once and reused by later transitions, with its old contents
         // discarded before each capture.
         m_RT = new RenderTexture(2048,2048,0,RenderTextureFormat.RGB565);
         m_RT.Create();
      }
      m_RT.DiscardContents();

      RenderTexture.active = m_RT;
      // Captures only when the main camera is active and enabled.
      if( GData.m_CameraMain.gameObject.activeInHierarchy && GData.m_CameraMain.cachedCamera.enabled )
      {
         GData.m_CameraMain.cachedCamera.targetTexture = m_RT;
         GData.m_CameraMain.cachedCamera.Render();
         GData.m_CameraMain.cachedCamera.targetTexture = null;
      }
      RenderTexture.active = null;
   }
   void OnDestroy()
   {
   }

   public IEnumerator Co()
   {
      yield return null;

      float time = Time.realtimeSinceStartup;
      // Uses real time, so timeScale does not affect it. At 0.15 seconds, y and z scale are both
      // 0.5.
      while( Time.realtimeSinceStartup - time < 0.3f )
      {
         m_Sprite.transform.localScale = new Vector3(-1,1-(Time.realtimeSinceStartup-time)/0.3f,(Time.realtimeSinceStartup-time)/0.3f);
         yield return null;
      }
      Destroy( this.gameObject );
   }
}

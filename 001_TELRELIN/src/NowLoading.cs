/*
 * Shows a single shared loading overlay that gives up after a time limit. CreateNowLoading loads
 * the overlay once under the main panel, then on every call resets the limit and the target and
 * reads message entry 201 from the string data. Start records the start time, and Update compares
 * elapsed time with the limit. When the limit passes, the overlay hides itself, closes the loading
 * board and opens an ask window whose two callbacks both run Tip. While g_DontShow is set,
 * creation returns null, so callers must handle a missing overlay.
 */
using UnityEngine;
using TELRELIN;
using GameData = TELRELIN.GameData;

public class NowLoading : MonoBehaviour
{
   public UISprite m_Hime;
   public GameObject m_Block;
   public MonoBehaviour m_Target;
   public float m_JumpDelayTime = 0.2f;
   public float m_JumpTime = 0.1f;
   public bool m_ShowBlock = true;

   private bool m_TimeOut = false;
   private float m_nMaxTime = 0;
   private float m_Start = 0;
   public string m_TimeoutMsg = string.Empty;

   /// <summary>
   /// When true, CreateNowLoading returns null and creates nothing.
   /// </summary>
   public static bool g_DontShow = false;

   static public NowLoading g_Instance = null;

   static public NowLoading CreateNowLoading( float maxtime , MonoBehaviour target = null )
   {
      if( g_DontShow )
         return null;

      // The overlay is loaded only once; later calls reuse it and just replace the limit, the
      // target and the message.
      if( g_Instance == null )
      {
         g_Instance = GData.dataLoadManager.LoadUI<NowLoading>( "THSGUIEx/Common/NowLoading" , true );
         g_Instance.transform.parent = GData.m_MainPanel.transform;
         g_Instance.gameObject.SetActive(true);
      }
      g_Instance.SetMaxTime( maxtime );
      g_Instance.m_Target = target;
      g_Instance.m_TimeoutMsg = GameData._GAMEDATA_<uint,GameData._STRINGDATA_>.GetData(201u).pString;
      return g_Instance;
   }

   static public void DestroyNowLoading()
   {
      if( g_Instance != null )
         Destroy( g_Instance.gameObject );
      // Cleared even when no instance existed, so the next CreateNowLoading loads a fresh overlay.
      g_Instance = null;
   }

   void OnDestroy()
   {
      StopAllCoroutines();
   }
   public void SetMaxTime( float time )
   {
      // MaxValue is stored unchanged, so the elapsed-time check in Update never passes.
      if( time == System.Single.MaxValue )
      {
         m_nMaxTime = time;
         return;
      }

      // m_Start is 0 until Start runs, so the limit counts from Start. Otherwise the limit is
      // extended to run from now: started at t=10, now t=14, time=5 gives 14-10+5=9, so the
      // timeout comes at t=19.
      if( m_Start == 0 )
         m_nMaxTime = time;
      else
         m_nMaxTime = Time.time-m_Start+time;
   }
   // Use this for initialization
   void Start () 
   {
      m_Start = Time.time;
      m_Block.SetActive( m_ShowBlock );

      // Gives each overlay a random animation speed within the range set by Utility.GetRandomInt.
      int random = Utility.GetRandomInt( 5 , 25 );
      UISpriteAnimation ani = m_Hime.GetComponent<UISpriteAnimation>();
      if( ani != null )
      {
         ani.framesPerSecond = random;
      }
   }
   
   // Update is called once per frame
   void Update () 
   {
      // Stops the timeout path from running again once it has fired.
      if( m_TimeOut )
         return;

      if( Time.time-m_Start > m_nMaxTime )
      {
         m_TimeOut = true;
         this.gameObject.SetActive( false );
         if( LoadingBoard.m_Instance != null )
            LoadingBoard.m_Instance.Close();
         CommonAskWnd.CreateCommonAskWnd( string.Empty , m_TimeoutMsg , new CommonAskWnd.Func( Tip ) , new CommonAskWnd.Func( Tip ) );
      }
   }
   bool Tip()
   {
      // OnTimeout is optional on the target, and the target is cleared afterwards so it is
      // notified only once.
      if( m_Target != null )
         m_Target.SendMessage( "OnTimeout" , SendMessageOptions.DontRequireReceiver );
      m_Target = null;
      DestroyNowLoading();
      return true;
   }

   GameData._CONNECTION_ SelectConnectionData()
   {
      GameData._CONNECTION_ select = null;
      int nIndex = 0;
      for(int i=0;;i++)
      {
         GameData._CONNECTION_ data = GameData._GAMEDATA_<uint,GameData._CONNECTION_>.GetByIndex(i);
         if( data == null )
            break;

         switch( GData.g_ServerType )
         {
         case GData.SERVERTYPE.FY:
            {
               if( data.cFY == 0 )
                  continue;
         }
         break;
         case GData.SERVERTYPE.TW_TEST:
            {
               if( data.cTW_TEST == 0 )
                  continue;
         }
         break;
         case GData.SERVERTYPE.TW:
            {
               if( data.cTW == 0 )
                  continue;
         }
         break;
         case GData.SERVERTYPE.JP_TEST:
            {
               if( data.cJP_TEST == 0 )
                  continue;
         }
         break;
         case GData.SERVERTYPE.JP:
            {
               if( data.cJP == 0 )
                  continue;
         }
         break;
         }
         if( nIndex == 0 )
            select = data;
         nIndex++;
      }
      return select;
   }

   bool QuitGame()
   {
      Debug.Log( "QuitGame" );
      if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
         Application.Quit();
      return true;
   }
}

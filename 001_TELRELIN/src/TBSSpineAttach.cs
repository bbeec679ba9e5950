/*
 * On Start, attaches m_sprite to the named Spine slot using the "Spine/SkeletonGhost" shader name.
 * If no sprite is set, it uses a 1x1 transparent one.
 */
using UnityEngine;
using TELRELIN;

public class TBSSpineAttach : MonoBehaviour 
{
   public Sprite m_sprite;
   [SpineSlot]
   public string m_slot;

   void Start () 
   {
      SkeletonRenderer renderer = GetComponent<SkeletonRenderer>();
      if( m_sprite == null )
      {
         Texture2D emptyTexture = new Texture2D( 1 , 1 );
         emptyTexture.SetPixel( 0 , 0 , Color.clear );
         emptyTexture.Apply();
         m_sprite = Sprite.Create( emptyTexture , new Rect( 0 , 0 , 1 , 1 ) , new Vector2( 0.5f , 0.5f ) );
      }
      renderer.skeleton.AttachUnitySprite( m_slot , m_sprite , "Spine/SkeletonGhost");
   }
}

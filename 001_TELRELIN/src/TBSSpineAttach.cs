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
      // Without a sprite an empty one is attached so the slot still gets an attachment.
      if( m_sprite == null )
         m_sprite = new Sprite();
      renderer.skeleton.AttachUnitySprite( m_slot , m_sprite , "Spine/SkeletonGhost");
   }
}

/*
 * Creates a hidden resource icon under a given parent. SetData picks the sprite name from the
 * resource type and then shows the icon.
 */
using UnityEngine;

public class ResourceUnit : MonoBehaviour 
{
   public enum ResourceType : byte
   {
      None,
      Reputation,
      Money,
      Point,
   }

   public UISprite m_IconSprite;

   public static ResourceUnit Create(Transform parentTransform)
   {
      ResourceUnit t_ResourceUnit = GData.dataLoadManager.LoadUI<ResourceUnit> ( "THSGUIEx/Common/ResourceUnit" , true);
      t_ResourceUnit.gameObject.SetActive(false);
      t_ResourceUnit.transform.SetParent(parentTransform);

      return t_ResourceUnit;
   }

   public void SetData(ResourceType resourceType)
   {
      // None leaves the icon hidden. Any unlisted value still shows it, keeping its previous
      // sprite name.
      if (resourceType == ResourceType.None)
         return;

      switch (resourceType)
      {
      case ResourceType.Reputation:
         {
            m_IconSprite.spriteName = "reputation";
         }
         break;
      case ResourceType.Money:
         {
            m_IconSprite.spriteName = "money";
         }
         break;
      case ResourceType.Point:
         {
            m_IconSprite.spriteName = "point";
         }
         break;
      default:
         break;
      }
      gameObject.SetActive(true);
   }
}

using UnityEngine;
using Spine;
using Spine.Unity;

namespace TELRELIN.GameData
{
    /// <summary>
    /// A hero's skin: each row puts one sprite on one slot of the hero's Spine model.
    /// </summary>
    public class _SKIN_ : _GAMEDATA_<_SKIN_>
    {
        public string pHeroID = GetString("hero");
        public string pSlot = GetString("slot");
        public string pSprite = GetString("sprite");

        /// <summary>
        /// Dresses the Spine model under go in the skin rows of the hero; a hero without rows keeps
        /// its model as it is.
        /// </summary>
        public static void ChangeSKIN(GameObject go, string heroID)
        {
            SkeletonRenderer renderer = go.GetComponentInChildren<SkeletonRenderer>();
            if (renderer == null)
            {
                return;
            }

            foreach (_SKIN_ skin in GetDataList())
            {
                if (skin.pHeroID != heroID || renderer.skeleton.FindSlot(skin.pSlot) == null)
                {
                    continue;
                }
                Sprite sprite = GData.dataLoadManager.SpecialLoadObject<Sprite>(skin.pSprite);
                SkeletonExtensions.AttachUnitySprite(renderer.skeleton, skin.pSlot, sprite, "Spine/SkeletonGhost");
            }
        }
    }
}

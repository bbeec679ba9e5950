/*
 * Shows a sprite from an atlas that spins by half turns through a TweenRotation. Creation loads
 * the prefab, places it and calls SetData, which leaves the object hidden if the atlas fails to
 * load. ReSetRotation switches the tween between the first and the second half turn in the stored
 * direction.
 */
using UnityEngine;
using TELRELIN;

public class RotationPicObj : MonoBehaviour 
{
    public UISprite m_Pic;
    public TweenRotation m_TweenRotation;
    private bool m_TurnRight = true;

    public static RotationPicObj CreateRotationPicObj(Transform objParent , Vector3 objPos , string picPath , string picName , float speed , bool bTurnRight = true)
    {
        RotationPicObj t_RotationPicObj = GData.dataLoadManager.LoadUI<RotationPicObj>("THSGUIEx/Common/RotationPicObj" , true);
        t_RotationPicObj.transform.parent = objParent;
        t_RotationPicObj.transform.localPosition = objPos;

        t_RotationPicObj.SetData(picPath , picName , speed , bTurnRight);
        return t_RotationPicObj;
    }

    public void SetData(string picPath , string picName , float speed , bool bTurnRight)
    {
        UIAtlas atlas = GData.dataLoadManager.LoadAtlas(picPath , false);
        if(atlas != null)
        {
            m_Pic.atlas = atlas;
            m_Pic.spriteName = picName;
            m_Pic.MakePixelPerfect();

            m_TurnRight = bTurnRight;
            if (m_TurnRight == false)
            {
                // Negative angles reverse the spin; the from value is left unchanged here.
                m_TweenRotation.to = new Vector3(0 , 0 , -180);
            }

            // speed is the time for a full turn, and each tween covers 180 degrees: with speed 4,
            // each half takes 2 seconds.
            m_TweenRotation.duration = speed / 2;
            this.gameObject.SetActive(true);
        }
    }

    public void ReSetRotation()
    {
        if (m_TurnRight)
        {
            // Alternates the halves. For a right turn, 0→180 is followed by 180→360, and then by
            // 0→180 again.
            if (m_TweenRotation.from.z == 0)
            {
                m_TweenRotation.from = new Vector3(0 , 0 , 180);
                m_TweenRotation.to = new Vector3(0 , 0 , 360);
            }
            else
            {
                m_TweenRotation.from = new Vector3(0 , 0 , 0);
                m_TweenRotation.to = new Vector3(0 , 0 , 180);
            }
        }
        else
        {
            if (m_TweenRotation.from.z == 0)
            {
                m_TweenRotation.from = new Vector3(0 , 0 , -180);
                m_TweenRotation.to = new Vector3(0 , 0 , -360);
            }
            else
            {
                m_TweenRotation.from = new Vector3(0 , 0 , 0);
                m_TweenRotation.to = new Vector3(0 , 0 , -180);
            }
        }
        m_TweenRotation.ResetToPlay(true);
    }
}

/*
 * Loops a tutorial in which a finger touches a weapon icon and drags a copy of it onto a hero. The
 * finger moves up and to the left while a highlight lights near the icon, then the finger and the
 * weapon copy slide right together. The hero plays "dg" and disappears along with the icon, and
 * after a pause both return. Play drives these steps through m_Type, one physics step per pass.
 */
using UnityEngine;
using System.Collections;

public class ExplanationAnimation0105 : MonoBehaviour
{
	public UISprite m_Finger;
	public GameObject m_WeaponIcon;
	public UISprite m_WeaponLight;
	public UISprite m_DragWeapon;
	public GameObject m_HurtedHeroSD;
	public GameObject m_Skill;
	public UISprite m_W;
	public UISprite m_I;
	public UISprite m_N;
	public UISprite m_FireWork;

	public enum Type : byte
	{
		None,
		FingerMove,
		FingerDrag,
		ShowSkill,
		ShowWin,
	}
	Type m_Type;

	/// <summary>
	/// Finger and weapon copy are put back at their start points and the hurt hero and weapon icon
	/// are shown, so the loop starts from the beginning.
	/// </summary>
	void OnEnable()
	{
		m_Finger.transform.localPosition = new Vector3 (0, -230, -15);
		m_DragWeapon.transform.localPosition = new Vector3 (-150, -100, -10);
		m_HurtedHeroSD.SetActive (true);
		m_WeaponIcon.SetActive (true);
		StartCoroutine (Play ());
	}

	IEnumerator Play()
	{
		m_Type = Type.FingerMove;
		while (true)
		{
			switch (m_Type)
			{
			case Type.None:
				break;
			case Type.FingerMove:
				if (m_Finger.isActiveAndEnabled)
				{
					// The finger starts at (0, -230) and moves (-2, 2) per pass. Without rotation
					// or scaling, x and y reach -100 and -130 together after 50 passes, and the
					// highlight appears at x = -60, on the 30th pass.
					if (m_Finger.transform.localPosition.x > -100 && m_Finger.transform.localPosition.y < -130)
					{
						m_Finger.transform.Translate (new Vector3 (-2, 2, 0));
						if (m_Finger.transform.localPosition.x <= -60 && !m_WeaponLight.isActiveAndEnabled)
						{
							m_WeaponLight.gameObject.SetActive (true);
						}
					}
					else if (m_Finger.transform.localPosition.x <= -100 && m_Finger.transform.localPosition.y >= -130)
					{
						m_WeaponLight.gameObject.SetActive (false);
						m_Type = Type.FingerDrag;
					}
				}
				else
				{
					m_Finger.gameObject.SetActive (true);
				}
				break;
			case Type.FingerDrag:
				if (m_DragWeapon.isActiveAndEnabled)
				{
					// At 9 units per pass the finger goes from -100 to exactly 170 in 30 passes,
					// carrying the weapon copy from x = -150 to 120.
					if (m_Finger.transform.localPosition.x < 170)
					{
						m_Finger.transform.Translate (new Vector3 (9, -3, 0));
						m_DragWeapon.transform.Translate (new Vector3 (9, -3, 0));
					}
					else if (m_Finger.transform.localPosition.x >= 170)
					{
						m_Finger.gameObject.SetActive (false);
						m_DragWeapon.gameObject.SetActive (false);
						m_Finger.transform.localPosition = new Vector3 (0, -230, -15);
						m_DragWeapon.transform.localPosition = new Vector3 (-150, -100, -10);
						m_Type = Type.ShowSkill;
					}
				}
				else
				{
					m_DragWeapon.gameObject.SetActive (true);
				}
				break;
			case Type.ShowSkill:
				m_HurtedHeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "dg";
				yield return new WaitForSeconds (1);
				// The animation is set back to "fp" while the hero is hidden, so the hero
				// reappears in that animation when ShowWin shows it again.
				m_HurtedHeroSD.SetActive (false);
				m_HurtedHeroSD.GetComponentInChildren<SkeletonAnimation> ().AnimationName = "fp";
				m_WeaponIcon.SetActive (false);
				m_Type = Type.ShowWin;
				break;
			case Type.ShowWin:
				yield return new WaitForSeconds (1);
				m_HurtedHeroSD.SetActive (true);
				m_WeaponIcon.SetActive (true);
				m_Type = Type.FingerMove;
				break;
			}
			yield return new WaitForFixedUpdate ();
		}
	}
}

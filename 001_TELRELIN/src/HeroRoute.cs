/*
 * Stretches and turns a sprite so that it runs from a given world point to this object's position.
 */
using System;
using UnityEngine;

public class HeroRoute : MonoBehaviour
{
	public UISprite m_MovePic;

	public void SetMovePic(Vector3 vFromPos)
	{
		m_MovePic.transform.position = new Vector3(vFromPos.x, vFromPos.y, base.transform.position.z);
		Vector3 vector = new Vector3(0f, 0f, 0f);
		double num = Math.Sqrt(Math.Pow(base.transform.position.x - m_MovePic.transform.position.x, 2.0) + Math.Pow(base.transform.position.y - m_MovePic.transform.position.y, 2.0));
		// The length has a floor of 64, so a start point only 10 units away still gives a 64-wide
		// sprite.
		if (num < 64.0)
		{
			num = 64.0;
		}
		m_MovePic.width = (int)num;
		float x = base.transform.position.x - m_MovePic.transform.position.x;
		float y = base.transform.position.y - m_MovePic.transform.position.y;
		double num2 = Math.Atan2(y, x);
		// This turns radians into degrees. For example, a start point straight below gives
		// atan2(1,0) = π/2, which is 90° about z.
		double num3 = num2 / 3.1415926535897931 * 180.0;
		vector = new Vector3(0f, 0f, (float)num3);
		m_MovePic.transform.localEulerAngles = vector;
	}
}

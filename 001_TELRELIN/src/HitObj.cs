/*
 * Builds a floating number from digit sprites cloned from m_Source, one per character, then plays
 * a tween toward a random point above. DoneWhenFinish destroys the whole object.
 */
using System;
using UnityEngine;

public class HitObj : MonoBehaviour
{
	public UISprite m_Source;

	public TweenPosition m_TweenPosition;

	public void SetHitObj(bool isCrit, int hurt)
	{
		int num;
		if (isCrit)
		{
			// A crit uses the absolute value, so it shows in yellow digits with no sign, whether
			// it is a hit or a heal.
			int num2 = Mathf.Abs(hurt);
			string text = num2.ToString();
			// Crit digits sit 46 apart and start at -23 per digit. For example, three digits sit
			// at x = -69, -23 and 23.
			num = text.Length * -23;
			for (int i = 0; i < text.Length; i++)
			{
				CloneSprite("yellow_" + text[i], new Vector3((float)(num + 46 * i), 0f, 0f));
			}
		}
		else if (hurt > 0)
		{
			// Positive values that are not crits show in green digits 37 apart, with a plus sign
			// placed 41 left of the first digit.
			string text2 = hurt.ToString();
			num = text2.Length * -18;
			CloneSprite("green_plus", new Vector3((float)(num - 41), 0f, 0f));
			for (int j = 0; j < text2.Length; j++)
			{
				CloneSprite("green_" + text2[j], new Vector3((float)(num + 37 * j), 0f, 0f));
			}
		}
		else
		{
			// Zero and negative values land here and show in red with a minus sign, so zero shows
			// as minus 0.
			int num3 = Mathf.Abs(hurt);
			string text3 = num3.ToString();
			num = text3.Length * -18;
			CloneSprite("red_minus", new Vector3((float)(num - 41), 0f, 0f));
			for (int k = 0; k < text3.Length; k++)
			{
				CloneSprite("red_" + text3[k], new Vector3((float)(num + 37 * k), 0f, 0f));
			}
		}
		// The integer Random.Range excludes its top value, so x runs from -50 to 49.
		m_TweenPosition.to = new Vector3(UnityEngine.Random.Range(-50, 50), 50f, 0f);
		m_TweenPosition.Play(true);
	}

	private void CloneSprite(string picName, Vector3 pos)
	{
		UISprite uISprite = UnityEngine.Object.Instantiate(m_Source) as UISprite;
		uISprite.transform.parent = base.transform;
		uISprite.transform.localPosition = pos;
		uISprite.spriteName = picName;
		uISprite.MakePixelPerfect();
	}

	public void DoneWhenFinish()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}

// Stand-in for NGUI's UIButtonMessage: a button set up in the editor that, on a tap, sends the message
// functionName to the target object (itself when none is set), with the tapped object as argument.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled && !string.IsNullOrEmpty(functionName))
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

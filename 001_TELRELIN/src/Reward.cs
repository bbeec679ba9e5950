/*
 * Pops up a reward icon under tParent at a fixed offset of (110, 110, -50) and destroys it after 5
 * seconds.
 */
using UnityEngine;

public class Reward : MonoBehaviour
{
    public UISprite m_Icon;

    public static Reward g_Instance;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void CreateReward(Transform tParent)
    {
        g_Instance = GData.dataLoadManager.LoadUI<Reward>("THSGUIEx/TownWnd/Reward");
        g_Instance.transform.parent = tParent;
        g_Instance.transform.localPosition = new Vector3(110, 110, -50);
        g_Instance.m_Icon.gameObject.SetActive(true);

        Destroy(g_Instance.gameObject, 5.0f);
    }
}

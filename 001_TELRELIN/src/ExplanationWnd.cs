using System.Collections;
using FY.Helper;
using UnityEngine;

/// <summary>
/// 설명 창.
/// </summary>
public class ExplanationWnd : MonoBehaviour
{
	#region Variable
	/// <summary>
	/// 타입.
	/// </summary>
	public enum ExplanationType : byte
	{
		None,
		Battle,
		Shop,
		Award,
		Stage,
		Hero,
		Weapon,
		Town,
	}

	/// <summary>
	/// 인스턴스.
	/// </summary>
	public static ExplanationWnd m_Instance;

	/// <summary>
	/// 설명파트.
	/// </summary>
	public UILabel m_PartLabel;

	/// <summary>
	/// 페이지제어점 스프라이트.
	/// </summary>
	public UISprite[] m_PagePointSprites;

	/// <summary>
	/// 설명파트 오브젝트.
	/// </summary>
	public GameObject[] m_ExplanationPartObjects;

	/// <summary>
	/// 현재 페이지.
	/// </summary>
	public int m_CurrentPage;

	/// <summary>
	/// 페이지 왼쪽 버튼.
	/// </summary>
	public GameObject m_PageLeftButton;

	/// <summary>
	/// 페이지 오른쪽 버튼.
	/// </summary>
	public GameObject m_PageRightButton;

	/// <summary>
	/// 마스크 오브젝트.
	/// </summary>
	public GameObject m_MaskObject;

	/// <summary>
	/// 설명 타입.
	/// </summary>
	ExplanationType m_ExplanationType;

	/// <summary>
	/// 마스크오브젝트 이외 부모.
	/// </summary>
	public GameObject m_OtherObjs;
	#endregion

	#region Function
	/// <summary>
	/// 설명 창 생성.
	/// </summary>
	/// <returns>설명 창.</returns>
	/// <param name="parentTransform">부모 트랜스폼.</param>
	/// <param name="ExplanationType">설명 타입.</param>
	public static ExplanationWnd Create(Transform parentTransform, ExplanationType ExplanationType)
	{
		// Only one window is kept; a new Create replaces the old one.
		if (m_Instance != null)
			Destroy(m_Instance.gameObject);

		// The prefab path is built from the type name, so each enum value needs a matching prefab
		// such as "BattleExplanationWnd".
		m_Instance = GData.dataLoadManager.LoadUI<ExplanationWnd>("THSGUIEx/HelpWnd/" + ExplanationType.ToString() + "ExplanationWnd", true);
		m_Instance.transform.parent = parentTransform;
		m_Instance.gameObject.transform.localPosition = Vector3.zero;
		// The type is set here after loading, before Start runs Init, so the first ChangePage
		// already uses it for its text.
		m_Instance.m_ExplanationType = ExplanationType;

		return m_Instance;
	}

	/// <summary>
	/// 시작시.
	/// </summary>
	void Awake()
	{
		// The open effect starts in Awake so the window is shrunk and clear before it is first
		// drawn.
		StartCoroutine(ShowDialogEffect());
	}

	/// <summary>
	/// 시작.
	/// </summary>
	void Start()
	{
		Init();
	}

	/// <summary>
	/// 초기화.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < m_PagePointSprites.Length; i++)
		{
			// Each page dot is told its own index, so the order of dots in the array sets the page
			// order.
			m_PagePointSprites[i].GetComponent<PagePoint>().m_Index = i;
		}

		// Page 0 is both the current and the new page, so the first ChangePage just turns it on.
		m_CurrentPage = 0;
		ChangePage(m_CurrentPage);

		UIEventListener.Get(m_PageLeftButton).onClick = delegate(GameObject button)
		{
			PageLeft();
		};

		UIEventListener.Get(m_PageRightButton).onClick = delegate(GameObject button)
		{
			PageRight();
		};

		UIEventListener.Get(m_MaskObject).onClick = delegate(GameObject button)
		{
			Close();
		};
	}

	/// <summary>
	/// 페이지 왼쪽.
	/// </summary>
	void PageLeft()
	{
		ChangePage(m_CurrentPage - 1);
	}

	/// <summary>
	/// 페이지 오른쪽.
	/// </summary>
	void PageRight()
	{
		ChangePage(m_CurrentPage + 1);
	}

	/// <summary>
	/// 페이지 변경.
	/// </summary>
	/// <param name="nPageNumber">페이지 변경 번호.</param>
	public void ChangePage(int nPageNumber)
	{
		// Out-of-range numbers are ignored, so the arrows cannot move past the first or last page;
		// the dot array sets the page count.
		if (nPageNumber < 0 || nPageNumber > m_PagePointSprites.Length - 1)
			return;

		m_PagePointSprites[m_CurrentPage].spriteName = "point_normal";
		m_ExplanationPartObjects[m_CurrentPage].SetActive(false);

		m_CurrentPage = nPageNumber;

		m_PagePointSprites[m_CurrentPage].spriteName = "point_selected";
		m_ExplanationPartObjects[m_CurrentPage].SetActive(true);

		// The text id is 5001 + type × 100 + page; for Shop (2) on page 1 that is 5202.
		m_PartLabel.text = TELRELIN.GameData._STRINGDATA_.GetString(5001u + (byte)m_ExplanationType * 100u + (uint)m_CurrentPage);

		if (m_CurrentPage == 0)
			m_PageLeftButton.SetActive(false);
		else if (!m_PageLeftButton.activeSelf)
			m_PageLeftButton.SetActive(true);

		// With a single page both arrows are hidden.
		if (m_CurrentPage == m_PagePointSprites.Length - 1)
			m_PageRightButton.SetActive(false);
		else if (!m_PageRightButton.activeSelf)
			m_PageRightButton.SetActive(true); 
	}

	/// <summary>
	/// 창 종료.
	/// </summary>
	void Close()
	{
		// The static instance is closed, which is this window whenever it was made by Create.
		if (m_Instance != null)
			DestroyImmediate(m_Instance.gameObject);
	}

	/// <summary>
	/// Dialog 표시 효과.
	/// </summary>
	/// <returns>코루틴.</returns>
	IEnumerator ShowDialogEffect()
	{
		m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		UIPanel th = m_OtherObjs.GetComponent<UIPanel>();
		th.alpha = 0f;
		// Scale and alpha go up by 0.1 a frame from 0.1 and 0, about ten frames; float sums can be
		// slightly off, so the scale is set to exactly 1 afterwards.
		while (th.alpha < 1f)
		{
			m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0);
			th.alpha += 0.1f;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		m_OtherObjs.transform.localScale = new Vector3(1f, 1f, 1f);
		yield break;
	}
	#endregion
}

/*
 * Shows two long text blocks in fixed pages of 77 characters each, one in m_Agree1 and one in
 * m_Agree2, with up and down methods that step a page counter. Start builds the first text from
 * m_AgreeC and the second from m_AgreeA followed by m_AgreeB, then shows the opening 77 characters
 * of each. Each counter is a page index, so a page starts at counter times 77.
 */
using UnityEngine;

public class AgreeControl : MonoBehaviour {

    public UILabel m_Agree1;
    public UILabel m_Agree2;
    public UILabel m_AgreeA;
    public UILabel m_AgreeB;
    public UILabel m_AgreeC;
    int m_Count1;
    int m_Count2;
    string m_AgreeLabel1 = string.Empty;
    string m_AgreeLabel2 = string.Empty;

	// Use this for initialization
	void Start () {
        m_AgreeLabel1 = m_AgreeC.text;
        m_AgreeLabel2 = m_AgreeA.text + m_AgreeB.text;
        m_Agree1.text = m_AgreeLabel1.Substring(m_Count1, 77);
        m_Agree2.text = m_AgreeLabel2.Substring(m_Count2, 77);
	}
	
    void Agree1Up()
    {
        // The first page is the top, so stepping up from page 0 does nothing.
        if (m_Count1 == 0) return;

        m_Count1--;

        int length = m_Count1 * 77 + 77;

        if (length > m_AgreeLabel1.Length)
            length = m_AgreeLabel1.Length - (m_Count1 * 77);
        else
            length = 77;

        m_Agree1.text = m_AgreeLabel1.Substring(m_Count1 * 77, length);
    }

    void Agree1Down()
    {
        // Blocks a step to a page starting past the end. With 200 characters, page 1 shows 77 to
        // 153, page 2 shows the last 46, and a further step returns here.
        if ((m_Count1 + 1) * 77  > m_AgreeLabel1.Length) return;

        m_Count1++;

        int length = m_Count1 * 77 + 77;

        if (length > m_AgreeLabel1.Length)
            length = m_AgreeLabel1.Length - (m_Count1 * 77);
        else
            length = 77;

        m_Agree1.text = m_AgreeLabel1.Substring(m_Count1 * 77, length);
    }

    void Agree2Up()
    {
        if (m_Count2 == 0) return;

        m_Count2--;

        int length = m_Count2 * 77 + 77;

        if (length > m_AgreeLabel2.Length)
            length = m_AgreeLabel2.Length - (m_Count2 * 77);
        else
            length = 77;

        m_Agree2.text = m_AgreeLabel2.Substring(m_Count2 * 77, length);
    }

    void Agree2Down()
    {
        if ((m_Count2 + 1) * 77 > m_AgreeLabel2.Length) return;

        m_Count2++;

        int length = m_Count2 * 77 + 77;

        if (length > m_AgreeLabel2.Length)
            length = m_AgreeLabel2.Length - (m_Count2 * 77);
        else
            length = 77;

        m_Agree2.text = m_AgreeLabel2.Substring(m_Count2 * 77, length);
    }
}

/*
 * Scripts the first login of a new account through character creation, then logs in again and
 * checks that the account goes straight to its home screen.
 */
using Xunit;

/// <summary>Jobs 1 and 2: create a character, then log in again as the same account.</summary>
[Collection("jobs")]
public class LoginJobTests
{
    readonly JobFixture m_Jobs;
    public LoginJobTests(JobFixture jobs) { m_Jobs = jobs; }

    [Fact]
    public void CreateCharacterThenLogInAgain()
    {
        string account = JobFixture.NewAccount("login");
        // The first start, with an empty name, is refused; its dialog is closed before the name
        // Lina is typed.
        string first = m_Jobs.Host(account, "wait 3\nclick m_StartBtn\nwait 5\nscreen\ntype m_nameLabel\nclick m_StartBtn\nwait 1\nscreen\n"
            + "click m_Buttons0\ntype m_nameLabel Lina\nclick m_StartBtn\nwait 8\nscreen\n");
        Assert.Contains("window CreateCharacterWnd", first);
        Assert.Contains("A name needs 1 to 8 characters.", first);
        Assert.Contains("label m_MainName: Lina", first);
        Assert.Contains("label m_MainAP: 30/30", first);

        string again = m_Jobs.Host(account, "wait 3\nclick m_StartBtn\nwait 8\nscreen\n");
        // The second login must skip character creation.
        Assert.DoesNotContain("CreateCharacterWnd", again);
        Assert.Contains("label m_MainName: Lina", again);
    }
}

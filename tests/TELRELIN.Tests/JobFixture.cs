using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs run as a player runs them: the server stand-in in this process at the setting's port,
/// and the host (the program's start) as its own process, fed a script of commands.
/// </summary>
public sealed class JobFixture : IDisposable
{
    readonly GameServer.Server m_Server = GameServer.Server.Start();
    static int s_Count;

    /// <summary>A fresh account id for each run, so players of different tests never meet.</summary>
    public static string NewAccount(string job) { return job + "_" + Environment.ProcessId + "_" + (++s_Count); }

    /// <summary>Runs the host with the account's sign-in and the script (and a setting "NAME=value" of its environment); returns what it printed.</summary>
    public string Host(string account, string script, string setting = null)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.Environment["TELRELIN_ACCOUNT"] = account;
        if (setting != null) info.Environment[setting.Split('=')[0]] = setting.Split('=')[1];
        using (var p = Process.Start(info))
        {
            p.ErrorDataReceived += (s, e) => { };
            p.BeginErrorReadLine();
            p.StandardInput.Write(script.Replace("\r", "") + "\nquit\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            string log = Environment.GetEnvironmentVariable("TELRELIN_JOB_LOG");
            if (!string.IsNullOrEmpty(log)) File.WriteAllText(Path.Combine(log, account + ".txt"), output);
            return output;
        }
    }

    /// <summary>The lines that create a character named <paramref name="name"/> from the title screen.</summary>
    public static string CreateCharacter(string name)
    {
        return "wait 3\nclick m_StartBtn\nwait 5\ntype m_nameLabel " + name + "\nclick m_StartBtn\nwait 8\n";
    }

    public void Dispose() { m_Server.Stop(); }
}

[CollectionDefinition("jobs")]
public class JobCollection : ICollectionFixture<JobFixture> { }

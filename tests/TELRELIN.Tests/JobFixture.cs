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

    /// <summary>Runs the host with the account's sign-in and the script (and a setting "NAME=value" of its environment), then
    /// the lines that <paramref name="then"/> gives once it returns; returns what it printed and the exceptions it logged.</summary>
    public string Host(string account, string script, string setting = null, Func<string> then = null)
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
            var errors = new System.Text.StringBuilder();
            p.ErrorDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("Exception: ")) lock (errors) errors.AppendLine(e.Data); };
            p.BeginErrorReadLine();
            p.StandardInput.Write(script.Replace("\r", "") + "\n");
            p.StandardInput.Flush();
            p.StandardInput.Write((then != null ? then() : "") + "\nquit\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            output += errors.ToString();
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

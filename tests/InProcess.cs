/*
 * Runs the game host's Program.Run inside the test process, feeding it a queued script in which
 * each string is a command line and each Action runs between two lines. Game.Play points the host
 * at a test server and a prefs file through environment variables and captures every printed line,
 * then restores both. The Until actions advance frames until a condition on the game's singletons
 * holds. The tests use these helpers to reach state that command lines alone cannot. One test
 * rewrites a private field by reflection, as a memory editor would. The other sets a reward's size
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in this collection run one at a time because Game.Play changes process-wide environment
/// variables and the static EngineHost.Output, which runs in parallel would overwrite for each
/// other.
/// </summary>
[CollectionDefinition("in-process", DisableParallelization = true)]
public class InProcessCollection { }

/// <summary>The host's Program.Run in this process: each script item is a command line, or an action run between two lines.</summary>
public static class Game
{
    /// <summary>
    /// On Unix, Environment.SetEnvironmentVariable changes only the runtime's own copy, which
    /// native code such as OpenSSL does not read, so the variable is set through libc; overwrite 1
    /// replaces any value already there.
    /// </summary>
    [DllImport("libc")] static extern int setenv(string name, string value, int overwrite);

    /// <summary>OpenSSL reads SSL_CERT_FILE from the process's own environment, once: trust the stand-in server's CA as the started host does.</summary>
    [ModuleInitializer]
    internal static void TrustTheServerCa() => setenv("SSL_CERT_FILE", Kit.CaFile, 1);

    /// <summary>
    /// Feeds Program.Run one line per ReadLine call, so each queued Action runs at its place in the
    /// script, after the lines before it have been handled.
    /// </summary>
    sealed class Script : TextReader
    {
        readonly Queue<object> items;
        public Script(object[] items) { this.items = new Queue<object>(items); }
        /// <summary>
        /// Actions are run and skipped, and the first string is returned. Any other item type fails
        /// the cast, so nested object arrays must be flattened with Concat first. At the end of the
        /// queue it returns null, the TextReader end-of-input value.
        /// </summary>
        public override string ReadLine()
        {
            while (items.Count > 0)
            {
                var item = items.Dequeue();
                if (item is Action a) a(); else return (string)item;
            }
            return null;
        }
    }

    /// <summary>
    /// The old values are read before any are set, so the finally block can put them back. A
    /// variable that was unset comes back as null, and setting null removes it again. The host's
    /// output callback is swapped the same way. An exception in Program.Run, such as an Until
    /// timeout, still restores both, then propagates.
    /// </summary>
    public static string Play(int port, string prefs, params object[] script)
    {
        var env = new[] { ("PLAYERPREFS_FILE", prefs), ("GAME_SERVER", "127.0.0.1:" + port) };
        var saved = Array.ConvertAll(env, e => Environment.GetEnvironmentVariable(e.Item1));
        var output = EngineHost.Output;
        var lines = new List<string>();
        foreach (var (k, v) in env) Environment.SetEnvironmentVariable(k, v);
        // Lines are added under a lock, so a line printed from another thread cannot race the
        // list.
        EngineHost.Output = s => { lock (lines) lines.Add(s); };
        try { Program.Run(new Script(script)); }
        finally
        {
            EngineHost.Output = output;
            for (int i = 0; i < env.Length; i++) Environment.SetEnvironmentVariable(env[i].Item1, saved[i]);
        }
        // The captured lines are joined with "\n", the separator that the Printed helpers and the
        // assertions search across.
        lock (lines) return string.Join("\n", lines);
    }

    /// <summary>Runs frames until done, then one more so that the screen follows (at most 30 s).</summary>
    public static Action Until(Func<bool> done, string what) => () =>
    {
        // The condition is checked before each frame, so an action whose condition already holds
        // runs no real-time frames and only the final 1/60 s frame. The 30 s limit is wall-clock
        // time, not game time. Going past it throws a TimeoutException carrying the label.
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > 30) throw new TimeoutException(what);
            EngineHost.RunRealTime(0.05f);
        }
        EngineHost.Frame(1 / 60f);
    };

    /// <summary>
    /// These are static readonly but reusable, because each run of the action starts its own
    /// Stopwatch.
    /// </summary>
    public static readonly Action Started = Until(() => EngineHost.ActiveSceneName == "game", "game scene");
    public static readonly Action Loaded = Until(() => EngineHost.ActiveSceneName == "game" && RandomValuesMgr.Instance.IsValuesOK()
        && !FaucetMgr.Instance.IsFaucetConnectionInProgress(), "prize table and user check");
    public static readonly Action SpinEnded = Until(() => RouletteMgr.Instance.State == RouletteState.Reward, "end of spin");
    public static readonly Action Transferred = Until(() => UIRewardScreen.Instance.isActiveAndEnabled && UIRewardScreen.Instance.State == RewardScreenState.Success, "transfer");

    /// <summary>Sets the current reward the way a spin does.</summary>
    public static Action Reward(double satoshis) => () => MyProfile.Instance.SetCurrency(satoshis);

    /// <summary>Close the last claim's celebration, spin, claim a reward of this size, tap the reward screen and show.</summary>
    public static object[] Claim(double satoshis) =>
        new object[] { "tap JackpotCloseButton", "tap BigWinCloseButton", "tap FreeSpinButton", SpinEnded, Reward(satoshis),
                       "tap ClaimButton", Transferred, "tap RewardScreen", "show" };

    /// <summary>A PlayerPrefs file: the email (if any) and other strings, and ints, as JSON members.</summary>
    public static string Prefs(string email, string ints = "", string strings = "")
    {
        if (email != null) strings = "\"email\":\"" + email + "\"" + (strings.Length > 0 ? "," : "") + strings;
        return Kit.Prefs(ints, strings);
    }

    public static object[] Concat(params object[] parts)
    {
        var all = new List<object>();
        // Flattens one level only: each object[] argument is spread into the result, while strings
        // and Actions are added as they are. For example, Concat("wait 0", Game.Claim(1200)) gives
        // 1 + 9 = 10 items.
        foreach (var p in parts) if (p is object[] a) all.AddRange(a); else all.Add(p);
        return all.ToArray();
    }
}

[Collection("in-process")]
public class InProcess
{
    [Fact]
    public void TamperingAtRunTimeFlagsTheProfileAndBlocksClaims()
    {
        using var server = new Server();
        var prefs = Game.Prefs("cheat@x.example");
        var output = Game.Play(server.Port, prefs, "wait 0", Game.Loaded, "tap PrizesButton", "tap FreeSpinButton", Game.SpinEnded,
            (Action)(() =>
            {
                // A memory editor raising the current reward: the obscured double's value changes, its check copy does not.
                var field = typeof(MyProfile).GetField("currency", BindingFlags.Instance | BindingFlags.NonPublic);
                // GetValue returns a boxed copy of the struct. The value is changed inside that
                // box and written back with SetValue, because changing a copy alone would leave
                // the profile untouched.
                object box = field.GetValue(MyProfile.Instance);
                box.GetType().GetField("value", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(box, 1e6);
                field.SetValue(MyProfile.Instance, box);
            }),
            "wait 0.2", "show", "tap AntiCheatOKButton", "show", "tap ClaimButton", "wait 1", "show");
        var shows = Printed.Shows(output);
        Assert.Contains("[analytics] OnObscuredTypeCheatingDetected", output);
        Assert.Matches("\"cheater\": 1", File.ReadAllText(prefs));
        Assert.True(Printed.On(shows[0], "AntiCheatScreen"));
        Assert.False(Printed.On(shows[1], "AntiCheatScreen"));
        Assert.True(Printed.On(shows[1], "ClaimButton"), "the reward stays claimable on screen");
        var claim = Printed.After(output, "tap ClaimButton");
        // No line starting with a bracketed tag, such as analytics, sound or URL output, may
        // follow the claim tap. The tap must produce nothing at all.
        Assert.DoesNotContain("[", claim);
        Assert.DoesNotContain("Payment", output);
        Assert.False(Printed.On(shows[2], "RewardScreen") || Printed.On(shows[2], "SignInScreen"));
    }

    [Fact]
    public void RateMeAfterABigTransferAndSomeClaims()
    {
        // The profile starts at 3 claims, so the first Claim is the 4th, as the OnRateOK count of
        // 4 shows. A 1,200-satoshi transfer is expected to bring up the rate screen.
        using var server = new Server();
        var ok = Game.Play(server.Port, Game.Prefs("rate@x.example", "\"claimCount\":3"), Game.Concat("wait 0", Game.Loaded, "tap PrizesButton",
            Game.Claim(1200), "tap RateOKButton", Game.Claim(5000)));
        var okShows = Printed.Shows(ok);
        Assert.True(Printed.On(okShows[0], "RateScreen"));
        Assert.Contains("[url] market://details?id=com.example.gatcha", Printed.After(ok, "tap RateOKButton"));
        Assert.Contains("[analytics] OnRateOK ClaimCount:4", ok);
        Assert.False(Printed.On(okShows[1], "RateScreen"), "shown once only");

        // This second run uses a fresh prefs file, so it starts again at 3 claims. Its claims 4
        // (1,199) and 5 (1,200) lead to the count of 5 on cancel, and the shown flag is saved to
        // the file.
        var prefs = Game.Prefs("rate@x.example", "\"claimCount\":3");
        var cancel = Game.Play(server.Port, prefs, Game.Concat("wait 0", Game.Loaded, "tap PrizesButton", Game.Claim(1199), Game.Claim(1200), "tap RateCancelButton"));
        var cancelShows = Printed.Shows(cancel);
        Assert.False(Printed.On(cancelShows[0], "RateScreen"), "1,199 satoshis are not enough");
        Assert.True(Printed.On(cancelShows[1], "RateScreen"));
        Assert.Contains("[analytics] OnRateCANCEL ClaimCount:5", cancel);
        Assert.DoesNotContain("[url]", cancel);
        Assert.Matches("\"ratePopupShown\": 1", File.ReadAllText(prefs));
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using UnityEngine;
using Xunit;

/// <summary>Reads the host's output: the commands, what each `show` printed and the events between shows.</summary>
public static class Printed
{
    /// <summary>
    /// The part before the first prompt is dropped; in every other part the first line is the
    /// command and the rest is what it printed, with empty text when nothing follows. Example:
    /// "boot\n&gt; show\n[screen] A\n&gt; quit" gives ("show", "[screen] A") and ("quit", "").
    /// </summary>
    public static List<(string Cmd, string Text)> Steps(string output) =>
        output.Replace("\r", "").Split("\n> ").Skip(1).Select(s => { int nl = s.IndexOf('\n'); return nl < 0 ? (s, "") : (s[..nl], s[(nl + 1)..]); }).ToList();

    /// <summary>
    /// Order is kept, so index n is the n-th show of the script, counting from zero.
    /// </summary>
    public static List<string> Shows(string output) => Steps(output).Where(s => s.Cmd == "show").Select(s => s.Text).ToList();

    /// <summary>Everything but the screen printed before show number n (after show n-1).</summary>
    public static string Events(string output, int n) =>
        string.Join("\n", output.Replace("\r", "").Split("\n> show\n").ElementAt(n).Split('\n').Where(l => !l.StartsWith("[screen]")));

    /// <summary>
    /// Text printed after the n-th use of the command, counting from zero; ElementAt throws when
    /// the command ran fewer times.
    /// </summary>
    public static string After(string output, string command, int n = 0) => Steps(output).Where(s => s.Cmd == command).ElementAt(n).Text;

    /// <summary>
    /// Matches "[screen]", the indent spaces, the exact escaped name and then " |" or the line end,
    /// so asking for "ClaimButton" does not hit "ClaimButtonText"; null when no such line.
    /// </summary>
    public static string Line(string screen, string name) =>
        screen.Split('\n').FirstOrDefault(l => Regex.IsMatch(l, @"^\[screen\] +" + Regex.Escape(name) + @"( \||$)"));

    public static bool On(string screen, string name) => Line(screen, name) != null;

    /// <summary>
    /// The first quoted value after Text or TMP on the object's line, or an empty string when the
    /// line or the value is missing.
    /// </summary>
    public static string Text(string screen, string name) => Regex.Match(Line(screen, name) ?? "", "(?:Text|TMP) \"([^\"]*)\"").Groups[1].Value;

    /// <summary>
    /// NumberStyles.Number allows thousands separators, so "5,000" reads as 5000; an empty text
    /// throws.
    /// </summary>
    public static double Number(string screen, string name) => double.Parse(Text(screen, name), NumberStyles.Number, CultureInfo.InvariantCulture);
}

/// <summary>The rules and error paths the jobs rest on, through the host (a subprocess) against the stand-in server.</summary>
public class Rules
{
    const string Launch = "wait 7.5\n"; // splash, then the prize table: the prizes panel opens by itself

    /// <summary>Payments straight to the server, as another player or device would make them.</summary>
    static void Pay(Server server, string user, string device, int amount, int times = 1)
    {
        using var http = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (_, _, _, _) => true });
        for (int i = 0; i < times; i++)
        {
            // Each payment gets a new unique_id; the amount is written with the invariant culture
            // so the signed text matches what is sent.
            string id = Guid.NewGuid().ToString("N"), a = amount.ToString(CultureInfo.InvariantCulture);
            // Lowercase hex MD5 of each field name followed by its value in this order, with
            // Const.f_serutangis appended; another order or casing gives another hash.
            string sig = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes("user" + user + "amount" + a + "device_id" + device + "unique_id" + id + Const.f_serutangis)));
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["user"] = user, ["amount"] = a, ["device_id"] = device, ["unique_id"] = id, ["signature"] = sig });
            // Blocks on the reply and fails the test unless the body holds success "1".
            Assert.Contains("\"success\":\"1\"", http.PostAsync("https://127.0.0.1:" + server.Port + "/faas/Payment", form).Result.Content.ReadAsStringAsync().Result);
        }
    }

    [Fact]
    public async Task FaucetMgr_BlacklistBlocks_NoTicketLeftMeansNoAutoClaimAndAnswersSuccess0()
    {
        // Only this address is blacklisted, so the second player below is unaffected.
        using var server = new Server("--blacklist", "black@x.example");
        // Five payments of 10 under this machine's device id, made by another user.
        Pay(server, "other@x.example", SystemInfo.deviceUniqueIdentifier, 10, 5); // this device has no ticket left
        // The blacklisted run goes on another task so both hosts play against the same server at
        // once.
        var black = Task.Run(() => Kit.Play(server, Launch + "key escape\nkey escape\ntap FreeSpinButton\nshow", Game.Prefs("black@x.example")));
        var none = Kit.Play(server, Launch + "tap PrizesButton\ntap FreeSpinButton\nwait 2.5\ntap ClaimButton\ntype EmailField none@x.example\n" +
                                "tap SignInOKButton\nwait 1.5\nshow\ntap ClaimButton\nwait 1.5\nshow");

        // Blacklisted: the faucet is blocked, a spin only shows the last error again.
        var b = await black;
        Assert.Contains("[analytics] OnCheckUser_Fail amount:0 error:ERROR_USER_BLACKLISTED", b);
        Assert.DoesNotContain("GatchaActivate", Printed.After(b, "tap FreeSpinButton"));
        Assert.Equal("Please use a different email", Printed.Text(Printed.Shows(b)[0], "FaucetFailErrorText"));

        // Signed in at the claim: the check finds no ticket (and a lock), so no claim follows the login.
        var s = Printed.Shows(none);
        // Event index 0 is everything printed before the first show, so the login's check must
        // already have answered.
        Assert.Contains("[analytics] OnCheckUser_Success", Printed.Events(none, 0));
        Assert.DoesNotContain("OnClaimReward", Printed.Events(none, 0));
        Assert.True(Printed.On(s[0], "LockedScreen"));
        Assert.False(Printed.On(s[0], "FaucetFailScreen"));
        // A claim anyway: the server answers success "0", the figures are synched and the error shown.
        Assert.Contains("[analytics] OnPayment_Fail amount:", Printed.Events(none, 1));
        // The second show follows the claim tapped anyway.
        Assert.Equal("Error: ERROR_NO_TICKETS", Printed.Text(s[1], "FaucetFailErrorText"));
        Assert.Equal("CLAIMS LEFT 0/5", Printed.Text(s[1], "ClaimsLeftText"));
    }

    [Fact]
    public void SanityCheckMgr_ComparesVersionsAsNumbers()
    {
        // The app is 1.3. "1.10" reads as the number 1.1: no update asked, as for a lower or the same version.
        Parallel.ForEach(new[] { "1.10", "1.2", "1.3" }, version =>
        {
            // Each version gets its own server on its own port, so the three cases can run side by
            // side.
            using var server = new Server("--version", version);
            var shows = Printed.Shows(Kit.Play(server, Launch + "show"));
            Assert.True(Printed.On(shows[0], "FreeSpinButton"));
            // The version is the failure message, naming the case that asked for an update.
            Assert.False(Printed.On(shows[0], "NewVersionScreen"), version);
        });
    }

    [Fact]
    public void RouletteMgr_SecondDoubleOrNothingIsTheLast()
    {
        // The first try's outcomes are the double-or-nothing job's; after a won first try, the video try plays x4
        // or x0 and ends the tries.
        using var server = new Server();
        // One round: a spin, a double-or-nothing try, then the video try, with waits for each
        // animation before the show.
        const string round = "tap FreeSpinButton\nwait 2.5\ntap DoubleOrNothingButton\nwait 1.3\ntap VideoDONButton\nwait 1.3\nshow\n";
        var o = Kit.Play(server, Launch + "tap PrizesButton\n" + round + round + round);
        var s = Printed.Shows(o);
        // Three rounds, each checked against the events printed before its own show.
        for (int r = 0; r < 3; r++)
        {
            var events = Printed.Events(o, r);
            // A round is only checked when its first try played x2; other outcomes are left to
            // another job.
            if (!events.Contains("[sound] DoN_x2")) continue;
            double prize = double.Parse(Regex.Match(events, @"OnEndSpinRoulette Reward:(\d+)").Groups[1].Value, CultureInfo.InvariantCulture);
            bool won = events.Contains("[sound] DoN_x4");
            // A lost video try must still have played x0 after the x2.
            Assert.True(won || Regex.IsMatch(events, @"DoN_x2(.|\n)*DoN_x0"));
            Assert.Equal(won ? "x4" : "x0", Printed.Text(s[r], "DONResultText"));
            // Example: a spin reward of 100 shows 400 after x4 and 0 after x0.
            Assert.Equal(won ? 4 * prize : 0, Printed.Number(s[r], "RewardText"));
            Assert.Contains("Button [off]", Printed.Line(s[r], "DoubleOrNothingButton"));
            Assert.False(Printed.On(s[r], "VideoDONButton") || Printed.On(s[r], "DONCTAText"));
        }
    }

    [Fact]
    public void UIListener_ClosesSignInThenPrizesThenThePendingReward_ASpinDropsTheAutoClaim()
    {
        using var server = new Server();
        // The first three escapes are each followed by a show, to see which layer closed; the last
        // waits 0.1 s so the wheel can settle back to idle.
        var o = Kit.Play(server, Launch + "tap PrizesButton\ntap FreeSpinButton\nwait 2.5\ntap PrizesButton\ntap ClaimButton\nshow\n" +
            "key escape\nshow\nkey escape\nshow\nkey escape\nwait 0.1\nshow\n" +
            "tap FreeSpinButton\nwait 2.5\ntap ClaimButton\ntap SignInCancelButton\ntap FreeSpinButton\nwait 2.5\n" +
            "tap LoginButton\ntype EmailField auto@x.example\ntap SignInOKButton\nwait 1.5\nshow");
        var s = Printed.Shows(o);
        // The claim opened the sign-in screen over the prizes panel.
        Assert.True(Printed.On(s[0], "SignInScreen"));
        Assert.Contains("ShowPrizes", Printed.Line(s[0], "PrizesPanel"));
        Assert.False(Printed.On(s[1], "SignInScreen"));
        Assert.Contains("ShowPrizes", Printed.Line(s[1], "PrizesPanel"));
        // The second escape closed the prizes panel while the pending reward stayed.
        Assert.DoesNotContain("ShowPrizes", Printed.Line(s[2], "PrizesPanel"));
        Assert.True(Printed.On(s[2], "ClaimButton"));
        // Nothing open but a reward: the wheel goes back to idle instead of asking to quit.
        Assert.False(Printed.On(s[3], "ClaimButton") || Printed.On(s[3], "QuitScreen"));
        Assert.True(Printed.On(s[3], "BottomButtons"));

        // A claim asked for a login, then a spin: the login that follows claims nothing.
        Assert.Contains("[analytics] OnCheckUser_Success", Printed.Events(o, 4));
        // Checked over the whole output, not just one event block: no claim was sent at any point.
        Assert.DoesNotContain("OnClaimReward", o);
        Assert.False(Printed.On(s[4], "RewardScreen"));
        Assert.True(Printed.On(s[4], "ClaimButton"));
    }

    [Fact]
    public void Frenzy_DoublesEveryPrize_TheNextClaimEmptiesTheMeter()
    {
        // The claim job reaches frenzy and checks one draw; 20, 100, 500 and 1,000 are table prizes too, so one
        // draw misses a dropped multiplier 4 times in 10. Four draws miss it 3 times in 100.
        using var server = new Server();
        // The prefs start the meter at 10; four spins then one claim.
        var o = Kit.Play(server, Launch + "tap PrizesButton\n" + string.Concat(Enumerable.Repeat("tap FreeSpinButton\nwait 2.3\n", 4)) +
                             "tap ClaimButton\nwait 1.5\nshow", Game.Prefs("lucky@x.example", "\"luckyMeter\":10"));
        // Every prize the spins reported, in order.
        var prizes = Regex.Matches(o, @"OnEndSpinRoulette Reward:(\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
        Assert.Equal(4, prizes.Count);
        // The table prizes and their doubles; the claim job's own check is done over four draws.
        Assert.All(prizes, p => Assert.Contains(p, new[] { 20, 40, 100, 200, 500, 1000, 2000, 10000 }));
        var s = Printed.Shows(o)[0];
        // After the claim the meter is empty and the normal decor is back.
        Assert.Equal("SPIN TO INCREASE LUCKY METER", Printed.Text(s, "LuckyMeterPercText"));
        Assert.True(Printed.On(s, "NormalDecor"));
        Assert.False(Printed.On(s, "FrenzyDecor"));
    }

    [Fact]
    public void UIPrizes_StaysShutWhileLocked_TheCountdownShowsAllHours()
    {
        using var server = new Server();
        // The lock end is stored as the DateTime.ToBinary value of a UTC time 36 hours ahead.
        string lockEnd = DateTime.UtcNow.AddHours(36).ToBinary().ToString(CultureInfo.InvariantCulture);
        var s = Printed.Shows(Kit.Play(server, Launch + "show", Game.Prefs(null, "\"tickets\":0", "\"lockEnd\":\"" + lockEnd + "\"")))[0];
        Assert.True(Printed.On(s, "LockedScreen"));
        // Seconds have passed since the lock end was set, so the countdown reads 35:59:xx with
        // hours not folded into days.
        Assert.Matches("^35:59:[0-5][0-9]$", Printed.Text(s, "LockedWaitTime"));
        Assert.Equal("5,000", Printed.Text(s, "Prize0")); // the table arrived
        Assert.DoesNotContain("ShowPrizes", Printed.Line(s, "PrizesPanel"));
    }

    [Fact]
    public void SignInPanel_OnlyAValidEmailEnablesOK()
    {
        using var server = new Server();
        // Each address with whether the field should accept it.
        var emails = new[] { ("first.last+tag@mail.example.org", true), ("a@b", false), ("x@y.zz", true), ("a b@c.de", false),
                             ("a@b@c.de", false), ("@b.cd", false), ("ab.cd", false) };
        // Every address is typed then shown; OK is tapped only after the last one, which is
        // invalid.
        var o = Kit.Play(server, "wait 2.5\ntap LoginButton\n" + string.Concat(emails.Select(e => "type EmailField " + e.Item1 + "\nshow\n")) +
                             "tap SignInOKButton\nshow");
        var s = Printed.Shows(o);
        for (int i = 0; i < emails.Length; i++)
        {
            var (email, ok) = emails[i];
            // A valid address shows only the OK mark, an invalid one only the fail mark.
            Assert.True(ok == Printed.On(s[i], "EmailOKMark") && ok != Printed.On(s[i], "EmailFailMark"), email);
            Assert.Contains(ok ? "Button [on]" : "Button [off]", Printed.Line(s[i], "SignInOKButton"));
        }
        // The last address is invalid, so the tap reaches a button that is not interactable and
        // the screen stays.
        Assert.Contains("not interactable", Printed.After(o, "tap SignInOKButton"));
        Assert.True(Printed.On(s.Last(), "SignInScreen"));
    }
}

/// <summary>Rules reached only from inside the program: the certificate check and the faucet's synch of server figures.</summary>
[Collection("in-process")]
public class RulesInProcess
{
    static int ClosedPort()
    {
        // Port 0 lets the system pick a free port; it is released right away so connections to it
        // are refused.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>
    /// Reads the certificate's DER bytes into the BouncyCastle structure the verifier takes.
    /// </summary>
    static X509CertificateStructure Leaf(X509Certificate2 c) => X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(c.RawData));

    static X509CertificateStructure Pem(string file) => Leaf(X509Certificate2.CreateFromPem(File.ReadAllText(Path.Combine(Kit.Root, "stubs/GameServer", file))));

    static X509CertificateStructure SelfSigned(string subject)
    {
        // A fresh 2048-bit key, valid for one day from now.
        using var rsa = RSA.Create(2048);
        return Leaf(new CertificateRequest(subject, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddDays(1)));
    }

    /// <summary>A leaf with the pinned subject, issuer text and serial, signed by a CA made here under the same name.</summary>
    static X509CertificateStructure Forged()
    {
        using var caKey = RSA.Create(2048);
        using var leafKey = RSA.Create(2048);
        var name = X509Certificate2.CreateFromPem(File.ReadAllText(Kit.CaFile)).SubjectName;
        var caRequest = new CertificateRequest(name, caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        // Marks the certificate as a CA with path length 0, flagged critical.
        caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        using var ca = caRequest.CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddDays(2));
        // Unsigned big-endian bytes, the form CertificateRequest.Create takes for a serial.
        var serial = System.Numerics.BigInteger.Parse("15845195627667947633").ToByteArray(false, true);
        var leaf = new CertificateRequest("CN=rewards-api.example", leafKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return Leaf(leaf.Create(ca, DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddDays(1), serial));
    }

    [Fact]
    public void CustomVerifier_ChecksTheUrlThenSubjectIssuerSerial()
    {
        var good = Pem("server.pem");
        // Code 0 means valid with no report; any other code is the errorId the verifier should
        // report.
        var cases = new (string Url, X509CertificateStructure Leaf, int Code)[]
        {
            (FaucetMgr.CheckUserURL + "?user=a", good, 0), (FaucetMgr.PaymentURL, good, 0), (RankingsMgr.RankingsURL + "?user=a", good, 0),
            (RandomValuesMgr.RandomValuesURL + "?game_id=g", good, 0),
            (SanityCheckMgr.StatusURL, good, 10),                                            // an unknown URL, whatever the leaf
            ("https://rewards-api.example/faas/Other", SelfSigned("CN=evil.example"), 10),
            (FaucetMgr.PaymentURL, SelfSigned("CN=evil.example"), 21),                      // fails every check: the subject counts
            (FaucetMgr.PaymentURL, SelfSigned("CN=rewards-api.example"), 22),               // self-issued, wrong serial: the issuer counts
            (FaucetMgr.PaymentURL, Pem("badserver.pem"), 23),                               // right CA, serial 4242
            (FaucetMgr.PaymentURL, Forged(), 22),                                           // every pin copied, another CA's signature
        };
        var valid = new List<bool>();
        // Script items run in order; Game.Started waits for the game before the first case.
        var script = new List<object> { "wait 0", Game.Started };
        for (int i = 0; i < cases.Length; i++)
        {
            var c = cases[i];
            // A copy of the index for the lambda, since the loop variable changes before the
            // action runs.
            int n = i;
            // The marker is printed before the check so any report for this case lands after it in
            // the output.
            script.Add((Action)(() => { EngineHost.Output("[case] " + n); valid.Add(new CustomVerifier().IsValid(new Uri(c.Url), new[] { c.Leaf })); }));
            script.Add("wait 0.1");
        }
        // The closed port keeps the game from reaching a server during the cases.
        var output = Game.Play(ClosedPort(), Game.Prefs(null), script.ToArray());
        // One match per case: the text between one marker and the next.
        var reports = output.Split("[case] ").Skip(1).Select(t => Regex.Match(t, @"OnShowAntiProxyScreen errorId:(\d+)")).ToList();
        for (int i = 0; i < cases.Length; i++)
        {
            Assert.True(valid[i] == (cases[i].Code == 0), "case " + i);
            // A case with no report counts as code 0.
            Assert.Equal(cases[i].Code, reports[i].Success ? int.Parse(reports[i].Groups[1].Value) : 0);
        }
    }

    [Fact]
    public void FaucetMgr_TrySynchDataAndAConnectionFailure()
    {
        var results = new List<bool>();
        // Builds a script action that calls TrySynchData with these texts and records what it
        // returned.
        Action Synch(string tickets, string seconds, string error) => () => results.Add(FaucetMgr.Instance.TrySynchData(tickets, seconds, error));
        // The first show waits until the user check has failed against the closed port.
        var o = Game.Play(ClosedPort(), Game.Prefs("sync@x.example"), "wait 0", Game.Started,
            Game.Until(() => FaucetMgr.Instance.Status == FaucetConnectionStatus.CheckUser_Failed, "failed check"), "show",
            "key escape", "tap FreeSpinButton", Synch("2", "90", ""), "wait 0.1", "show",
            Synch("3", null, ""), "wait 0.1", "show",
            Synch("4", "soon", "E_TIME"), "wait 0.1", "show",
            Synch("four", "0", "E_TICKETS"), "wait 0.1", "key escape", "tap FreeSpinButton", "show");
        var s = Printed.Shows(o);
        // No server: the check fails with the connection error, which does not block the faucet (a spin is pressed).
        Assert.Contains("[analytics] OnCheckUser_Fail amount:0 error:Connection refused", o);
        Assert.StartsWith("Error: Connection refused", Printed.Text(s[0], "FaucetFailErrorText"));
        // Index 0 is the first spin tap, before any synch.
        Assert.Contains("[sound] GatchaPress", Printed.After(o, "tap FreeSpinButton", 0));

        // Only the first two synchs parse; "soon" and "four" do not.
        Assert.Equal(new[] { true, true, false, false }, results);
        Assert.Equal("CLAIMS LEFT 2/5", Printed.Text(s[1], "ClaimsLeftText"));
        // Example: 90 seconds shows 00:01:30, or 00:01:29 when a second has ticked before the
        // show.
        Assert.Matches("^00:01:(29|30)$", Printed.Text(s[1], "LockedWaitTime"));
        // A missing time means no lock.
        Assert.Equal("CLAIMS LEFT 3/5", Printed.Text(s[2], "ClaimsLeftText"));
        Assert.False(Printed.On(s[2], "LockedScreen"));
        // A number that does not parse changes nothing, shows the error and blocks: a spin shows it again.
        Assert.Equal("CLAIMS LEFT 3/5", Printed.Text(s[3], "ClaimsLeftText"));
        Assert.Equal("Error: E_TIME", Printed.Text(s[3], "FaucetFailErrorText"));
        Assert.Contains("[analytics] OnSynchData_Fail amount:0 error:E_TICKETS", o);
        Assert.Equal("Error: E_TICKETS", Printed.Text(s[4], "FaucetFailErrorText"));
        // Index 1 is the spin tap after the E_TICKETS synch, which plays no press sound.
        Assert.DoesNotContain("GatchaPress", Printed.After(o, "tap FreeSpinButton", 1));
    }

    [Fact]
    public void UIImageAnim_WithoutAButton_ShowsAgainAfterTheHiddenWait()
    {
        UnityEngine.UI.Image image = null;
        bool hidden = false;
        Game.Play(ClosedPort(), Game.Prefs(null), "wait 0", Game.Started, (Action)(() =>
        {
            // Built by hand with two frames, a 0.2 s pause between loops and the image hidden
            // while waiting.
            image = new GameObject("Anim").AddComponent<UnityEngine.UI.Image>();
            var anim = image.gameObject.AddComponent<UIImageAnim>();
            Scenes.Set(anim, "frames", new[] { new Sprite("a"), new Sprite("b") });
            Scenes.Set(anim, "waitTimeBetweenLoops", 0.2f);
            Scenes.Set(anim, "hideWhileWaiting", true);
        }), Game.Until(() => (hidden |= !image.enabled) && image.enabled, "the image shown after the wait"));
        Assert.True(hidden);
    }

    [Fact]
    public void FaucetMgr_APaymentReplyWithoutTimeOrTicketsStillSynchs()
    {
        var synched = new List<bool>();
        int tickets = 0;
        Game.Play(ClosedPort(), Game.Prefs(null), "wait 0", Game.Started, (Action)(() =>
        {
            // Each reply has success "1" but lacks one of the two fields.
            foreach (var reply in new[] { new Dictionary<string, object> { ["success"] = "1", ["tickets_remaining_device"] = "4" },
                                          new Dictionary<string, object> { ["success"] = "1", ["time_remaining_device"] = "0" } })
            {
                // Read the same way FaucetMgr.Payment reads them, so a missing field reaches
                // TrySynchData as the parse leaves it.
                Utils.ParseResponseParam(reply, "tickets_remaining_device", out var count); // as FaucetMgr.Payment reads them
                Utils.ParseResponseParam(reply, "time_remaining_device", out var seconds);
                synched.Add(FaucetMgr.Instance.TrySynchData(count, seconds, ""));
            }
            tickets = MyProfile.Instance.GetTicketsCount();
        }));
        Assert.Equal(new[] { true, true }, synched);
        // The count stays at 4 from the first reply after the second reply, which has no tickets
        // field.
        Assert.Equal(4, tickets);
    }
}

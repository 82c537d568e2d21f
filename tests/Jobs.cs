using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// One test a job of the game, each played from the start (host/) as a player would,
/// against its own stand-in server, asserting on what the host prints.
/// </summary>
public class Jobs
{
    /// <summary>
    /// The wait lengths set how much game time passes before the next command. The spin and
    /// double-or-nothing waits leave a margin past the durations noted beside them.
    /// </summary>
    const string Launch = "wait 6\n";                        // splash 2 s, then the server's replies
    const string Spin = "tap FreeSpinButton\nwait 2.3\n";     // spin 2 s
    const string Don = "tap DoubleOrNothingButton\nwait 1.2\n"; // double or nothing 1 s
    // Closes the reward screen, then the celebration (jackpot or big win at random; the other tap is refused).
    const string CloseClaim = "tap RewardScreen\ntap JackpotCloseButton\ntap BigWinCloseButton\n";
    /// <summary>
    /// Regex alternation matching any prize, written with thousands separators as Sat prints them.
    /// </summary>
    const string Table = "(10|20|50|100|250|500|1,000|5,000)";  // the stand-in server's prizes

    /// <summary>What the n-th run of the given command printed (the echoed command first).</summary>
    static string Step(string output, string command, int n = 0) =>
        ("\n" + output.Replace("\r", "")).Split("\n> ").Where(s => s == command || s.StartsWith(command + "\n")).ElementAt(n);

    static string Shown(string output, int n) => Step(output, "show", n);

    /// <summary>
    /// evt is inserted unescaped, so it is read as a regex. A missing n-th match throws rather than
    /// returning 0.
    /// </summary>
    static int Reward(string output, string evt, int n = 0) =>
        int.Parse(Regex.Matches(output, evt + @" Reward:(\d+)")[n].Groups[1].Value);

    /// <summary>
    /// "#,0" with the invariant culture gives 5000 as "5,000", 999 as "999" and 0 as "0", matching
    /// the amounts shown on screen.
    /// </summary>
    static string Sat(int value) => value.ToString("#,0", CultureInfo.InvariantCulture);

    [Fact]
    public void Launch_SplashToGame_OfflineToInternetCheckAndRetryBack()
    {
        using var server = new Server();
        // The first show comes at launch, during the 2 s splash. The second comes 2.5 s later,
        // after the game scene has loaded.
        var online = Kit.Play(server, "show\nwait 2.5\nshow");
        Assert.Contains("[screen] scene splash", Shown(online, 0));
        Assert.Contains("Splash | Text \"BITCOIN GATCHA\"", Shown(online, 0));
        Assert.Contains("[screen] scene game", Shown(online, 1));

        // With the network off, RETRY starts disabled. It becomes enabled 0.2 s after the network
        // returns, and tapping it leads on to the game scene.
        var offline = Kit.Play(server, "net off\nwait 0.5\nshow\nnet on\nwait 0.2\nshow\ntap RetryButton\nwait 1.5\nshow");
        Assert.Contains("[screen] scene internet_check", Shown(offline, 0));
        Assert.Contains("InternetStatusText | Text \"NO INTERNET\" red", Shown(offline, 0));
        Assert.Contains("RetryButton | Text \"RETRY\" | Button [off]", Shown(offline, 0));
        Assert.Contains("[screen] scene internet_check", Shown(offline, 1));
        Assert.Contains("RetryButton | Text \"RETRY\" | Button [on]", Shown(offline, 1));
        Assert.Contains("[screen] scene game", Shown(offline, 2));
    }

    [Fact]
    public void SanityCheck_MaintenanceScreen_NewVersionScreenDownloadsTheLink()
    {
        using (var server = new Server("--maintenance"))
        {
            var output = Kit.Play(server, Launch + "show");
            Assert.Contains("UnderMaintenanceScreen | Text \"UNDER MAINTENANCE. PLEASE COME BACK LATER.\"", Shown(output, 0));
            Assert.DoesNotContain("NewVersionScreen", output);
        }
        // A server reporting version 9.9 with a download link is expected to get the new-version
        // screen rather than maintenance. DownloadButton then opens exactly that link.
        using (var server = new Server("--version", "9.9", "--link", "https://dl.example/gatcha.apk"))
        {
            var output = Kit.Play(server, Launch + "show\ntap DownloadButton");
            Assert.Contains("NewVersionScreen | Text \"A NEW VERSION IS AVAILABLE\"", Shown(output, 0));
            Assert.DoesNotContain("UnderMaintenanceScreen", output);
            Assert.Contains("[url] https://dl.example/gatcha.apk", Step(output, "tap DownloadButton"));
        }
    }

    [Fact]
    public void PrizeTable_SynchingWhileFetching_PanelFilledAndToggled()
    {
        using var server = new Server();
        // With delay: 1.5, the first show at 2.5 s finds the game scene while the table is still
        // being fetched: the synching screen is up and Prize0 is empty. By the second show, the
        // table is filled in descending order.
        var output = Kit.Play(server, "wait 2.5\nshow\nwait 5\nshow\ntap PrizesButton\nshow\ntap PrizesButton\nshow", delay: 1.5);
        Assert.Contains("[screen] scene game", Shown(output, 0));
        Assert.Contains("SynchingScreen | Text \"SYNCHING...\"", Shown(output, 0));
        Assert.Contains("Prize0 | TMP \"\"", Shown(output, 0));
        Assert.DoesNotContain("SynchingScreen", Shown(output, 1));
        Assert.Matches("(?s)Prize0 \\| TMP \"5,000\".*Prize1 \\| TMP \"1,000\".*Prize2 \\| TMP \"500\".*"
            + "Prize3 \\| TMP \"250\".*Prize4 \\| TMP \"100\".*Prize5 \\| TMP \"50\"", Shown(output, 1));
        Assert.Contains("PrizesPanel | Animator ShowPrizes", Shown(output, 1));
        // The panel is already open after loading, so the first tap closes it with WindowClose.
        // The empty Animator state in the third show confirms this, and the second tap reopens it.
        Assert.Contains("[sound] WindowClose", Step(output, "tap PrizesButton", 0));
        Assert.Contains("PrizesPanel | Animator\n", Shown(output, 2));
        Assert.Contains("[sound] WindowOpen", Step(output, "tap PrizesButton", 1));
        Assert.Contains("PrizesPanel | Animator ShowPrizes", Shown(output, 3));
    }

    [Fact]
    public void FreeSpin_PrizeFromTable_SpinsLeftCount_BlockedWhileAScreenIsOpen()
    {
        using var server = new Server();
        // The first tap closes the prizes panel before spinning. After the spin, tapping again
        // reopens it, so the last FreeSpinButton tap falls on an open screen.
        var output = Kit.Play(server, Launch + "tap PrizesButton\nshow\n" + Spin + "show\ntap PrizesButton\ntap FreeSpinButton");
        Assert.Contains("SpinsLeftText | Text \"5/5\"", Shown(output, 0));
        Assert.Contains("[sound] GatchaActivate", Step(output, "tap FreeSpinButton", 0));
        int prize = Reward(output, "OnEndSpinRoulette");
        Assert.Matches("RewardText \\| Text \"" + Table + "\"", Shown(output, 1));
        // The on-screen reward must equal the amount in the analytics event, formatted by Sat.
        Assert.Contains("RewardText | Text \"" + Sat(prize) + "\"", Shown(output, 1));
        Assert.Contains("SpinsLeftText | Text \"4/5\"", Shown(output, 1));
        Assert.Contains("ClaimButton | Text \"CLAIM\" | Button [on]", Shown(output, 1));
        // The prizes panel open again: the press is heard, the machine does not start.
        var blocked = Step(output, "tap FreeSpinButton", 1);
        Assert.Contains("[sound] GatchaPress", blocked);
        Assert.DoesNotContain("GatchaActivate", blocked);
    }

    [Fact]
    public void VideoSpinAndVideoDoubleOrNothing_PlayTheRewardedAd()
    {
        using var server = new Server();
        const string videoDon = Don + "tap VideoDONButton\nwait 1.2\n";
        // Five presses of SPIN (four while it turns) use up the session's free spins.
        var output = Kit.Play(server, Launch + "tap PrizesButton\n" + string.Concat(Enumerable.Repeat("tap FreeSpinButton\n", 5))
            + "wait 2.3\nshow\n" + videoDon + "tap VideoSpinButton\nwait 2.3\nshow\n" + videoDon);
        // After the five presses, the free counter reads 0/5 and the video button replaces the
        // free one. A video spin then resets the counter to 5/5 and brings back the free button.
        Assert.Contains("SpinsLeftText | Text \"0/5\"", Shown(output, 0));
        Assert.Contains("VideoSpinButton | Text \"WATCH A VIDEO TO SPIN\" | Button [on]", Shown(output, 0));
        Assert.DoesNotContain("FreeSpinButton", Shown(output, 0));

        Assert.Matches("\\[ad\\] rewarded video\n(.*\n)*\\[sound\\] GatchaActivate", Step(output, "tap VideoSpinButton"));
        Assert.Matches("OnEndSpinRoulette Reward:\\d+", Step(output, "wait 2.3", 1));
        Assert.Contains("SpinsLeftText | Text \"5/5\"", Shown(output, 1));
        Assert.Contains("FreeSpinButton | Text \"SPIN\" | Button [on]", Shown(output, 1));
        Assert.DoesNotContain("VideoSpinButton", Shown(output, 1));

        // A double or nothing won offers the video one, which plays the ad and flips again; a lost one does not.
        for (int round = 0; round < 2; round++)
        {
            // Each videoDon holds two "wait 1.2" steps, one after the plain double or nothing and
            // one after the video tap. In round 0, waits 0 and 1 are read, and in round 1, waits 2
            // and 3. Wait 2 * round therefore shows whether the plain flip was lost, that is,
            // whether it ended with Reward:0.
            var tap = Step(output, "tap VideoDONButton", round);
            if (Step(output, "wait 1.2", 2 * round).Contains("OnEndSpinDON Reward:0"))
                Assert.Contains("cannot tap VideoDONButton", tap);
            else
            {
                Assert.Contains("[ad] rewarded video", tap);
                Assert.Matches("OnEndSpinDON Reward:\\d+", Step(output, "wait 1.2", 2 * round + 1));
            }
        }
    }

    [Fact]
    public void DoubleOrNothing_DoublesOrLoses_UsesTheFreeTry_WithItsSounds()
    {
        using var server = new Server();
        var output = Kit.Play(server, Launch + "tap PrizesButton\n" + Spin + Don + "show");
        int prize = Reward(output, "OnEndSpinRoulette"), after = Reward(output, "OnEndSpinDON");
        Assert.Contains("[sound] PrizeWaitForIt", Step(output, "tap DoubleOrNothingButton"));
        var shown = Shown(output, 0);
        // The flip is random, so each branch asserts its own outcome. A loss zeroes the reward and
        // disables both buttons. A win doubles it exactly, keeps CLAIM enabled and swaps in the
        // video double-or-nothing button.
        if (after == 0)
        {
            Assert.Contains("[sound] DoN_x0", output);
            Assert.Contains("DONResultText | TMP \"x0\"", shown);
            Assert.Contains("RewardText | Text \"0\"", shown);
            Assert.Contains("ClaimButton | Text \"CLAIM\" | Button [off]", shown);
            Assert.Contains("DoubleOrNothingButton | Text \"DOUBLE OR NOTHING\" | Button [off]", shown);
        }
        else
        {
            Assert.Equal(2 * prize, after);
            Assert.Contains("[sound] DoN_x2", output);
            Assert.Contains("DONResultText | TMP \"x2\"", shown);
            Assert.Contains("RewardText | Text \"" + Sat(2 * prize) + "\"", shown);
            Assert.Contains("ClaimButton | Text \"CLAIM\" | Button [on]", shown);
            Assert.DoesNotContain("DoubleOrNothingButton", shown);
            Assert.Contains("VideoDONButton", shown);
        }
    }

    [Fact]
    public void SignIn_ValidatesTheEmail_Cancel_ClaimBeforeLoginClaimsAfterIt()
    {
        using var server = new Server();
        // A bad email is typed first and the screen cancelled. A spin follows, and claiming
        // without a login opens the sign-in screen instead of paying. A valid email then enables
        // OK.
        var output = Kit.Play(server, Launch + "tap PrizesButton\ntap LoginButton\ntype EmailField not-an-email\nshow\n"
            + "tap SignInCancelButton\nshow\n" + Spin + "tap ClaimButton\nshow\ntype EmailField me@x.example\nshow\ntap SignInOKButton\nwait 1\nshow");
        Assert.Contains("EmailFailMark", Shown(output, 0));
        Assert.Contains("SignInOKButton | Text \"OK\" | Button [off]", Shown(output, 0));
        Assert.Contains("[analytics] OnSignIn_Cancel", Step(output, "tap SignInCancelButton"));
        Assert.DoesNotContain("SignInScreen", Shown(output, 1));

        Assert.DoesNotContain("OnClaimReward", Step(output, "tap ClaimButton"));
        Assert.Contains("SignInScreen", Shown(output, 2));
        Assert.Contains("EmailOKMark", Shown(output, 3));
        Assert.DoesNotContain("EmailFailMark", Shown(output, 3));
        Assert.Contains("SignInOKButton | Text \"OK\" | Button [on]", Shown(output, 3));
        // One "wait 1" after OK must cover, in this order, the user check, the pending claim sent
        // with the new email as the first claim, and the payment.
        Assert.Matches("OnCheckUser_Success .*\n(.*\n)*.*OnClaimReward ClaimCount:1 .*Email:me@x.example\n(.*\n)*.*OnPayment_Success", Step(output, "wait 1", 0));
        Assert.Contains("LoginTitle | Text \"me@x.example\"", Shown(output, 4));
        Assert.Contains("Satoshis</color>\\n<size=30><color=#c0c0c0>have been transfered to</color>\\n<color=orange>me@x.example", Shown(output, 4));
    }

    [Fact]
    public void CheckUser_SyncsTicketsAndLock_KeepsTheReferral_BlacklistedEmailMessage()
    {
        using var server = new Server("--blacklist", "bad@x.example");
        // A returning player whose saved profile still says 2 tickets and a lock of an hour.
        var prefs = Kit.Prefs("\"tickets\":2", "\"email\":\"good@x.example\",\"lockEnd\":\"" + DateTime.UtcNow.AddHours(1).ToBinary() + "\"");
        var output = Kit.Play(server, Launch + "show\ntap LoginButton\ntype EmailField bad@x.example\ntap SignInOKButton\nwait 1\nshow", prefs);
        Assert.Contains("[analytics] OnCheckUser_Success", Step(output, "wait 6"));
        Assert.Contains("ClaimsLeftText | Text \"CLAIMS LEFT 5/5\"", Shown(output, 0));
        Assert.DoesNotContain("LockedScreen", Shown(output, 0));
        Assert.Contains("SocialButton | Text \"INVITE\" | Button [on]", Shown(output, 0));

        // Signing in with the email given to the server's --blacklist is expected to show this
        // message and disable the offerwall button.
        Assert.Contains("FaucetFailErrorText | Text \"Please use a different email\"", Shown(output, 1));
        Assert.Contains("OfferwallButton | Text \"FREE BITS\" | Button [off]", Shown(output, 1));
    }

    [Fact]
    public void Claim_RewardScreenWithTheAmount_LuckyMeterAndFrenzy_LockCountdownAndRefill()
    {
        // With a 4 s lock on the server, the lock ending can be watched within the test.
        // ratePopupShown 1 keeps the rate popup from appearing between claims.
        using var server = new Server("--lock-seconds", "4");
        var prefs = Kit.Prefs("\"luckyMeter\":9,\"ratePopupShown\":1", "\"email\":\"claim@x.example\"");
        const string claim = "tap ClaimButton\nwait 1\n";
        // Five spin-and-claim rounds use up all five tickets. The show dumps are taken in this
        // order: after claim 1, after spin 2, on the rankings screen, after rankings close on the
        // reminder popup, once everything is closed with the lock shown, and 3.5 s later.
        var output = Kit.Play(server, Launch + "tap PrizesButton\n" + Spin + claim + "show\n" + CloseClaim
            + Spin + "show\n" + claim + CloseClaim
            + Spin + claim + CloseClaim + Spin + claim + CloseClaim + Spin + claim
            + "tap RewardScreen\nwait 1\nshow\ntap RankingsCloseButton\nshow\n"
            + "tap ReminderCloseButton\ntap JackpotCloseButton\ntap BigWinCloseButton\nwait 0.1\nshow\nwait 3.5\nshow", prefs);

        int first = Reward(output, "OnEndSpinRoulette", 0);
        var claimed = Shown(output, 0);
        Assert.Contains("RewardSuccess", claimed);
        Assert.Contains(Sat(first) + " Satoshis</color>", claimed);
        Assert.Contains("ClaimsLeftText | Text \"CLAIMS LEFT 4/5\"", claimed);
        // A saved meter of 9 gives 100% after the first claim, matching
        // Hud_ShowsTheProfileAndTheEffectsMove, where a saved 10 shows 100%. The asserted values
        // fit one tenth per claim. The frenzy claim empties the meter, and claims 3 to 5 bring it
        // to 30%.
        Assert.Contains("LuckyMeterPercText | Text \"100%\"", claimed);
        Assert.Contains("FrenzyModeText", claimed);

        // In frenzy the prize is the table's doubled; the claim after it empties the meter.
        Assert.Matches("RewardText \\| Text \"(20|40|100|200|500|1,000|2,000|10,000)\"", Shown(output, 1));
        Assert.Contains("[analytics] OnClaimReward ClaimCount:5", output);

        // The last ticket: the rankings after the claim, the reminder, then the lock counting down.
        Assert.Contains("RankingsScreen", Shown(output, 2));
        // The name keeps its first two characters, then ten asterisks, then the domain.
        Assert.Contains("Row0Name | Text \"cl**********@x.example\"", Shown(output, 2));
        Assert.Contains("MoreBitsReminderPopup", Shown(output, 3));
        var locked = Shown(output, 4);
        Assert.Contains("ClaimsLeftText | Text \"CLAIMS LEFT 0/5\"", locked);
        Assert.Contains("LuckyMeterPercText | Text \"30%\"", locked);
        // The lock is 4 s long, and some time has already passed, so the countdown must read
        // between 1 and 4 seconds.
        Assert.Matches("LockedWaitTime \\| Text \"00:00:0[1-4]\"", locked);
        Assert.Contains("[analytics] OnCheckUser_Success", Step(output, "wait 3.5"));
        Assert.Contains("ClaimsLeftText | Text \"CLAIMS LEFT 5/5\"", Shown(output, 5));
        Assert.DoesNotContain("LockedScreen", Shown(output, 5));
    }

    [Fact]
    public void AntiProxy_PinFailingCertificateShowsTheScreenWithCode23()
    {
        // The server is started with a different certificate and key, which the game's pin check
        // is expected to reject with error code 23.
        using var server = new Server("--cert", "stubs/GameServer/badserver.pem", "--key", "stubs/GameServer/badserver.key");
        var prefs = Kit.Prefs("", "\"email\":\"proxy@x.example\"");
        var output = Kit.Play(server, Launch + "show\ntap AntiProxyCloseButton\ntap FaucetFailCloseButton\nshow\ntap AntiProxyCloseButton\nshow", prefs);
        Assert.Contains("[analytics] OnShowAntiProxyScreen errorId:23", output);
        Assert.Contains("AntiProxyScreen | Text \"NETWORK NOT SUPPORTED\"", Shown(output, 0));
        Assert.Matches("ProxyErrorText \\| Text \"YOUR NETWORK CONNECTION IS NOT SUPPORTED.*ERROR: 23\"", Shown(output, 0));
        // The screens stack in the order OnCloseScreen closes them: the popup on top closes first.
        Assert.Contains("FaucetFailScreen", Shown(output, 0));
        // While the fail popup is on top, a tap on the anti-proxy close button is refused with
        // this message. The next tap, after the popup closes, reaches it.
        Assert.Contains("AntiProxyCloseButton is covered by FaucetFailScreen", Step(output, "tap AntiProxyCloseButton", 0));
        Assert.DoesNotContain("FaucetFailScreen", Shown(output, 1));
        Assert.Contains("AntiProxyScreen", Shown(output, 1));
        Assert.DoesNotContain("AntiProxyScreen", Shown(output, 2));
    }

    [Fact]
    public void AntiCheat_FlaggedProfileShowsTheScreen_BlocksClaims_OkCloses()
    {
        using var server = new Server();
        // The cheater flag comes from the saved profile alone. The spin still works, but the claim
        // produces no claim or payment event, and the ticket count stays 5/5.
        var prefs = Kit.Prefs("\"cheater\":1", "\"email\":\"cheat@x.example\"");
        var output = Kit.Play(server, Launch + "show\ntap AntiCheatOKButton\ntap PrizesButton\n" + Spin + "tap ClaimButton\nwait 1\nshow", prefs);
        Assert.Contains("AntiCheatScreen | Text \"CHEATING DETECTED. CLAIMS ARE DISABLED ON THIS DEVICE.\"", Shown(output, 0));
        Assert.Contains("[analytics] OnAntiCheat_OK", Step(output, "tap AntiCheatOKButton"));
        Assert.Matches("OnEndSpinRoulette Reward:\\d+", output);
        Assert.DoesNotContain("AntiCheatScreen", Shown(output, 1));
        Assert.DoesNotContain("OnClaimReward", output);
        Assert.DoesNotContain("OnPayment", output);
        Assert.DoesNotContain("RewardScreen", Shown(output, 1));
        Assert.Contains("ClaimsLeftText | Text \"CLAIMS LEFT 5/5\"", Shown(output, 1));
    }

    [Fact]
    public void Faq_OpensEntries_LastEntryOpensItsLink_Closes()
    {
        using var server = new Server();
        var output = Kit.Play(server, Launch + "tap FAQButton\ntap FAQ1\nshow\ntap FAQDescButton\ntap FAQ6\ntap FAQDescButton\ntap FAQCloseButton\nshow");
        Assert.Contains("[analytics] OnShowFAQ", Step(output, "tap FAQButton"));
        // The button index is printed with two digits, so FAQ1 logs 01.
        Assert.Contains("[analytics] OnFAQButton button:01", Step(output, "tap FAQ1"));
        Assert.Contains("FAQ6 | Text \"I HAVE NO WALLET\"", Shown(output, 0));
        Assert.Contains("FAQDescText | Text \"Spin the gatcha for a prize in satoshis, double it or lose it, then claim it.\"", Shown(output, 0));
        // The description button of the first entry opens no link. The one for FAQ6 opens the
        // wallet page.
        Assert.DoesNotContain("[url]", Step(output, "tap FAQDescButton", 0));
        Assert.Contains("[url] https://wallet.example/world", Step(output, "tap FAQDescButton", 1));
        Assert.DoesNotContain("FAQScreen", Shown(output, 1));
    }

    [Fact]
    public void Rankings_WelcomeBackForReferralEarnings_InviteButtons_Leaderboard()
    {
        using var server = new Server();
        var referrer = Kit.Prefs("", "\"email\":\"ref@x.example\"");
        // The first run only registers the referrer, whose referral code is then read back from
        // its saved prefs file. The three runs share one server, so its records carry over from
        // run to run.
        Kit.Play(server, Launch, referrer);
        var code = Regex.Match(File.ReadAllText(referrer), "\"referral\": *\"(\\w+)\"").Groups[1].Value;
        Assert.NotEmpty(code);

        var friend = Kit.Play(server, Launch + "tap PrizesButton\n" + Spin + "tap ClaimButton\nwait 1",
            Kit.Prefs("", "\"email\":\"friend@x.example\",\"referrer\":\"" + code + "\""));
        int prize = Reward(friend, "OnEndSpinRoulette");
        Assert.Contains("[analytics] OnPayment_Success", friend);

        var output = Kit.Play(server, Launch + "show\ntap InviteOKButton\nshow\ntap SocialCloseButton\ntap RankingsButton\nwait 1\nshow", referrer);
        // The referrer's welcome-back earnings are a tenth of the friend's prize, by integer
        // division. For example, a prize of 250 gives 25 and 5,000 gives 500.
        Assert.Contains("<size=70>" + Sat(prize / 10) + "</size> <size=55>Satoshis</size></color>\\n<size=40>thanks to your friends!", Shown(output, 0));
        Assert.Contains("SocialScreen", Shown(output, 1));
        Assert.DoesNotContain("WelcomeBackScreen", Shown(output, 1));
        var board = Shown(output, 2);
        Assert.Contains("[analytics] OnRankings", output);
        // The friend, whose prize is the only claim, heads the board. The referrer is in row 1
        // with the yellow background.
        Assert.Matches("Row0 \\| Image sprite=row_bg\n.*Row0Position \\| Text \"1\"\n.*Row0Name \\| Text \"fr\\*{10}@x.example\"\n.*Row0Amount \\| Text \"" + Sat(prize) + " SAT\"", board);
        Assert.Matches("Row1 \\| Image sprite=row_bg yellow\n.*\n.*Row1Name \\| Text \"re\\*{10}@x.example\"", board);
        Assert.Contains("EarnedByReferralTodayText | Text \"" + Sat(prize / 10) + " SAT", board);
    }

    [Fact]
    public void Social_FacebookTweetMailAndCopiedLinks_CarryTheReferralCode()
    {
        using var server = new Server();
        var output = Kit.Play(server, Launch + "tap SocialButton\ntap ShareFBButton\ntap SocialButton\ntap ShareTWButton\n"
            + "tap SocialButton\ntap ShareMailButton\ntap SocialButton\ntap CopyLinksButton\nshow", Kit.Prefs("", "\"email\":\"s@x.example\""));
        // The code is taken from the Facebook invite and must reappear in the tweet, the mailto
        // subject and the copied text. SocialButton is tapped again before each share.
        var code = Regex.Match(output, @"\[fb\] invite https://fb.example/invite/(\w+)").Groups[1].Value;
        Assert.NotEmpty(code);
        Assert.Matches("\\[tweet\\] .*" + code, Step(output, "tap ShareTWButton"));
        Assert.Matches("\\[url\\] mailto:\\?subject=.*" + code, Step(output, "tap ShareMailButton"));
        Assert.Matches("\\[clipboard\\] .*" + code, Step(output, "tap CopyLinksButton"));
        Assert.Contains("AutoDismissText | Text \"Links copied to clipboard!\"", Shown(output, 0));
    }

    [Fact]
    public void Offerwall_CreditShowsTheOkScreen_ClosingShowsAnInterstitial_FailureTheFailScreen()
    {
        using var server = new Server();
        // The first offerwall is shown online and credited. With the network off, the second fails
        // with the no-internet message on the fail screen.
        var output = Kit.Play(server, Launch + "tap OfferwallButton\nshow\ntap SupersonicOKCloseButton\nshow\n" +
            "net off\ntap OfferwallButton\nshow\ntap SupersonicFailCloseButton\nshow");
        Assert.Contains("[ad] offerwall", Step(output, "tap OfferwallButton"));
        Assert.Contains("[analytics] OnOfferCredited", Step(output, "tap OfferwallButton"));
        Assert.Contains("SupersonicOKScreen | Text \"YOUR FREE BITS WERE CREDITED!\"", Shown(output, 0));
        Assert.Contains("[ad] interstitial", Step(output, "tap SupersonicOKCloseButton"));
        Assert.DoesNotContain("SupersonicOKScreen", Shown(output, 1));
        // Index 1 is the second OfferwallButton tap, the one made after "net off".
        Assert.Contains("[analytics] OnOfferwallShowFailed Error:Show Fail - No internet connection", Step(output, "tap OfferwallButton", 1));
        Assert.Contains("SupersonicFailText | Text \"Show Fail - No internet connection\"", Shown(output, 2));
        Assert.DoesNotContain("SupersonicFailScreen", Shown(output, 3));
    }

    [Fact]
    public void BuyWithBitsOpensTheWallet_MoreGamesIsLogged()
    {
        using var server = new Server();
        var output = Kit.Play(server, Launch + "tap BuyWithBitsButton\ntap MoreGamesButton");
        Assert.Contains("[url] https://wallet.example/world", Step(output, "tap BuyWithBitsButton"));
        Assert.Contains("[analytics] OnBuyWithBits", Step(output, "tap BuyWithBitsButton"));
        Assert.Contains("[analytics] OnMoreGames", Step(output, "tap MoreGamesButton"));
    }

    [Fact]
    public void BackKey_ClosesTheTopScreenElseAsksToQuit_QuittingSchedulesNotifications()
    {
        using var server = new Server();
        // Each escape closes the topmost thing open: first the FAQ screen, then the prizes panel.
        // With nothing left open, it brings up the quit prompt.
        var output = Kit.Play(server, Launch + "tap FAQButton\nkey escape\nshow\nkey escape\nshow\nkey escape\nshow\ntap QuitYesButton");
        Assert.DoesNotContain("FAQScreen", Shown(output, 0));
        Assert.Contains("PrizesPanel | Animator ShowPrizes", Shown(output, 0));
        Assert.DoesNotContain("ShowPrizes", Shown(output, 1));
        Assert.DoesNotContain("QuitScreen", Shown(output, 1));
        Assert.Contains("QuitScreen | Text \"DO YOU WANT TO QUIT?\"", Shown(output, 2));
        // Anchored at the echoed command, exactly five notification lines must come before the
        // quit line.
        Assert.Matches("^tap QuitYesButton\n(\\[notification\\] scheduled .*\n){5}\\[host\\] quit", Step(output, "tap QuitYesButton"));
    }

    [Fact]
    public void StylePicker_LogsTheStyleAndReloadsTheGame()
    {
        using var server = new Server();
        // After the reload, the values are fetched again and the prizes panel is open once more,
        // although it was closed before the tap.
        var output = Kit.Play(server, Launch + "tap PrizesButton\nshow\ntap StyleButton\nwait 1\nshow");
        Assert.DoesNotContain("ShowPrizes", Shown(output, 0));
        Assert.Contains("[analytics] OnPickStyle Style:game_original", Step(output, "tap StyleButton"));
        Assert.Contains("[notification] cancelled all", Step(output, "tap StyleButton"));
        Assert.Contains("[analytics] OnGetValues_Success", Step(output, "wait 1"));
        Assert.Contains("[screen] scene game", Shown(output, 1));
        Assert.Contains("PrizesPanel | Animator ShowPrizes", Shown(output, 1));
    }

    [Fact]
    public void Hud_ShowsTheProfileAndTheEffectsMove()
    {
        using var server = new Server();
        // A saved lucky meter of 10 shows as 100% with the frenzy text. The network is cut between
        // the two shows so that the wifi cross loses its hidden mark.
        var prefs = Kit.Prefs("\"luckyMeter\":10", "\"email\":\"hud@x.example\"");
        var output = Kit.Play(server, Launch + "show\nnet off\nwait 0.5\nshow", prefs);
        var hud = Shown(output, 0);
        foreach (var line in new[] {
            "LoginTitle | Text \"hud@x.example\"", "LoginSubtitle | Text \"Bitcoins will be transfered to this address\"",
            "ProfileEmail | InputField \"hud@x.example\"", "RewardText | Text \"0\"", "ClaimsLeftText | Text \"CLAIMS LEFT 5/5\"",
            "Ticket4 | Image sprite=claim_unused", "TicketsSlider | Slider 1.00 (0..1)", "LuckyMeterSlider | Slider 1.00 (0..1)",
            "LuckyMeterPercText | Text \"100%\"", "FrenzyModeText | Text \"DISCO MODE: <color=red>x2 bonus</color>\"",
            "SpinsLeftText | Text \"5/5\"", "SpinsLeft | TMP \"5\" green overlay", "VersionLabel | Text \"v1.3\"",
            "WifiIcon | Image sprite=wifi_high green", "WifiCross | Image sprite=wifi_cross [hidden]" })
            Assert.Contains(line, hud);
        Assert.DoesNotContain("NormalDecor", hud);
        Assert.Contains("WifiCross | Image sprite=wifi_cross\n", Shown(output, 1));

        // Regex.Match gives "" when the pattern is absent. NotEmpty therefore checks that each
        // effect is printed, and NotEqual checks that it changed over the 0.5 s between the two
        // shows.
        string Effect(int n, string pattern) => Regex.Match(Shown(output, n), pattern).Value;
        foreach (var effect in new[] { @"Wheel \| rotation z=[\d.]+", @"Background \| Material bg_pattern offset=\S+", @"LightStripes \| RawImage uv=\S+" })
        {
            Assert.NotEmpty(Effect(0, effect));
            Assert.NotEqual(Effect(0, effect), Effect(1, effect));
        }
    }
}

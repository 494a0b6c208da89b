/*
 * Exercises Facebook login, player lookups, sharing, invites, the platform screens and stat events
 * against a local server. Its handler, Graph, answers the graph paths the game requests. LogIn
 * logs in only when needed and then waits for the player data and friend list, so a test can start
 * from either state. The reward tests read the reward state first and expect 1000 cash only if the
 * reward was not already given, because all tests share one game and their order is not fixed.
 * Logged searches the engine log for a fragment. Platform reads the social object's private
 * provider so its shown-screen counters can be checked.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using dr;
using dr.ex;
using dr.stat;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("game")]
public class SocialTests
{
    readonly GameFixture m_game;

    public SocialTests(GameFixture game)
    {
        m_game = game;
    }

    #region helpers
    void LogIn()
    {
        if (!FB.IsLoggedIn)
        {
            // Login returns a status that the loop polls. Only Done ends the wait with success, so
            // a failed login fails here.
            dr.Facebook.ActionStatus status = dr.Facebook.Login();
            Assert.True(m_game.RunUntilAnswered(() => status.status == dr.Facebook.ActionStatus.Status.Done));
        }
        // This wait runs even when already logged in, so every caller starts with the player data
        // and friend list present.
        Assert.True(m_game.RunUntilAnswered(() => dr.Facebook.allDataReceived && dr.Facebook.hasFriendList));
    }

    static bool Logged(string text)
    {
        return EngineLoop.log.Any(l => l.message.Contains(text));
    }

    static SocialPlatform Platform()
    {
        // Reads the private provider field by reflection. The cast throws if the game uses a
        // provider of another type.
        return (SocialPlatform)typeof(Social).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DR_APP.social);
    }

    /// <summary>
    /// The social graph: the player, the permissions, the friends, the picture and player 2003; an error body for
    /// player 2001, a failed transfer for player 2002 and for posts.
    /// </summary>
    static void Graph(HttpListenerRequest request, HttpListenerResponse response)
    {
        // Paths include the graph version prefix. Any request that does not match one of them
        // exactly falls through to the 500 default.
        switch (request.Url.AbsolutePath)
        {
            case "/v2.2/me":
                LocalServer.Send(response, "{\"id\":\"1001\",\"first_name\":\"Ann\",\"last_name\":\"Lee\"}");
                break;
            case "/v2.2/me/permissions":
                LocalServer.Send(response, "{\"data\":[{\"permission\":\"user_friends\",\"status\":\"granted\"}]}");
                break;
            case "/v2.2/me/friends":
                LocalServer.Send(response, "{\"data\":[{\"id\":\"1002\",\"name\":\"Bob Ray\"}]}");
                break;
            case "/v2.2/1001/picture":
                LocalServer.Send(response, "{\"data\":{\"url\":\"https://graph.facebook.com/pic/1001.png\"}}");
                break;
            // The picture data above points back to this handler, which answers with a 64 by 64
            // PNG so the player picture can load.
            case "/pic/1001.png":
                byte[] png = new Texture2D(64, 64).EncodeToPNG();
                response.OutputStream.Write(png, 0, png.Length);
                break;
            case "/v2.2/2003":
                LocalServer.Send(response, "{\"first_name\":\"Cy\",\"last_name\":\"Fox\"}");
                break;
            case "/v2.2/2001":
                // Answers with an error object rather than a failed transfer, so the game's
                // graph-error path is taken for this player.
                LocalServer.Send(response, "{\"error\":{\"message\":\"no such player\"}}");
                break;
            // Everything else gets a 500 with the body "down", including player 2002 and picture
            // posts.
            default:
                LocalServer.Send(response, "down", 500);
                break;
        }
    }
    #endregion

    [Fact]
    public void LoginFromOptionsBringsThePlayerAndFriends()
    {
        using LocalServer server = new LocalServer(Graph);
        // Logging out first makes the Login button appear on the options screen, whatever state an
        // earlier test left.
        FB.LogOut();
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.Options);

        Assert.True(m_game.TapText("Login"));
        // The wait also requires the friend's id among the game server's opponents, so the friend
        // list must have reached the game server.
        Assert.True(m_game.RunUntilAnswered(() => dr.Facebook.allDataReceived && dr.Facebook.hasFriendList && GameServer_Azure.opponents.Contains("1002")));

        Assert.Equal("Ann Lee", App.scores.playerName.fullName);
        Assert.Equal("facebook", GameServer_Azure.authProvider);
        Assert.NotNull(dr.Facebook.player.picture);
        // RunUntil gives the options screen frames to redraw with the player's name in place of
        // Login.
        Assert.True(m_game.RunUntil(() => DrawRecord.items.Any(i => i.text == "Ann Lee") && !DrawRecord.items.Any(i => i.text == "Login")));

        // Another player's name is fetched by id and served from the 2003 path.
        dr.Facebook.Player other = dr.Facebook.GetPlayerData("2003");
        Assert.True(m_game.RunUntilAnswered(() => other.gotName));
        Assert.Equal("Cy Fox", other.name.fullName);
    }

    [Fact]
    public void GraphErrorsEndAsTheCodeSays()
    {
        using LocalServer server = new LocalServer(Graph);
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.Options);
        LogIn();

        // Three failures run at once: an error body for 2001, a 500 transfer for 2002, and a
        // picture post that also reaches the 500 default.
        dr.Facebook.Player wrong = dr.Facebook.GetPlayerData("2001");
        dr.Facebook.Player unreachable = dr.Facebook.GetPlayerData("2002");
        dr.Facebook.ActionStatus post = dr.Facebook.PostPicture(new Texture2D(8, 8), "text");
        // gotPicture is the flag both failed lookups must end on. The post only has to leave
        // Processing.
        Assert.True(m_game.RunUntilAnswered(() => wrong.gotPicture && unreachable.gotPicture && post.status != dr.Facebook.ActionStatus.Status.Processing));
        Assert.Null(wrong.picture);
        // The error body is logged with its message, and the failed transfer is logged as a www
        // error.
        Assert.True(Logged("facebook error: no such player"));
        Assert.True(Logged("www error:"));
        Assert.Equal(dr.Facebook.ActionStatus.Status.Error, post.status);

        FB.LogOut();
        // nextLoginError makes the next login fail with this message. That login must end in
        // Error, and the message must reach the log.
        FB.nextLoginError = "permission refused";
        dr.Facebook.ActionStatus login = dr.Facebook.Login();
        Assert.True(m_game.RunUntilAnswered(() => login.status != dr.Facebook.ActionStatus.Status.Processing));
        Assert.Equal(dr.Facebook.ActionStatus.Status.Error, login.status);
        Assert.True(Logged("permission refused"));
    }

    [Fact]
    public void SharingPaysOnceAndReturns()
    {
        using LocalServer server = new LocalServer(Graph);
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.Options);
        // Counts and cash are taken as a baseline at the start, because earlier tests may already
        // have shared or claimed the reward.
        int shares = NativeShare.shareCount;
        int cash = App.account.money.cash;
        bool paid = RewardManager.shareState == RewardManager.RewardState.Given;

        // Share is tapped twice, ten frames apart, and then OK is tapped as soon as it is drawn.
        // Exactly one native share must result.
        Assert.True(m_game.TapText("Share"));
        m_game.RunFrames(10);
        Assert.True(m_game.TapText("Share"));
        Assert.True(m_game.RunUntil(() => m_game.TapText("OK")));
        m_game.RunFrames(10);

        Assert.Equal(shares + 1, NativeShare.shareCount);
        Assert.Equal("Try to survive!", NativeShare.lastBody);
        Assert.True(System.IO.File.Exists(NativeShare.lastFilePath));
        Assert.Equal(RewardManager.RewardState.Given, RewardManager.shareState);
        // The reward is paid at most once: if it was already given before the test, cash does not
        // change.
        Assert.Equal(cash + (paid ? 0 : 1000), App.account.money.cash);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Screen_Options>());

        Screen_MissionComplete.Params mission = new Screen_MissionComplete.Params();
        // A rank 50 above the current one, with both flags true, gives the mission-complete screen
        // its own share text, checked below.
        mission.missionState = new MissionState(App.account.mission.rank + 50, App.account.mission.mission, true, true);
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.MissionComplete, mission);
        Assert.True(m_game.TapText("Share"));
        m_game.RunFrames(10);
        // Picking Facebook posts to the graph, which the 500 default fails, so the screen must
        // show "Sharing failed".
        Assert.True(m_game.TapText("Facebook"));
        Assert.True(m_game.RunUntilAnswered(() => DrawRecord.items.Any(i => i.text == "Sharing failed")));
        Assert.True(m_game.TapText("OK"));
        Assert.True(m_game.TapText("Share"));
        Assert.True(m_game.RunUntil(() => m_game.TapText("OK")));
        m_game.RunFrames(10);

        Assert.Equal("Rank " + mission.missionState.rank + " reached!", NativeShare.lastBody);
        // Sharing again from mission complete leaves cash at the amount after the first share,
        // because the share reward is paid only once.
        Assert.Equal(cash + (paid ? 0 : 1000), App.account.money.cash);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Screen_MissionComplete>());
        // After the failure and the native share, the mission-complete screen is still shown and
        // no picture-post screen is left open.
        Assert.Null(UnityEngine.Object.FindObjectOfType<Screen_PicturePost>());
    }

    [Fact]
    public void InviteSendsTheRequestAndPaysOnce()
    {
        using LocalServer server = new LocalServer(Graph);
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.Options);
        LogIn();
        // Requests are counted from the current total, because the shared test run may already
        // have sent some.
        int requests = FB.appRequests.Count;
        int cash = App.account.money.cash;
        bool paid = RewardManager.inviteState == RewardManager.RewardState.Given;

        // Two invites in a row must each send a request, but the reward is paid only once.
        for (int i = 0; i < 2; ++i)
        {
            Assert.True(m_game.TapText("Invite"));
            Assert.True(m_game.TapText("Yes"));
            m_game.RunFrames(10);
        }

        Assert.Equal(requests + 2, FB.appRequests.Count);
        Assert.Equal(RewardManager.RewardState.Given, RewardManager.inviteState);
        Assert.Equal(cash + (paid ? 0 : 1000), App.account.money.cash);
        // Once the reward is given, the invite prompt text is no longer drawn.
        Assert.DoesNotContain(DrawRecord.items, i => i.text == "Invite your friends");

        // When logged out, inviting falls back to opening the e-mail invite URL.
        FB.LogOut();
        Assert.True(m_game.TapText("Invite"));
        Assert.True(m_game.TapText("Yes"));
        Assert.Equal(Constants.inviteFriends_emailURL, Application.openedUrl);
    }

    [Fact]
    public void RankAchievementAndPlatformScreensReachThePlatform()
    {
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.Options);
        SocialPlatform platform = Platform();
        int achievements = platform.achievementsUIShown, leaderboards = platform.leaderboardUIShown;
        Screen_Options options = UnityEngine.Object.FindObjectOfType<Screen_Options>();
        // The events go straight to the options screen's handler, as if its buttons were tapped.
        // Each one must show its platform screen exactly once.
        options.OnEvent(new ui.Event("show_game_center_achievements"));
        options.OnEvent(new ui.Event("show_game_center_leaderboards"));
        Assert.Equal(achievements + 1, platform.achievementsUIShown);
        Assert.Equal(leaderboards + 1, platform.leaderboardUIShown);

        Screen_MissionComplete.Params mission = new Screen_MissionComplete.Params();
        mission.missionState = App.account.mission;
        int rank = mission.missionState.rank;
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.MissionComplete, mission);
        // Showing mission complete is expected to authenticate the platform and unlock the current
        // rank's achievement.
        Assert.True(platform.authenticated);
        string error = "none";
        // error starts as "none", so a callback that never runs fails the Null check. "missing"
        // covers a lookup that finds nothing, and a found achievement passes its own error
        // through.
        platform.LoadAchievements(new[] { "rank_" + rank }, (found, e) => error = found.Length == 1 ? e : "missing");
        Assert.Null(error);
    }

    [Fact]
    public void StatsReachTheSocialNetwork()
    {
        m_game.ShowScreenPastBonus(DR_Menu.MenuScreen.Options);
        // Showing the options screen logs a content view whose content id is the screen name.
        Assert.Contains(FB.appEvents, e => e.logEvent == "fb_mobile_content_view" && (string)e.parameters["fb_content_id"] == "Options");

        int purchases = FB.purchases.Count;
        StatSystem.SendEvent("missionComplete", Properties("missionNumber", 4));
        StatSystem.SendEvent("productPurchased", Properties("revenue", 199));
        StatSystem.SendEvent("itemBought", Properties("hc", 30));
        StatSystem.SendEvent("itemBought", Properties("hc", 0));

        // Mission number 4 is logged as level "Rank5", one above the number sent.
        Assert.Equal("Rank5", FB.appEvents.Last(e => e.logEvent == "fb_mobile_level_achieved").parameters["fb_level"]);
        Assert.Equal(purchases + 1, FB.purchases.Count);
        // Revenue 199 is logged as a purchase of 1.99, compared to three decimals.
        Assert.Equal(1.99f, FB.purchases.Last().logPurchase, 3);
        // The zero spend adds no spent-credits event, so the last one still carries 30. Yet the
        // very last event logged is itemBought.
        Assert.Equal(30f, FB.appEvents.Last(e => e.logEvent == "fb_mobile_spent_credits").valueToSum);
        Assert.Equal("itemBought", FB.appEvents.Last().logEvent);
    }

    /// <summary>
    /// Wraps a single named integer property for SendEvent.
    /// </summary>
    static EventPropertyCollection Properties(string name, int value)
    {
        EventPropertyCollection properties = new EventPropertyCollection();
        properties.properties.Add(name, new EventProperty(value));
        return properties;
    }
}

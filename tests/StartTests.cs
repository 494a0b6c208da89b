using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("game")]
public class StartTests
{
    readonly GameFixture m_game;

    public StartTests(GameFixture game)
    {
        m_game = game;
    }

    [Fact]
    public void StartLeavesTheLogoAndInitialisesTheCore()
    {
        Assert.True(m_game.RunUntil(() => SceneManager.GetActiveScene().name == "intro"));

        Assert.NotNull(App.account);
        Assert.NotNull(App.globalParams);
        Assert.NotNull(App.prefs);
        Assert.DoesNotContain(EngineLoop.log, l => l.type == LogType.Error || l.type == LogType.Exception);
    }
}

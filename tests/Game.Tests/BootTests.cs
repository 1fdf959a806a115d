/*
 * The start boots AppInit, the scene "login" is requested and the game screen comes up.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void BootLoadsLoginSceneAndShowsGameScreen()
    {
        string output = new GameRun().Play("wait 1\nprint\nwait 5\nprint Canvas/GameView/UI/Anchor_Mid/totalGold");
        int request = output.IndexOf("SceneManager: loading scene \"login\"");
        Assert.Contains("boot: AppInit started, resources checked: True, LoadResManager complete: True", output);
        Assert.True(request > output.IndexOf("> wait 5"), "login is requested after about 4 s: " + output);
        Assert.Contains("num \"100K\"", output);
        Assert.DoesNotContain("Exception", output);
    }
}

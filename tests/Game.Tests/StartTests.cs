using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootOpensTheCoverWithTheMenuMusic()
    {
        TestGame.Boot();
        TestGame.Frames(2);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(TestGame.Find("GUI/PanelCover").activeSelf);
        var bgm = GameObject.Find("audioListener_BGM").transform.FindChild("SGBGM0").GetComponent<AudioSource>();
        Assert.Equal("mus_bgm_00", bgm.clip.name);
        Assert.True(bgm.isPlaying);
    }
}

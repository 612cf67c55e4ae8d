using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void HopThenLose()
    {
        Boot();
        StartPlaying();
        TapWhen(true);
        Assert.Equal("1", TextOf("ScoreTxt"));
        Host.Run(0.5f);
        Lose();
        Assert.Equal("1", TextOf("NowScore"));
    }
}

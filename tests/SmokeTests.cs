using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void SplashOpensStart()
    {
        Load("startAnimation");
        Engine.Wait(2.2f);
        Assert.Equal("Start", Engine.currentScene);
        Assert.DoesNotContain(Engine.printed, l => l.StartsWith("Exception"));
    }
}

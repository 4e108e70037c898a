using UnityEngine;
using Xunit;

public class JobTests : GameTest
{
    [Fact]
    public void StartOpensOnTheHomeScreenWithTheSavedCoins()
    {
        Game.userData.coins = 120;
        Game.SaveUserData();
        Restart();
        Assert.True(Shown("UI/HomePanel"));
        Assert.False(Shown("UI/ClassifyPanel"));
        Assert.Equal("120", Text("UI/HomePanel/Coins"));
    }
}

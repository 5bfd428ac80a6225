/*
 * Checks scripts that act on elapsed time alone by running the engine to just before and just
 * after each deadline. The end-of-game test waits for the Skull object to be destroyed. It then
 * expects the interstitial ad at once and, two seconds later, the loading object shown and scene
 * 14 loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using Xunit;

/// <summary>
/// The scripts that run on time alone: timed removal, the quit at 20 s, and the end of the game.
/// </summary>
public class TimingTests : SceneTest
{
    [Fact]
    public void DestroyRemovesItsObjectAtTimeToDestroy()
    {
        GameObject spark = new GameObject("Spark");
        spark.AddComponent<Destroy>().TimeToDestroy = 1.5f;
        // Running 1.48 s and then 0.04 s more brackets the 1.5 s deadline.
        Engine.Run(1.48f);
        Assert.True(spark != null);
        Engine.Run(0.04f);
        Assert.True(spark == null);
    }

    [Fact]
    public void EhitGameQuitsAtTwentySeconds()
    {
        new GameObject("Quit").AddComponent<EhitGame>();
        Engine.Run(19.9f);
        Assert.False(Engine.quit);
        Engine.Run(0.2f);
        Assert.True(Engine.quit);
    }

    // A failed ad load must not hold the scene change back.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void OnceSkullIsGoneTheAdShowsAndTwoSecondsLaterScene14Loads(bool adFailed)
    {
        GameObject skull = new GameObject("Skull");
        GameObject loading = new GameObject("LoadLevel");
        loading.AddComponent<LoadingCyrcle>();
        loading.SetActive(false);
        EndTheGame end = new GameObject("EndTheGame").AddComponent<EndTheGame>();
        end.Skull = skull;
        end.LoadLevel = loading;
        Engine.Run(1);
        // The failed-load handler is called directly, with a null sender.
        if (adFailed) end.HandleOnAdFailedToLoad(null, new AdFailedToLoadEventArgs());
        Assert.Equal(0, Printed("Interstitial ad shown"));

        UnityEngine.Object.Destroy(skull);
        Engine.Run(1.9f);
        Assert.Equal(1, Printed("Interstitial ad shown"));
        // Just under 2 s after the skull is gone, the ad has shown but the active scene is still
        // 0.
        Assert.False(loading.activeSelf);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Engine.Run(0.2f);
        Assert.True(loading.activeSelf);
        Assert.Equal(14, SceneManager.GetActiveScene().buildIndex);
    }
}

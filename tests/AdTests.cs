using Pokkt;
using Xunit;

public class AdTests
{
    AdMedManager ads;

    void Start(System.Action<Settings, AdMedManager> change = null)
    {
        Run.Start(change);
        Run.Frames(2);
        ads = AdMedManager.Instance;
    }

    void Watch(RewardVideoType type)
    {
        Assert.True(ads.IsRewardVideoAvailable());
        ads.ShowRewardVideo(type);
        Run.Frames(2 / 60f);
    }

    [Fact]
    public void StartUpLoadsBothAdMobAdsAndCachesBothPokktScreens()
    {
        Start();
        // Pokkt is switched off so that the availability checks speak for the AdMob ads, and it is
        // switched back on before the Pokkt shows.
        Settings.Instance.isPokktEnabled = false;
        Assert.True(ads.IsRewardVideoAvailable());
        Assert.True(ads.IsInterstitialAvailable());

        string shown = "";
        PokktAds.Interstitial.AdClosedEvent += (screenName, isRewarded) => shown += screenName;
        PokktAds.VideoAd.AdClosedEvent += (screenName, isRewarded) => shown += " " + screenName;
        Settings.Instance.isPokktEnabled = true;
        ads.ShowInterstitial();
        ads.ShowRewardVideo(RewardVideoType.RVT_StartAd);
        Run.Frames(1 / 60f);
        // The interstitial handler writes its screen name and the video handler writes a space and
        // its own, so the expected text also fixes the order: closes follow the order in which the
        // shows were called.
        Assert.Equal("menu Revive", shown);

        // A shown Pokkt interstitial is used up: while its recache fails, AdMob's is shown.
        PokktAds.SetPokktConfig("", "", null, false);
        Run.Frames(1.1f);
        ads.ShowInterstitial();
        Assert.Contains("ShowAdmobInteristial", Run.Log.ToString());
    }

    [Fact]
    public void AdMobVideoGrantsTheRewardOfItsType()
    {
        Start((settings, manager) => settings.isPokktEnabled = false);
        Settings settings = Settings.Instance;
        GameManager game = GameManager.Instance;
        settings.energy = 0;
        game.IsGameOver = true;
        // StartAd grants nothing, so energy, coins and the game-over flag all stay as they were
        // set.
        Watch(RewardVideoType.RVT_StartAd);
        Assert.Equal(0, settings.energy);
        Assert.Equal(0, settings.coins);
        Assert.True(game.IsGameOver);

        Watch(RewardVideoType.EnergyRevive);
        // Energy refills to the maxEnergy of 5 set at start.
        Assert.Equal(5, settings.energy);
        Watch(RewardVideoType.RVT_DailyBonus);
        // Coins go from 0 to 100, which is DailyBonus times the multiplier; with a DailyBonus of
        // 50 that makes the multiplier 2.
        Assert.Equal(100, settings.coins);
        Watch(RewardVideoType.RVT_Revive);
        Assert.False(game.IsGameOver);
        Watch(RewardVideoType.RVT_UnlockUtilities);
        Assert.True(game.IsUtilitiesUnlocked);
    }

    [Fact]
    public void PokktVideoGrantsThroughTheRevivePlacementThenCachesAgain()
    {
        // With no AdMob video id, the reward video can only come from Pokkt.
        Start((settings, manager) => settings.admobVideoAdId = "");
        Settings.Instance.energy = 0;
        ads.ShowRewardVideo(RewardVideoType.EnergyRevive);
        Run.Frames(1 / 60f);
        Assert.Equal(5, Settings.Instance.energy);
        // The shown Pokkt video is used up until its recache lands on a later frame, which the
        // next Frames call allows for.
        Assert.False(ads.IsRewardVideoAvailable());
        Run.Frames(1 / 60f);

        GameManager.Instance.IsGameOver = true;
        Watch(RewardVideoType.RVT_Revive);
        Assert.False(GameManager.Instance.IsGameOver);
    }

    [Fact]
    public void AdMobInterstitialComesBackAfterEachClose()
    {
        Start((settings, manager) => settings.isPokktEnabled = false);
        // Each round shows the interstitial, checks that it is gone, and waits for it to come back
        // before the next round asserts it again.
        for (int i = 0; i < 3; i++)
        {
            Assert.True(ads.IsInterstitialAvailable());
            ads.ShowInterstitial();
            Run.Frames(1 / 60f);
            Assert.False(ads.IsInterstitialAvailable());
            Run.Frames(1.1f);
        }
    }

    [Fact]
    public void AdMobReloadsAVideoThatFailedAfterTenSeconds()
    {
        Start((settings, manager) => settings.admobVideoAdId = "");
        Settings.Instance.isPokktEnabled = false;
        Settings.Instance.admobVideoAdId = "admob-video";
        Assert.False(ads.IsRewardVideoAvailable());
        // With Start's 2 added, the checks fall at 9.9 and 10.1, just either side of the ten
        // seconds in the test's name.
        Run.Frames(7.9f);
        Assert.False(ads.IsRewardVideoAvailable());
        Run.Frames(0.2f);
        Assert.True(ads.IsRewardVideoAvailable());
    }

    [Fact]
    public void PokktRetriesAFailedCacheOnlyWhileEnabled()
    {
        foreach (bool enabled in new[] { true, false })
        {
            Start((settings, manager) =>
            {
                // With every ad id and the Pokkt app id empty, nothing loads at start; the Pokkt
                // config is then set with both values, so only a retry can succeed.
                settings.admobVideoAdId = settings.admobInterstitalAdId = manager.PocketAppId = "";
                settings.isPokktEnabled = enabled;
            });
            Settings.Instance.isPokktEnabled = true;
            PokktAds.SetPokktConfig("pokkt-app", "pokkt-key", null, false);
            Assert.False(ads.IsInterstitialAvailable());
            ads.ShowInterstitial();
            Assert.Contains("ShowInterstitial unavailable", Run.Log.ToString());

            // With Start's 2 added, the video is checked at 29.9 and 30.1 and the interstitial at
            // 59.9 and 60.1; each becomes available only if Pokkt was enabled when the objects
            // woke, even though it is enabled at the time of the check.
            Run.Frames(27.9f);
            Assert.False(ads.IsRewardVideoAvailable());
            Run.Frames(0.2f);
            Assert.Equal(enabled, ads.IsRewardVideoAvailable());
            Run.Frames(29.8f);
            Assert.False(ads.IsInterstitialAvailable());
            Run.Frames(0.2f);
            Assert.Equal(enabled, ads.IsInterstitialAvailable());
        }
    }
}

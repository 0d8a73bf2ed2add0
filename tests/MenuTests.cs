/*
 * Tests the main menu: what opening it stores and shows, where each button leads, the store links,
 * the exit dialog and purchase results. Purchases are simulated by calling `onSuccess` directly
 * with a `Product`, and printed lines from ads, analytics, URLs and toasts are checked through the
 * text that `Run` returns.
 */
using Sdkbox;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void Opening_saves_the_first_unlock_and_hides_remove_ads_once_removed()
    {
        // The constructor cleared `PlayerPrefs`, so opening the menu must write the first unlock
        // itself.
        Assert.Equal(1, PlayerPrefs.GetInt("unlockedLevels"));
        Assert.True(Shown("MainMenu.removeAdsBtn"));
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Contains("analytics: screen MainMenu", Run());
        PlayerPrefs.SetInt("unlockedLevels", 5);
        PlayerPrefs.SetInt("removeAds", 1);
        // The next start must keep the stored count of 5 and restore a paused time scale to 1.
        Time.timeScale = 0;
        Host.Start();
        Assert.Equal(5, PlayerPrefs.GetInt("unlockedLevels"));
        Assert.False(Shown("MainMenu.removeAdsBtn"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Leaving_goes_to_level_character_or_vehicle_selection()
    {
        Assert.Contains("ad: admob interstitial", Run("click MainMenu.toLevelSelection", "wait 0.02"));
        Assert.Equal("LevelSelection", PlayerLoop.sceneName);
        Host.Start();
        Run("click MainMenu.toCharacterSelection");
        Assert.True(Shown("MainMenu.loading"));
        Run("wait 0.02");
        Assert.Equal("CharacterSelection", PlayerLoop.sceneName);
        Host.Start();
        Run("click MainMenu.toVehicleSelection", "wait 0.02");
        Assert.Equal("VehicleSelection", PlayerLoop.sceneName);
    }

    [Fact]
    public void Store_links_open_their_addresses_and_icons_sit_on_their_buttons()
    {
        // Links 3 and 4 take different paths. One opens a store address, the other only logs the
        // default case.
        var printed = Run("click MainMenu.RateUs", "click MainMenu.Marketing", "click MainMenu.MoreApps", "click Marketing.marketingLink 3", "click Marketing.marketingLink 4");
        Assert.Contains("open url: " + GameConstants.rateUsLink, printed);
        Assert.Contains("open url: " + GameConstants.marketingLink, printed);
        Assert.Contains("open url: " + GameConstants.moreAppsLink, printed);
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.example.city.taxi", printed);
        Assert.Contains("MarketingLink Default", printed);
        Assert.Equal("Marketing.icons[1]", Get("Marketing.buttons[1]").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void Exit_dialog_shows_hides_and_quits_and_the_back_key_opens_it_with_the_policy_panel_on()
    {
        Run("click MainMenu.toggleExitScreen true");
        Assert.True(Shown("MainMenu.exitPanel"));
        Run("click MainMenu.NoResumePlay");
        Assert.False(Shown("MainMenu.exitPanel"));
        // Without `policyPanelOn` the back key leaves the exit panel closed. With it on, the key
        // opens the panel and shows an interstitial ad.
        Run("key escape", "wait 0.04");
        Assert.False(Shown("MainMenu.exitPanel"));
        GameConstants.policyPanelOn = true;
        Assert.Contains("ad: chartboost interstitial", Run("key escape", "wait 0.04"));
        Assert.True(Shown("MainMenu.exitPanel"));
        Run("click MainMenu.YesExit");
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void A_purchase_reported_by_the_test_does_what_its_product_says()
    {
        // The unlock-all product sets 60 unlocked levels and turns on ad removal.
        Object.FindObjectOfType<MainMenu>().onSuccess(new Product { name = "All", id = "calvavex.rcb.unlockall" });
        Assert.Equal(60, PlayerPrefs.GetInt("unlockedLevels"));
        Assert.Equal(1, PlayerPrefs.GetInt("removeAds"));
        Assert.False(Shown("MainMenu.removeAdsBtn"));
        Assert.Contains("toast: All Levels Unlocked \nAds Removed", Run());
        PlayerPrefs.DeleteAll();
        // After prefs are cleared, the levels-only product leaves ad removal at 0.
        Object.FindObjectOfType<MainMenu>().onSuccess(new Product { name = "Levels", id = "calvavex.rcb.unlocklevels" });
        Assert.Equal(0, PlayerPrefs.GetInt("removeAds"));
        Run("click MainMenu.toLevelSelection", "wait 0.02", "click LevelSelection.toggleStorePanel true");
        // The count goes back to 1 before the level selection purchase, so the hidden `locks[29]`
        // shows that the purchase itself unlocked at least level 30.
        PlayerPrefs.SetInt("unlockedLevels", 1);
        Object.FindObjectOfType<LevelSelection>().onSuccess(new Product { name = "Levels", id = "calvavex.rcb.unlocklevels" });
        Assert.False(Shown("LevelSelection.locks[29]"));
        Assert.False(Shown("LevelSelection.storePanel"));
        Assert.Contains("analytics: InAppPurchase unlockLevels 1", Run());
    }
}

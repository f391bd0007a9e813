/*
 * Walks the shop reached from the pause menu: tab switching, star locks, coin checks, purchase
 * confirmation, equipping onto the archer, the reset buttons and the key that deletes the save.
 * OpenShop grants stars, and optionally coins, through buttons. The assertions read PlayerPrefs,
 * panel activity, labels and whether buttons are interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest
{
    /// <summary>
    /// The tests expect the star grant to give 50 stars and each coin grant 500 coins, against
    /// which Arrow1 costs 600 and Bow1 costs 1000.
    /// </summary>
    static void OpenShop(int coinGrants = 0)
    {
        Tap("PauseButton");
        Tap("ShopButton");
        Tap("GrantStarsButton");
        for (int i = 0; i < coinGrants; i++)
            Tap("GrantCoinsButton");
    }

    static bool Interactable(string item) => Get<Button>(item).interactable;

    [Fact]
    public void TheShopOpensOnTheArrowsTabAndSwitchesTabs()
    {
        Tap("PauseButton");
        Assert.True(Tap("ShopButton"));
        Assert.True(Find("ArrowsUpgradePanel").activeInHierarchy);
        Assert.False(Find("PausePanel").activeSelf);
        Assert.True(Find("UpgradeArcher").activeSelf);
        Assert.False(Find("MainArcher").activeSelf);
        Tap("BowsTabButton");
        Assert.True(Find("BowsUpgradePanel").activeInHierarchy);
        Assert.False(Find("ArrowsUpgradePanel").activeSelf);
        Assert.Equal("BowsTabSelected", Get<Image>("BowsTabButton").sprite.name);
        Assert.Equal("ArrowsTab", Get<Image>("ArrowsTabButton").sprite.name);
    }

    [Fact]
    public void OnAFreshSaveTheDefaultsAreEquippedAndTheRestLockedByStars()
    {
        Assert.Equal("Equipped", TextOf("ArrowPrice0"));
        Assert.Equal("Equipped", TextOf("BowPrice0"));
        Assert.Equal("600", TextOf("ArrowPrice1"));
        // A fresh save has no stars, so the thresholds of 11 and 13 keep these items locked.
        Assert.Equal("need 11", TextOf("ArrowStars1"));
        Assert.Equal("need 13", TextOf("BowStars1"));
        Assert.True(Find("ArrowLock1").activeSelf);
        Assert.False(Interactable("Arrow1") || Interactable("Bow8"));
        Tap("PauseButton");
        Tap("ShopButton");
        // A locked item's button is not interactable, so the tap reports false and opens no panel.
        Assert.False(Tap("Arrow1"));
        Assert.False(Find("NotEnoughCoinsPanel").activeSelf);
    }

    [Fact]
    public void GrantedStarsUnlockItemsUpToTheirThresholds()
    {
        OpenShop();
        Assert.Equal(50, PlayerPrefs.GetInt("PlayerStars"));
        // 50 stars clear the threshold of item 6 in both lists but not that of item 7.
        Assert.True(Interactable("Arrow6") && Interactable("Bow6"));
        Assert.False(Interactable("Arrow7") || Interactable("Bow7"));
        Assert.False(Find("ArrowLock6").activeSelf);
        Assert.True(Find("ArrowLock7").activeSelf);
    }

    [Fact]
    public void TooFewCoinsOpenTheNotEnoughCoinsPanel()
    {
        OpenShop(coinGrants: 1);
        Tap("Arrow1");
        Assert.True(Find("NotEnoughCoinsPanel").activeSelf);
        Assert.False(Find("ConfirmationPanel").activeSelf);
        Tap("CloseCoinsButton");
        Assert.False(Find("NotEnoughCoinsPanel").activeSelf);
    }

    [Fact]
    public void BuyingAndEquippingAnArrowDressesTheArcher()
    {
        OpenShop(coinGrants: 2);
        Tap("Arrow1");
        Assert.True(Find("ConfirmationPanel").activeSelf);
        Tap("BuyButton");
        // Two grants give 1000 coins, and buying Arrow1 at 600 leaves 400.
        Assert.Equal(400, PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Equal(1, PlayerPrefs.GetInt("arrowPurchaseStatus1"));
        Assert.True(Find("EquipPanel").activeSelf && Find("ArrowAcceptButton").activeSelf);
        Tap("ArrowAcceptButton");
        Assert.Equal("Arrow Equipped", TextOf("ShopMsgText"));
        Assert.Equal("Equipped", TextOf("ArrowPrice1"));
        // Equipping moves the flag from the default arrow to the bought one, shows PlayerArrow1
        // and hides PlayerArrow0.
        Assert.Equal(1, PlayerPrefs.GetInt("EuippedArrowNo1"));
        Assert.Equal(0, PlayerPrefs.GetInt("EuippedArrowNo0"));
        Assert.True(Find("PlayerArrow1").activeSelf);
        Assert.False(Find("PlayerArrow0").activeSelf);
        Assert.False(Find("EquipPanel").activeSelf);
    }

    [Fact]
    public void BuyingAndEquippingABowDressesTheArcher()
    {
        OpenShop(coinGrants: 3);
        Tap("BowsTabButton");
        Tap("Bow1");
        Tap("BuyButton");
        // Three grants give 1500 coins, and Bow1 at 1000 leaves 500.
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerCurrency"));
        Tap("BowAcceptButton");
        Assert.Equal("Bow Equipped", TextOf("ShopMsgText"));
        Assert.Equal(1, PlayerPrefs.GetInt("EuippedBowNo1"));
        Assert.True(Find("PlayerBow1").activeSelf);
        Assert.False(Find("PlayerBow0").activeSelf);
    }

    [Fact]
    public void AfterACoinGrantOnTheBowsTabBuyBuysTheBow()
    {
        OpenShop(coinGrants: 1);
        Tap("BowsTabButton");
        // The tests expect Buy to act on the open bows tab even after this grant, so all 1000
        // coins go on the bow and none on the arrow.
        Tap("GrantCoinsButton");
        Tap("Bow1");
        Tap("BuyButton");
        Assert.Equal(1, PlayerPrefs.GetInt("bowPurchaseStatus1"));
        Assert.Equal(0, PlayerPrefs.GetInt("arrowPurchaseStatus1"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerCurrency"));
    }

    [Fact]
    public void BackShowsTheSavedCoinsAndStarsInTheMenu()
    {
        OpenShop(coinGrants: 1);
        Tap("BackButton");
        Assert.Equal("500", TextOf("MenuCoinsText"));
        Assert.Equal("50", TextOf("MenuStarsText"));
        Assert.True(Find("PausePanel").activeSelf);
        Assert.False(Find("ShopPanel").activeSelf);
        Assert.True(Find("MainArcher").activeSelf);
    }

    [Fact]
    public void CancellingAPurchaseChargesNothingAndOnlyOwnedItemsEquip()
    {
        OpenShop(coinGrants: 2);
        Tap("Arrow1");
        Tap("CancelButton");
        Assert.False(Find("ConfirmationPanel").activeSelf);
        Assert.False(Find("ArrowSelected1").activeSelf);
        // Called directly to check that accepting an arrow that was never bought equips nothing.
        Get<WeaponUpgrades>("GameManager").acceptCurrentArrow();
        Assert.Equal(0, PlayerPrefs.GetInt("EuippedArrowNo1"));
        Assert.Equal(1000, PlayerPrefs.GetInt("PlayerCurrency"));
    }

    [Fact]
    public void AnOwnedItemIsChargedOnceAndTheEquippedOneOnlySaysSo()
    {
        OpenShop(coinGrants: 2);
        Tap("Arrow1");
        Tap("BuyButton");
        Tap("UnEquipButton");
        Assert.False(Find("EquipPanel").activeSelf);
        Tap("Arrow1");
        // An owned item skips the confirmation and opens the equip panel, so it is not charged a
        // second time.
        Assert.True(Find("EquipPanel").activeSelf);
        Assert.False(Find("ConfirmationPanel").activeSelf);
        Assert.Equal(400, PlayerPrefs.GetInt("PlayerCurrency"));
        Tap("Arrow0");
        Assert.Equal("Already Equipped", TextOf("ShopMsgText"));
        // At 50 fps this is 55 frames, and the message is expected to be empty after just over a
        // second.
        Wait(1.1f);
        Assert.Equal("", TextOf("ShopMsgText"));
    }

    [Fact]
    public void BuyingAfterGoingBackAndReopeningTheShopBuysTheArrow()
    {
        OpenShop(coinGrants: 2);
        Tap("BackButton");
        Tap("ShopButton");
        Tap("Arrow1");
        Tap("BuyButton");
        Assert.Equal(1, PlayerPrefs.GetInt("arrowPurchaseStatus1"));
    }

    [Fact]
    public void ResettingEveryUpgradeReturnsToTheDefaults()
    {
        OpenShop(coinGrants: 2);
        Tap("Arrow1");
        Tap("BuyButton");
        Tap("ArrowAcceptButton");
        Tap("ResetEveryUpgradeButton");
        // The sum is zero only if both the stars and the coins were reset.
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerStars") + PlayerPrefs.GetInt("PlayerCurrency"));
        Assert.Equal(0, PlayerPrefs.GetInt("arrowPurchaseStatus1"));
        Assert.Equal(1, PlayerPrefs.GetInt("EuippedArrowNo0"));
        Assert.Equal("Equipped", TextOf("ArrowPrice0"));
        Assert.False(Interactable("Arrow1"));
    }

    [Fact]
    public void ResetUpgradesEquipsTheDefaultsWhenNothingIsOwned()
    {
        // Clearing the default's flag first shows that the reset sets it back when nothing else is
        // owned.
        PlayerPrefs.SetInt("EuippedArrowNo0", 0);
        Tap("PauseButton");
        Tap("ShopButton");
        Tap("ResetUpgradesButton");
        Assert.Equal(1, PlayerPrefs.GetInt("EuippedArrowNo0"));
        Assert.True(Find("ArrowSelected0").activeSelf);
    }

    [Fact]
    public void KeyDDeletesEverySavedKey()
    {
        Tap("PauseButton");
        Tap("ShopButton");
        Tap("GrantCoinsButton");
        Input.PressKey(KeyCode.D);
        // One 20 ms frame at 50 fps lets an update read the key press.
        Wait(0.02f);
        Assert.Empty(PlayerPrefs.Saved);
        Assert.Equal("0", TextOf("PlayerCurrencyText"));
    }
}

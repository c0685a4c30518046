/*
 * Drives the garage store and the in-app video store with typed commands and checks saved data,
 * panel states and which products were requested. Store and Shop are reached through the main
 * menu's fields each time they are read. Payments installs a purchase delegate that records each
 * requested product id and approves or declines every request, so a test can see both what was
 * asked for and whether a grant followed. Purchases made with no delegate set, while offline, or
 * without enough currency are expected to grant nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
    static RGF_Store Store
    {
        // Looked up on every read, so it always reflects the current menu scene.
        get { return Get<RGF_MainMenu>("Menu").store; }
    }

    static RGF_InAppStore Shop
    {
        get { return Get<RGF_MainMenu>("Menu").watchVideoPannel.GetComponent<RGF_InAppStore>(); }
    }

    static void Repeat(string line, int times)
    {
        Play(Enumerable.Repeat(line, times).ToArray());
    }

    static List<string> Payments(bool paid = true)
    {
        List<string> asked = new List<string>();
        // The delegate appends to the same list that is returned, so the list fills as later
        // commands run. It stops filling once a test replaces UnityPurchasing.payment.
        UnityPurchasing.payment = p => { asked.Add(p.definition.id); return paid; };
        return asked;
    }

    [Fact]
    public void G1_BrowseVehicles()
    {
        Menu();
        // Browsing, closing and reopening the garage must leave exactly one vehicle shown.
        Play("click Menu BtnClick btnPlay", "click WeaponPanel NextVehicle", "click WeaponPanel NextVehicle", "click WeaponPanel Close", "click Menu BtnClick btnPlay");
        RGF_Store s = Store;
        Assert.Equal(1, s.carselect.Count(c => c.activeSelf));
        // Vehicle 1 is unowned, so Buy shows instead of Select, along with Previous, at a price of
        // 500.
        Play("click WeaponPanel NextVehicle");
        Assert.True(s.carselect[1].activeSelf && s.buyButton.activeSelf && s.BtnPrevious.activeSelf && !s.selectButton.activeSelf);
        Assert.Equal("500", s.priceText.text);
        // Nine more Next clicks reach vehicle 9, where Next hides. Ten Previous clicks return to
        // the owned vehicle 0, where Select shows and Previous hides.
        Repeat("click WeaponPanel NextVehicle", 9);
        Assert.True(s.carselect[9].activeSelf && !s.carselect[8].activeSelf && !s.BtnNext.activeSelf);
        Assert.Equal("5000", s.priceText.text);
        Repeat("click WeaponPanel PreviousVehicle", 10);
        Assert.True(s.carselect[0].activeSelf && s.selectButton.activeSelf && s.BtnNext.activeSelf);
        Assert.False(s.BtnPrevious.activeSelf || s.buyButton.activeSelf || s.carselect[1].activeSelf);
        // Picking item 3 saves it as current, shows only that item, highlights its button and
        // shows its price of 1200. Index 10 matches no item and changes nothing shown.
        Play("click WeaponPanel SelectedGun 3");
        Assert.Equal(3, Saved.GetCurrentGunIndex());
        Assert.True(s.Items[3].activeSelf && s.buyButton.activeSelf);
        Assert.Same(s.hoverImageGunBtn, s.allGunsBtnImage[3].sprite);
        Assert.Equal("1200", s.priceText.text);
        Play("click WeaponPanel SelectedGun 10");
        Assert.True(s.Items[3].activeSelf && s.Items.Count(i => i.activeSelf) == 1);
        Assert.Equal("1200", s.priceText.text);
        // An item picked ahead of or behind the shown vehicle: index stays at the end item.
        Play("click WeaponPanel SelectedGun 9", "click WeaponPanel NextVehicle");
        Assert.Equal(9, Saved.GetCurrentGunIndex());
        // Pick 0, Next, pick 0 again, Previous: the saved index ends at 0 and vehicle 0 is shown.
        Play("click WeaponPanel SelectedGun 0", "click WeaponPanel NextVehicle", "click WeaponPanel SelectedGun 0", "click WeaponPanel PreviousVehicle");
        Assert.Equal(0, Saved.GetCurrentGunIndex());
        Assert.True(s.carselect[0].activeSelf);
    }

    [Fact]
    public void G2_BuyWithGold()
    {
        // Exactly 500 pays for vehicle 1 (500 → 0) and adds it to the owned list. 799 is short of
        // vehicle 2's price, so the error panel opens and nothing changes.
        Saved.SetGold(500);
        Menu();
        Play("click Menu BtnClick btnPlay", "click WeaponPanel NextVehicle", "click WeaponPanel Buy");
        RGF_Store s = Store;
        Assert.Equal(0, Saved.GetGold());
        Assert.Equal(new[] { 0, 1 }, Saved.GetPurchaseItemList());
        Assert.True(s.selectButton.activeSelf && !s.buyButton.activeSelf && !s.errorPannel.activeSelf);
        Saved.SetGold(799);
        Play("click WeaponPanel NextVehicle", "click WeaponPanel Buy");
        Assert.True(s.errorPannel.activeSelf);
        Assert.Equal(799, Saved.GetGold());
        Assert.Equal(new[] { 0, 1 }, Saved.GetPurchaseItemList());
        Play("click WeaponPanel CancelBtn");
        Assert.False(s.errorPannel.activeSelf);
    }

    [Fact]
    public void G3_LeaveGarage()
    {
        Menu();
        // Close brings back the main menu and re-enables the menu camera. SelectBtn saves the
        // shown vehicle, index 1, and opens mode selection with the garage hidden.
        Play("click Menu BtnClick btnPlay", "click WeaponPanel Close");
        RGF_Store s = Store;
        Assert.True(GameObject.Find("MainMenu").activeSelf && s.camermove.GetComponent<Camera>().enabled);
        Assert.False(s.gameObject.activeSelf || s.grage.activeSelf || s.carselection.activeSelf);
        Play("click Menu BtnClick btnPlay", "click WeaponPanel NextVehicle", "click WeaponPanel SelectBtn");
        Assert.True(s.ModeSelection.activeSelf);
        Assert.False(s.gameObject.activeSelf || s.grage.activeSelf || s.carselect[1].activeSelf);
        Assert.Equal(1, Saved.GetCurrentGunIndex());
    }

    [Fact]
    public void G4_UnlockAll()
    {
        // The first Unlock All runs with no payment delegate set and must grant nothing: the owned
        // list stays { 0, 3 } and ads stay on.
        Saved.SetPurchasedItemList(new[] { 0, 3 });
        Menu();
        ShowBanner();
        Play("click Menu BtnClick btnPlay", "click WeaponPanel UnlockAll", "wait 0.1");
        RGF_MainMenu menu = Get<RGF_MainMenu>("Menu");
        Assert.Equal(new[] { 0, 3 }, Saved.GetPurchaseItemList());
        Assert.Equal(0, Saved.GetUnlockAllPurchased() + PlayerPrefs.GetInt("RemoveAds"));
        Assert.True(menu.removeadbtn.activeSelf && AdMob.bannerLoaded);
        List<string> asked = Payments();
        // Once approved, a single unlock_all request owns every index from 0 to 9 and also removes
        // ads. The list is sorted because its order after the grant is not fixed.
        Play("click WeaponPanel UnlockAll", "wait 0.1");
        Assert.Equal(new[] { "unlock_all" }, asked);
        Assert.Equal(Enumerable.Range(0, 10), Saved.GetPurchaseItemList().OrderBy(i => i));
        Assert.Equal(1, Saved.GetUnlockAllPurchased());
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.False(menu.removeadbtn.activeSelf || AdMob.bannerLoaded);
    }

    [Fact]
    public void G5_ToTheVideoStore()
    {
        Menu();
        // Buy without gold opens the error panel, and WatchVideo closes both it and the garage for
        // the video store. StorePannel reaches the video store the same way.
        Play("click Menu BtnClick btnPlay", "click WeaponPanel NextVehicle", "click WeaponPanel Buy", "click WeaponPanel WatchVideo");
        RGF_Store s = Store;
        Assert.True(Shop.gameObject.activeSelf);
        Assert.False(s.gameObject.activeSelf || s.errorPannel.activeSelf);
        Play("click VideoStore BtnClick btnCancel", "click WeaponPanel StorePannel");
        Assert.True(Shop.gameObject.activeSelf);
        Assert.False(s.gameObject.activeSelf);
    }

    [Fact]
    public void S1_StoreTabs()
    {
        Menu();
        // With the flag set, the store opens on the Cash tab.
        RGF_GlobalConstant.isCashPannel = true;
        Play("click Menu BtnClick btnFreeCoins");
        RGF_InAppStore shop = Shop;
        GameObject[] views = { shop.GoldScrollView, shop.CashScrollView, shop.FreeCoinsScrollView, shop.ItemScrollView };
        Assert.Equal(new[] { shop.CashScrollView }, views.Where(v => v.activeSelf));
        string[] tabs = { "Gold", "Cash", "FreeCoins", "Items" };
        for (int i = 0; i < tabs.Length; i++)
        {
            // Each tab shows only its own view and gives only its own button the hover sprite,
            // compared by index 0 to 3 in tab order.
            Play("click VideoStore BtnClick " + tabs[i]);
            Assert.Equal(new[] { views[i] }, views.Where(v => v.activeSelf));
            Assert.Equal(new[] { i }, Enumerable.Range(0, 4).Where(n => shop.allBtnImages[n].sprite == shop.hoverImageUperButton));
        }
        shop.erroPanel.SetActive(true);
        shop.notEnoughMoneyPannel.SetActive(true);
        // The video panel hides the main panel and pauses time at timeScale 0. btnCancel restores
        // 1, re-shows the main panel and closes the store.
        Play("click VideoStore BtnClick btnErrorOk", "click VideoStore BtnClick BtnWatchVideoPannel");
        Assert.False(shop.erroPanel.activeSelf || shop.notEnoughMoneyPannel.activeSelf || shop.mainPannel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Play("click VideoStore BtnClick btnCancel");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(shop.mainPannel.activeSelf && !shop.gameObject.activeSelf);
        // Reopening without setting the flag again opens on Gold.
        Play("click Menu BtnClick btnFreeCoins");
        Assert.Equal(new[] { shop.GoldScrollView }, views.Where(v => v.activeSelf));
    }

    [Fact]
    public void S2_FreeCoinsByVideo()
    {
        Menu();
        Play("click Menu BtnClick btnFreeCoins");
        RGF_InAppStore shop = Shop;
        int gold = 0;
        for (int n = 0; n < 7; n++)
        {
            // For each pack, one click fewer than its required count leaves the counter showing
            // that number with no gold paid. If a pack needed 3, two clicks show "2" and the third
            // pays its reward and shows "0".
            Repeat("click VideoStore FreeCashBtnClick " + (n + 1), shop.numberOfvideo[n] - 1);
            Assert.Equal(shop.numberOfvideo[n] - 1 + "", shop.watchvideoCount[n].text);
            Assert.Equal(gold, Saved.GetGold());
            Play("click VideoStore FreeCashBtnClick " + (n + 1));
            gold += shop.reward[n];
            Assert.Equal(gold, Saved.GetGold());
            Assert.Equal("0", shop.watchvideoCount[n].text);
        }
        // After a payout the counter starts again, so one more click on pack 2 shows "1".
        Play("click VideoStore FreeCashBtnClick 2");
        Assert.Equal("1", shop.watchvideoCount[1].text);
    }

    [Fact]
    public void S2_OfflineOpensErrorPanelAndPlaysNothing()
    {
        Menu();
        Play("click Menu BtnClick btnFreeCoins");
        // Offline, a video click opens the error panel and neither gold nor the first pack's video
        // count changes.
        Application.internetReachability = NetworkReachability.NotReachable;
        Play("click VideoStore FreeCashBtnClick 1", "wait 0.5");
        Assert.True(Shop.erroPanel.activeSelf);
        Assert.Equal(0, Saved.GetGold() + Saved.GetWatchVideo1());
    }

    [Fact]
    public void S3_GoldPacks()
    {
        Menu();
        // With no payment delegate the pack is declined and the gold stays 0.
        Play("click Menu BtnClick btnFreeCoins", "click VideoStore InAppGoldClick 1", "wait 0.1");
        Assert.Equal(0, Saved.GetGold());
        List<string> asked = Payments();
        // Button index 1 requests gold_pack_2 and pays 1200. Offline, a third click opens the
        // error panel without sending a request, so the list still holds one id.
        Play("click VideoStore InAppGoldClick 1", "wait 0.5");
        Assert.Equal(new[] { "gold_pack_2" }, asked);
        Assert.Equal(1200, Saved.GetGold());
        Application.internetReachability = NetworkReachability.NotReachable;
        Play("click VideoStore InAppGoldClick 1", "wait 0.1");
        Assert.True(Shop.erroPanel.activeSelf);
        Assert.Single(asked);
    }

    [Fact]
    public void S3_ForgedOrRepeatedDeliveryGrantsNothing()
    {
        Menu();
        Product paid = null;
        // The approved product is captured so it can be delivered a second time below. The gold
        // stays at the single pack's 500.
        UnityPurchasing.payment = p => { paid = p; return true; };
        Play("click Menu BtnClick btnFreeCoins", "click VideoStore InAppGoldClick 0", "wait 0.1");
        MyIAPManager iap = Get<MyIAPManager>("MyIAPManager");
        iap.ProcessPurchase(new PurchaseEventArgs(paid));
        Assert.Equal(500, Saved.GetGold());
        // A pack asked for and declined, then delivered with a receipt this store did not issue.
        UnityPurchasing.payment = null;
        Play("click VideoStore InAppGoldClick 0", "wait 0.1");
        iap.ProcessPurchase(new PurchaseEventArgs(new Product("gold_pack_1", ProductType.Consumable, "forged", "T1")));
        Assert.Equal(500, Saved.GetGold());
    }

    [Fact]
    public void S4_ItemStore()
    {
        // 1010 coins pay for items 0 to 4 exactly, leaving 0 coins, 500 gold, 3 grenades, 2 health
        // kits and items 3 and 4 owned.
        Saved.SetCoins(1010);
        Menu();
        Play("click Menu BtnClick btnFreeCoins", "click VideoStore BtnClick Items");
        Play("click VideoStore ItemBtnClick 0", "click VideoStore ItemBtnClick 1", "click VideoStore ItemBtnClick 2", "click VideoStore ItemBtnClick 3", "click VideoStore ItemBtnClick 4");
        Assert.Equal(new[] { 500, 0, 3, 2 }, new[] { Saved.GetGold(), Saved.GetCoins(), Saved.GetGarnade(), Saved.GetHealthKit() });
        Assert.Equal(new[] { 0, 3, 4 }, Saved.GetPurchaseItemList());
        Assert.False(Shop.notEnoughMoneyPannel.activeSelf);
        // 99 coins are too few for item 0, so the not-enough-money panel opens and nothing
        // changes.
        Saved.SetCoins(99);
        Play("click VideoStore ItemBtnClick 0");
        Assert.True(Shop.notEnoughMoneyPannel.activeSelf);
        Assert.Equal(new[] { 500, 99 }, new[] { Saved.GetGold(), Saved.GetCoins() });
    }

    [Fact]
    public void S5_CashPacks()
    {
        Menu();
        Play("click Menu BtnClick btnFreeCoins");
        Application.internetReachability = NetworkReachability.NotReachable;
        Play("click VideoStore InAppCashClick 0");
        Assert.True(Shop.erroPanel.activeSelf);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        List<string> asked = Payments(false);
        // A declined cash pack logs no coin message, and an approved one does. The recorded list
        // holds only the first request, because the second delegate no longer records.
        Assert.DoesNotContain("1000 Coins Added", Log(() => Play("click MyIAPManager CashInApp 0 1000", "wait 0.1")));
        UnityPurchasing.payment = p => true;
        Assert.Contains("1000 Coins Added", Log(() => Play("click MyIAPManager CashInApp 0 1000", "wait 0.1")));
        Assert.Equal(new[] { "cash_pack_1" }, asked);
    }

    [Fact]
    public void S6_PurchaseButtons()
    {
        Menu();
        List<string> asked = Payments();
        // InApp buttons 0, 1 and 5 request gold_pack_1, gold_pack_2 and remove_ads. The requests
        // are approved, yet gold and the remove-ads flag stay at 0 and the button stays visible.
        Play("click Menu BtnClick btnFreeCoins", "click InApp0 Clicked", "click InApp1 Clicked", "click InApp5 Clicked", "wait 0.1");
        Assert.Equal(new[] { "gold_pack_1", "gold_pack_2", "remove_ads" }, asked);
        Assert.Equal(0, Saved.GetGold() + PlayerPrefs.GetInt("RemoveAds"));
        Assert.True(Get<RGF_MainMenu>("Menu").removeadbtn.activeSelf);
        // With inappNumber changed to 3, a click sends no new request and the count stays at 3.
        Get<InAppPurchased>("InApp0").inappNumber = 3;
        Play("click InApp0 Clicked", "wait 0.1");
        Assert.Equal(3, asked.Count);
    }

    [Fact]
    public void S7_PurchaseSetup()
    {
        Program.Start();
        // Both product lists are still empty at 4.9 seconds and filled after 5.1: gold_pack_1 to
        // gold_pack_7 and cash_pack_1.
        Play("wait 4.9");
        MyIAPManager iap = Get<MyIAPManager>("MyIAPManager");
        Assert.Empty(iap.goldList.Concat(iap.cashList));
        Play("wait 0.2");
        Assert.Equal(Enumerable.Range(1, 7).Select(i => "gold_pack_" + i), iap.goldList.Select(p => p.purchaseID));
        Assert.Equal(new[] { "cash_pack_1" }, iap.cashList.Select(p => p.purchaseID));
        List<string> asked = Payments(false);
        // Every catalogue id plus "subscription" is bought through a declined delegate, and the
        // recorded requests must match the catalogue in order. Restore is reported as not
        // supported.
        string[] catalogue = MyIAPManager.purchaseIDController.Select(p => p.purchaseID).Append("subscription").ToArray();
        Play(catalogue.Select(id => "click MyIAPManager BuyProductID " + id + " 0").ToArray());
        Assert.Contains("Not supported on this platform", Log(() => Play("click MyIAPManager RestorePurchases", "wait 0.1")));
        Assert.Equal(catalogue, asked);
    }
}

/*
 * Runs the shop screen. It has four tabs (gold, cash, free coins, items), switched by enabling one
 * scroll view and highlighting one of allBtnImages, plus a separate video store panel that pauses
 * the game. Balances, watch-video counters and purchased items live in RGF_GameData.Instance,
 * while flags shared with other screens, such as isCashPannel, watchVideo and GoldValue, live in
 * RGF_GlobalConstant. Start fills the price and reward labels from the Inspector arrays and caches
 * the sound manager and MyIAPManager, which the click handlers then use without checks. Rewarded
 * ads are tried on three networks in turn, and Unity Ads results come back through
 * HandleShowResult.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Advertisements;
using I2.Loc;

public class RGF_InAppStore : MonoBehaviour
{
	/// <summary>
	/// The arrays in this group are parallel: index k serves the saved counter used by
	/// Watch(k+1)Success. Start needs at least seven entries in numberOfvideo, watchvideoCount and
	/// TotalWatchVideoText, and one rewardText per reward entry.
	/// </summary>
	[Header("[Watch Video Store]")]
	public int[] numberOfvideo;  //total num of with video per reward
	public int[] reward;  //total reward coins per number of watch video
	public Text[] watchvideoCount;   //total video watch count
	public Text[] TotalWatchVideoText;
	public Text[] rewardText;

	//Gold Store...
	[Header("[Gold Store]")]
	public float[] priceGold; //price of gold in dollar
	/// <summary>
	/// priceGold only sets the loop length in Start, because the gold price label is fixed text;
	/// rewardGold[id] is the amount InAppGoldClick passes to the purchase manager.
	/// </summary>
	public int[] rewardGold; //gold reward
	public Text[] priceGoldText;
	public Text[] rewardGoldText;

	//Cash Store....
	[Header("[Cash Store]")]
	public float[] priceCash;
	/// <summary>
	/// priceCash and rewardCash are only displayed, each with a dollar prefix; priceCashText and
	/// rewardCashText need as many entries as priceCash.
	/// </summary>
	public int[] rewardCash;
	public Text[] priceCashText;
	public Text[] rewardCashText;

	[Header("[Item Store]")]
	public bool isItemStoreUse = true;
	/// <summary>
	/// Entries are bought with coins in ItemBtnClick, addressed by their index in this array.
	/// </summary>
	public Items[] ItemStore;

	//current coin and gold coin...
	public Text money;
	public Text gold;

	public GameObject videoStore;
	public GameObject mainPannel;

	RGF_SoundManager soundmanager;

	public GameObject erroPanel;
	public GameObject gunStore;
	public GameObject notEnoughMoneyPannel;

	private MyIAPManager inAppScript;

	public GameObject GoldScrollView;
	public GameObject CashScrollView;
	public GameObject ItemScrollView;
	public GameObject FreeCoinsScrollView;
	public GameObject btnItemStore;
	/// <summary>
	/// Tab buttons by index: 0 gold, 1 cash, 2 free coins, 3 items. Every tab switch resets all of
	/// them to normalImageUperButton before one gets hoverImageUperButton, so at least four entries
	/// are needed.
	/// </summary>
	public Image[] allBtnImages;
	public Sprite hoverImageUperButton;
	public Sprite normalImageUperButton;
	public GameObject adpic;

	/// <summary>
	/// Scratch list rebuilt from the saved purchase list on each gun or car purchase; it carries
	/// nothing between purchases.
	/// </summary>
	private List<int> purcaseItemindexList = new List<int>();

	/// <summary>
	/// Runs every time the store is shown, before Start on the first showing. isCashPannel acts as
	/// a one-shot request, set elsewhere, to open on the cash tab; it is cleared here so the next
	/// opening falls back to the gold tab.
	/// </summary>
	private void OnEnable()
	{
		Debug.Log("!! RGF_InAppStore OnEnable =======");
		if (RGF_GlobalConstant.isCashPannel)
		{
			Debug.Log("!! RGF_InAppStore OnEnable ===1111====");
			RGF_GlobalConstant.isCashPannel = false;
			GoldScrollView.SetActive(false);
			CashScrollView.SetActive(true);
			ItemScrollView.SetActive(false);
			FreeCoinsScrollView.SetActive(false);
			for (int i = 0; i < allBtnImages.Length; i++)
			{
				allBtnImages[i].sprite = normalImageUperButton;
			}
			allBtnImages[1].sprite = hoverImageUperButton;
		}
		else
		{
			// The default path clears all three tab request flags, opens the gold tab and hides
			// four fixed children of the gold list by path. Transform.Find returns null for a
			// missing path, so renaming those children makes these lines throw.
			RGF_GlobalConstant.isGoldPannel = false;
			RGF_GlobalConstant.isFreeCashPannel = false;
			RGF_GlobalConstant.isCashPannel = false;
			GoldScrollView.SetActive(true);
			CashScrollView.SetActive(false);
			ItemScrollView.SetActive(false);
			FreeCoinsScrollView.SetActive(false);
			for (int i = 0; i < allBtnImages.Length; i++)
			{
				allBtnImages[i].sprite = normalImageUperButton;
			}
			allBtnImages[0].sprite = hoverImageUperButton;
			GoldScrollView.transform.Find("Viewport/Content/Item1 (1)").gameObject.SetActive(false);
			GoldScrollView.transform.Find("Viewport/Content/Item1 (2)").gameObject.SetActive(false);
			GoldScrollView.transform.Find("Viewport/Content/Item1 (3)").gameObject.SetActive(false);
			GoldScrollView.transform.Find("Viewport/Content/Item1 (4)").gameObject.SetActive(false);
			// GameObject.Find only sees active objects, so FreeCoins is hidden only when it is
			// currently active.
			if (GameObject.Find("FreeCoins"))
				GameObject.Find("FreeCoins").SetActive(false);
		}
	}

	void Start()
	{
		Debug.Log("!! RGF_InAppStore Start =======");
		if (!isItemStoreUse)
		{
			btnItemStore.SetActive(false);
		}
		// The saved progress toward each video goal is shown here, and TotalWatchVideoText below
		// shows the goal itself, e.g. 2 of 5.
		watchvideoCount[0].text = RGF_GameData.Instance.GetWatchVideo1() + "";
		watchvideoCount[1].text = RGF_GameData.Instance.GetWatchVideo2() + "";
		watchvideoCount[2].text = RGF_GameData.Instance.GetWatchVideo3() + "";
		watchvideoCount[3].text = RGF_GameData.Instance.GetWatchVideo4() + "";
		watchvideoCount[4].text = RGF_GameData.Instance.GetWatchVideo5() + "";
		watchvideoCount[5].text = RGF_GameData.Instance.GetWatchVideo6() + "";
		watchvideoCount[6].text = RGF_GameData.Instance.GetWatchVideo7() + "";

		money.text = RGF_GameData.Instance.GetCoins() + "";
		TotalWatchVideoText[0].text = numberOfvideo[0] + "";
		TotalWatchVideoText[1].text = numberOfvideo[1] + "";
		TotalWatchVideoText[2].text = numberOfvideo[2] + "";
		TotalWatchVideoText[3].text = numberOfvideo[3] + "";
		TotalWatchVideoText[4].text = numberOfvideo[4] + "";
		TotalWatchVideoText[5].text = numberOfvideo[5] + "";
		TotalWatchVideoText[6].text = numberOfvideo[6] + "";
		// Each loop bound comes from a price or reward array, so every text array must be at least
		// as long as the array that drives its loop.
		for (int i = 0; i < priceGold.Length; i++)
		{
			priceGoldText[i].text = "免费";
			rewardGoldText[i].text = rewardGold[i] + "";
		}
		for (int j = 0; j < priceCash.Length; j++)
		{
			priceCashText[j].text = "$ " + priceCash[j] + "";
			rewardCashText[j].text = "$ " + rewardCash[j] + "";
		}
		for (int k = 0; k < reward.Length; k++)
		{
			rewardText[k].text = "$" + reward[k] + "";
		}
		for (int m = 0; m < ItemStore.Length; m++)
		{
			ItemStore[m].priceItemText.text = ItemStore[m].priceItem + "";
			ItemStore[m].rewardItemText.text = ItemStore[m].rewardItem + "";
		}

		// Both lookups must succeed here, since later handlers dereference these fields; the IAP
		// manager is found by its scene object name.
		soundmanager = FindObjectOfType<RGF_SoundManager>();
		inAppScript = GameObject.Find("MyIAPManager").GetComponent<MyIAPManager>();
	}
	/// <summary>
	/// Gold is re-read every frame, so changes made by other scripts show without a callback; coins
	/// are only refreshed in Start and when the video store opens.
	/// </summary>
	void Update()
	{
		gold.text = RGF_GameData.Instance.GetGold() + "";
	}

	/// <summary>
	/// Counts one finished video for slot 0 and pays out when the saved count reaches
	/// numberOfvideo[0]. With numberOfvideo[0] = 3 and reward[0] = 50, the third call adds 50 gold
	/// and resets the counter, so the label shows 0. Watch2Success to Watch7Success repeat this for
	/// slots 1 to 6 with their own counters.
	/// </summary>
	public void Watch1Success()
	{
		int count = RGF_GameData.Instance.GetWatchVideo1();
		count++;
		RGF_GameData.Instance.SetWatchVideo1(count);
		if (RGF_GameData.Instance.GetWatchVideo1() == numberOfvideo[0])
		{
			int reward1 = RGF_GameData.Instance.GetGold();
			reward1 = reward1 + reward[0];
			RGF_GameData.Instance.SetGold(reward1);
			RGF_GameData.Instance.SetWatchVideo1(0);
		}
		watchvideoCount[0].text = RGF_GameData.Instance.GetWatchVideo1() + "";
		gold.text = RGF_GameData.Instance.GetGold() + "";
	}
	public void Watch2Success()
	{
		int count = RGF_GameData.Instance.GetWatchVideo2();
		count++;
		RGF_GameData.Instance.SetWatchVideo2(count);
		if (RGF_GameData.Instance.GetWatchVideo2() == numberOfvideo[1])
		{
			int reward2 = RGF_GameData.Instance.GetGold();
			reward2 = reward2 + reward[1];
			RGF_GameData.Instance.SetGold(reward2);
			RGF_GameData.Instance.SetWatchVideo2(0);
		}
		watchvideoCount[1].text = RGF_GameData.Instance.GetWatchVideo2() + "";

		gold.text = RGF_GameData.Instance.GetGold() + "";
	}
	public void Watch3Success()
	{

		int count = RGF_GameData.Instance.GetWatchVideo3();
		count++;
		RGF_GameData.Instance.SetWatchVideo3(count);
		if (RGF_GameData.Instance.GetWatchVideo3() == numberOfvideo[2])
		{
			int reward3 = RGF_GameData.Instance.GetGold();
			reward3 = reward3 + reward[2];
			RGF_GameData.Instance.SetGold(reward3);
			RGF_GameData.Instance.SetWatchVideo3(0);
		}
		watchvideoCount[2].text = RGF_GameData.Instance.GetWatchVideo3() + "";

		gold.text = RGF_GameData.Instance.GetGold() + "";
	}
	public void Watch4Success()
	{


		int count = RGF_GameData.Instance.GetWatchVideo4();
		count++;
		RGF_GameData.Instance.SetWatchVideo4(count);
		if (RGF_GameData.Instance.GetWatchVideo4() == numberOfvideo[3])
		{
			int reward4 = RGF_GameData.Instance.GetGold();
			reward4 = reward4 + reward[3];
			RGF_GameData.Instance.SetGold(reward4);
			RGF_GameData.Instance.SetWatchVideo4(0);
		}
		watchvideoCount[3].text = RGF_GameData.Instance.GetWatchVideo4() + "";

		gold.text = RGF_GameData.Instance.GetGold() + "";
	}
	public void Watch5Success()
	{

		int count = RGF_GameData.Instance.GetWatchVideo5();
		count++;
		RGF_GameData.Instance.SetWatchVideo5(count);
		if (RGF_GameData.Instance.GetWatchVideo5() == numberOfvideo[4])
		{
			int reward5 = RGF_GameData.Instance.GetGold();
			reward5 = reward5 + reward[4];
			RGF_GameData.Instance.SetGold(reward5);
			RGF_GameData.Instance.SetWatchVideo5(0);
		}
		watchvideoCount[4].text = RGF_GameData.Instance.GetWatchVideo5() + "";

		gold.text = RGF_GameData.Instance.GetGold() + "";
	}
	public void Watch6Success()
	{

		int count = RGF_GameData.Instance.GetWatchVideo6();
		count++;
		RGF_GameData.Instance.SetWatchVideo6(count);
		if (RGF_GameData.Instance.GetWatchVideo6() == numberOfvideo[5])
		{
			int reward6 = RGF_GameData.Instance.GetGold();
			reward6 = reward6 + reward[5];
			RGF_GameData.Instance.SetGold(reward6);
			RGF_GameData.Instance.SetWatchVideo6(0);
		}
		watchvideoCount[5].text = RGF_GameData.Instance.GetWatchVideo6() + "";
		gold.text = RGF_GameData.Instance.GetGold() + "";
	}

	public void Watch7Success()
	{
		int count = RGF_GameData.Instance.GetWatchVideo7();
		count++;
		RGF_GameData.Instance.SetWatchVideo7(count);
		if (RGF_GameData.Instance.GetWatchVideo7() == numberOfvideo[6])
		{
			int reward7 = RGF_GameData.Instance.GetGold();
			reward7 = reward7 + reward[6];
			RGF_GameData.Instance.SetGold(reward7);
			RGF_GameData.Instance.SetWatchVideo7(0);
		}
		watchvideoCount[6].text = RGF_GameData.Instance.GetWatchVideo7() + "";
		gold.text = RGF_GameData.Instance.GetGold() + "";
	}

	/// <summary>
	/// Dispatches UI buttons by exact, case-sensitive name, and an unknown name does nothing. The
	/// checks are independent ifs, so btnCancel runs both the ad block here and the panel block
	/// further down, in that order.
	/// </summary>
	public void BtnClick(string name)
	{
		Debug.Log("devlog--RGF_InAppStore BtnClick ======" + name);
		if (name.Equals("btnCancel"))
		{
			MyAdvertisementManager.OnShowNativeAds(3);
			MyAdvertisementManager.OnShowBannerAds(true, true);
		}
		if ("Gold".Equals(name))
		{
			GoldScrollView.SetActive(true);
			CashScrollView.SetActive(false);
			ItemScrollView.SetActive(false);
			FreeCoinsScrollView.SetActive(false);
			for (int i = 0; i < allBtnImages.Length; i++)
			{
				allBtnImages[i].sprite = normalImageUperButton;
			}
			allBtnImages[0].sprite = hoverImageUperButton;
			soundmanager.btnClickSound();
		}
		if ("Cash".Equals(name))
		{
			GoldScrollView.SetActive(false);
			CashScrollView.SetActive(true);
			ItemScrollView.SetActive(false);
			FreeCoinsScrollView.SetActive(false);
			for (int i = 0; i < allBtnImages.Length; i++)
			{
				allBtnImages[i].sprite = normalImageUperButton;
			}
			allBtnImages[1].sprite = hoverImageUperButton;
			soundmanager.btnClickSound();
		}
		if ("FreeCoins".Equals(name))
		{
			GoldScrollView.SetActive(false);
			CashScrollView.SetActive(false);
			ItemScrollView.SetActive(false);
			FreeCoinsScrollView.SetActive(true);
			for (int i = 0; i < allBtnImages.Length; i++)
			{
				allBtnImages[i].sprite = normalImageUperButton;
			}
			allBtnImages[2].sprite = hoverImageUperButton;
			soundmanager.btnClickSound();
		}
		if ("Items".Equals(name))
		{
			GoldScrollView.SetActive(false);
			CashScrollView.SetActive(false);
			ItemScrollView.SetActive(true);
			FreeCoinsScrollView.SetActive(false);
			for (int i = 0; i < allBtnImages.Length; i++)
			{
				allBtnImages[i].sprite = normalImageUperButton;
			}
			allBtnImages[3].sprite = hoverImageUperButton;
			soundmanager.btnClickSound();
			soundmanager.btnClickSound();
		}
		// watc1 only records slot 1 in RGF_GlobalConstant.watchVideo when online; it shows no ad
		// itself.
		if ("watc1".Equals(name))
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				erroPanel.SetActive(true);
			}
			else
			{
				RGF_GlobalConstant.watchVideo = 1;
			}
			soundmanager.btnClickSound();
		}
		if ("BtnWatchVideoPannel".Equals(name))
		{
			// Opening the video store pauses gameplay through timeScale 0 and isPause; btnCancel
			// undoes this only on its non-gun-store path.
			Time.timeScale = 0;
			RGF_GlobalConstant.isPause = true;
			videoStore.SetActive(true);
			mainPannel.SetActive(false);
			soundmanager.btnClickSound();
			money.text = RGF_GameData.Instance.GetCoins() + "";
		}
		if ("btnCancel".Equals(name))
		{
			// When the store was opened from the gun store, cancelling returns there and leaves
			// timeScale and isPause unchanged; otherwise play resumes and the main panel comes
			// back.
			if (RGF_GlobalConstant.isGunStor)
			{
				RGF_GlobalConstant.isGunStor = false;
				videoStore.SetActive(false);
				gunStore.SetActive(true);
			}
			else
			{
				RGF_GlobalConstant.isPause = false;
				Time.timeScale = 1;
				videoStore.SetActive(false);
				adpic.SetActive(false);
				mainPannel.SetActive(true);
			}
			soundmanager.btnClickSound();

		}

		if ("btnErrorOk".Equals(name))
		{
			erroPanel.SetActive(false);
			notEnoughMoneyPannel.SetActive(false);
			soundmanager.btnClickSound();
		}
	}

	/// <summary>
	/// id indexes rewardGold and is also stored in GoldValue. Offline, the error panel is shown and
	/// no purchase starts, but the click sound plays either way.
	/// </summary>
	public void InAppGoldClick(int id)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			erroPanel.SetActive(true);
		}
		else
		{
			inAppScript.GoldInApp(id, rewardGold[id]);
			RGF_GlobalConstant.GoldValue = id;
		}
		soundmanager.btnClickSound();
	}
	public void InAppCashClick(int id)
	{

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			erroPanel.SetActive(true);
		}
		soundmanager.btnClickSound();
	}

	/// <summary>
	/// Starts a rewarded ad and then records id in watchVideo, even if no network had an ad ready;
	/// this path plays no click sound.
	/// </summary>
	public void FreeCashBtnClick(int id)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			erroPanel.SetActive(true);
		}
		else
		{
			ShowRewardedAd();
			RGF_GlobalConstant.watchVideo = id;
		}
	}

	/// <summary>
	/// Coins are deducted before the type is checked, and a price equal to the balance is allowed.
	/// E.g. 500 coins and priceItem 200 leave 300, and a Coins item with rewardItem 100 then adds
	/// 100 gold.
	/// </summary>
	public void ItemBtnClick(int id)
	{
		if (RGF_GameData.Instance.GetCoins() >= ItemStore[id].priceItem)
		{

			int cash = RGF_GameData.Instance.GetCoins();

			cash = cash - ItemStore[id].priceItem;
			RGF_GameData.Instance.SetCoins(cash);

			//item buy section.....
			if (ItemStore[id].itemType == Type.Coins)
			{
				RGF_GameData.Instance.SetGold(RGF_GameData.Instance.GetGold() + ItemStore[id].rewardItem);
			}
			else if (ItemStore[id].itemType == Type.gun)
			{
				// For gun and car items, rewardItem is an index appended to the saved purchase
				// list. The list is copied, extended and saved whole, and a repeat purchase
				// appends the same index again.
				purcaseItemindexList = RGF_GameData.Instance.GetPurchaseItemList().ToList();
				purcaseItemindexList.Add(ItemStore[id].rewardItem);
				RGF_GameData.Instance.SetPurchasedItemList(purcaseItemindexList.ToArray());
			}
			else if (ItemStore[id].itemType == Type.car)
			{
				purcaseItemindexList = RGF_GameData.Instance.GetPurchaseItemList().ToList();
				purcaseItemindexList.Add(ItemStore[id].rewardItem);
				RGF_GameData.Instance.SetPurchasedItemList(purcaseItemindexList.ToArray());
			}
			else if (ItemStore[id].itemType == Type.garnade)
			{
				// Grenade and health kit items add rewardItem as a count to their saved totals.
				RGF_GameData.Instance.SetGrnade(RGF_GameData.Instance.GetGarnade() + ItemStore[id].rewardItem);
			}
			else if (ItemStore[id].itemType == Type.healthKit)
			{
				RGF_GameData.Instance.SetHealthKit(RGF_GameData.Instance.GetHealthKit() + ItemStore[id].rewardItem);
			}
		}
		else
		{
			notEnoughMoneyPannel.SetActive(true);
		}
	}

	/// <summary>
	/// Tries Unity Ads, then AppLovin, then Vungle, and shows the first that reports ready; if none
	/// is ready, nothing happens. Only the Unity Ads path routes its result to HandleShowResult.
	/// </summary>
	public void ShowRewardedAd()
    {
		Debug.Log("!! RGF_InAppStore ShowRewardedAd ===");
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            Advertisement.Show("rewardedVideo", options);
        }
        else if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
        }
        else if (Vungle.isAdvertAvailable(VungleScript.vunglePlacementID))
        {
            // Alongside playing the ad, this path sets VungleScript.rewardedAd and
            // AppController.adShowing and mutes all audio through AudioListener.volume.
            Vungle.playAd(VungleScript.vunglePlacementID);
            VungleScript.rewardedAd = true;
            AppController.adShowing = true;
            AudioListener.volume = 0;
        }
    }

    /// <summary>
    /// Only a finished view grants anything, through Data.RewardedAdWatched; skipped and failed
    /// views just log.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("789");
                Data.RewardedAdWatched();
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// Serializable so the Inspector can fill ItemStore. priceItem is in coins, and rewardItem is a
    /// gold amount, an item index or a count, depending on itemType.
    /// </summary>
    [System.Serializable]
	public class Items
	{
		public string name;
		public Text nameText;
		public int priceItem;
		public Text priceItemText;
		public int rewardItem;
		public Text rewardItemText;
		public Type itemType;
	}

	/// <summary>
	/// Unity stores itemType as its integer value, so these numbers, not the member order, are what
	/// saved Inspector data refers to.
	/// </summary>
	public enum Type
	{
		Coins = 0,
		car = 1,
		gun = 2,
		garnade = 3,
		healthKit = 4,
		skin = 5,
	}



}

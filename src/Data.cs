/*
 * Static handlers that apply the in-game result of a purchase or a watched rewarded ad by changing
 * saved gold, the PlayerPrefs ad flag, banner visibility and UI objects found in the current
 * scene. The component on this object is kept alive across scene loads. RewardedAdWatched is
 * called by the AppLovin event handler once a reward is approved, and it uses
 * RGF_GlobalConstant.watchVideo to decide which reward to grant. UnlockAllPurchased also runs
 * RemoveAdsPurchased, so buying "unlock all" removes ads too.
 */
using commons.google;
using UnityEngine;
using System.Security.Cryptography;

public class Data : MonoBehaviour
{


    void Start()
    {
        
        // Keeps this object when a new scene loads, so it is not destroyed on scene changes.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Only writes a log message; no stored balance changes.
    /// </summary>
    public static void CoinsAddition(int coins)
    {
        Debug.Log(coins + " Coins Added");
    }

    public static void GoldAddition(int coins)
    {
        // Each case from 0 to 6 does the same thing and adds coins to the stored gold, so with 120
        // gold and coins = 30 the new gold is 150. Any other GoldValue leaves gold unchanged.
        int benefit = RGF_GlobalConstant.GoldValue;
        switch (benefit)
        {
            case 0:
                int coins1 = RGF_GameData.Instance.GetGold();
                coins1 = coins + coins1;
                RGF_GameData.Instance.SetGold(coins1);
                break;

            case 1:
                int coins2 = RGF_GameData.Instance.GetGold();
                coins2 = coins + coins2;
                RGF_GameData.Instance.SetGold(coins2);
                break;

            case 2:
                int coins3 = RGF_GameData.Instance.GetGold();
                coins3 = coins + coins3;
                RGF_GameData.Instance.SetGold(coins3);
                break;

            case 3:
                int coins4 = RGF_GameData.Instance.GetGold();
                coins4 = coins + coins4;
                RGF_GameData.Instance.SetGold(coins4);
                break;

            case 4:
                int coins5 = RGF_GameData.Instance.GetGold();
                coins5 = coins + coins5;
                RGF_GameData.Instance.SetGold(coins5);
                break;

            case 5:
                int coins6 = RGF_GameData.Instance.GetGold();
                coins6 = coins + coins6;
                RGF_GameData.Instance.SetGold(coins6);
                break;

            case 6:
                int coins7 = RGF_GameData.Instance.GetGold();
                coins7 = coins + coins7;
                RGF_GameData.Instance.SetGold(coins7);
                break;

        }
    }

    public static void UnlockAllPurchased()
    {
        // Needs an RGF_Store in the loaded scene; if there is none, the call on the next line
        // throws.
        RGF_Store rgf = FindObjectOfType<RGF_Store>();
        rgf.UnlockAllItem();
        RemoveAdsPurchased();
        Debug.Log("Unlock All Purchased");
    }

    public static void RemoveAdsPurchased()
    {
        // Saves the flag before touching any UI, so ads stay removed even if a later step fails.
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.Save();
        AdMob.DestroyBanner();
        AdMob.HideBanner();
        // Needs an RGF_MainMenu in the loaded scene so the remove-ads button can be turned off.
        RGF_MainMenu rbm = FindObjectOfType<RGF_MainMenu>();
        rbm.RemoveAdsButtonOff();
        Debug.Log("Remove Ads Purchased");
    }

    public static void RewardedAdWatched()
    {
        // Looked up for every case, but only cases 0 to 7 use it.
        RGF_InAppStore rgf = FindObjectOfType<RGF_InAppStore>();
        int benefit = RGF_GlobalConstant.watchVideo;
        switch (benefit)
        {
            case 0:
                // Adds 50 gold and then shows the new total in the store's gold text, so 200
                // becomes 250.
                RGF_GameData.Instance.SetGold(50 + RGF_GameData.Instance.GetGold());
                rgf.gold.text = RGF_GameData.Instance.GetGold() + "";
                break;

            case 1:
                rgf.Watch1Success();
                break;

            case 2:
                rgf.Watch2Success();
                break;

            case 3:
                rgf.Watch3Success();
                break;

            case 4:
                rgf.Watch4Success();
                break;

            case 5:
                rgf.Watch5Success();
                break;

            case 6:
                rgf.Watch6Success();
                break;

            case 7:
                rgf.Watch7Success();
                break;

            case 8:
                // For case 8 the reward goes to the scene's GameController and not to the store.
                GameController gameController = FindObjectOfType<GameController>();
                gameController.afterplayingvideoad();
                break;

        }
    }


    void Update()
    {
        
    }
}

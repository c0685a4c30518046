/*
 * Runs the weapon and vehicle store. index is the current item and currenindex is the current
 * entry of carselect. NextVehicle and PreviousVehicle move both together, while SelectedGun sets
 * index directly. After each move the saved purchase list decides whether the buy button and price
 * panel or the select button is shown. Buy spends gold and records the item. Update refreshes the
 * currency texts and runs Start again when the main menu sets GameManager.Instance.camercheck.
 * Close and SelectBtn restore the store camera and hide the garage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RGF_Store : MonoBehaviour
{
    public float frontGunrange = 10f;

    /// <summary>
    /// Items, price and allGunsBtnImage are read with the same index, so price and allGunsBtnImage
    /// must be at least as long as Items.
    /// </summary>
    public GameObject[] Items;

    public string[] ItemName;

    public int[] price;

    public Sprite[] sprit_Detail;

    /// <summary>
    /// Current item. Each method that changes it also saves it as the current gun index.
    /// </summary>
    private int index;

    public GameObject BtnNext;

    public GameObject BtnPrevious;

    public GameObject errorPannel;

    public GameObject buyButton;

    public GameObject selectButton;

    public GameObject pricePannel;

    public Text totalCoins;

    public Text totalGold;

    public Text priceText;

    public GameObject weaponMenu;

    public GameObject MainControl;

    public GameObject grage;

    public GameObject carselection;

    /// <summary>
    /// Copy of the saved purchase list. It is read again before every purchase check, so it
    /// reflects the latest saves.
    /// </summary>
    public int[] purchasedItemList;

    public Text item_name;

    public Text ammo;

    public Image imageDetail;

    public GameObject[] carselect;

    public GameObject WatchVideoPannel;

    public GameObject gunStor;

    public GameObject ModeSelection;

    private MyIAPManager inAppScript;

    public Slider Xpbar;

    private RGF_SoundManager soundmanager;

    public Image[] allGunsBtnImage;

    public Sprite hoverImageGunBtn;

    public Sprite normalImageGunBtn;

    /// <summary>
    /// Vehicle index before the last step. It is kept so that vehicle can be turned off after
    /// currenindex moves.
    /// </summary>
    public int privousindex;

    public int currenindex;

    public GameObject camermove;

    public GameObject camerchild;

    public GameObject adspic;

    private bool vertical;

    private bool horizontal;

    public GameObject unlockAllButton;

    private int find;

    /// <summary>
    /// List form of the purchase data. New indices are appended to it and it is written back as an
    /// array.
    /// </summary>
    public List<int> purcaseItemindexList = new List<int>();

    private void Start()
    {
        BtnPrevious.SetActive(false);
        currenindex = 0;
        // Falls back to 1 when PlayerPrefs has no "UnlockLevel" key.
        Xpbar.value = PlayerPrefs.GetInt("UnlockLevel", 1);
        index = 0;
        item_name.text = ItemName[0];
        carselect[currenindex].SetActive(true);
        allGunsBtnImage[0].sprite = hoverImageGunBtn;
        RGF_GlobalConstant.isbuyItem = false;
        purcaseItemindexList = RGF_GameData.Instance.GetPurchaseItemList().ToList();
        totalCoins.text = RGF_GameData.Instance.GetCoins() + string.Empty;
        purchasedItemList = RGF_GameData.Instance.GetPurchaseItemList();
        // Both branches save gun index 0. Only when item 0 is already bought are the buy and price
        // controls swapped for the select button.
        if (System.Array.IndexOf(purchasedItemList, index) == -1)
        {
            RGF_GameData.Instance.SetCurrentGunIndex(0);
        }
        else
        {
            RGF_GameData.Instance.SetCurrentGunIndex(0);
            buyButton.SetActive(false);
            pricePannel.SetActive(false);
            selectButton.SetActive(true);
        }
        if (RGF_GameData.Instance.GetUnlockAllPurchased() != 0)
        {
            unlockAllButton.SetActive(false);
        }
        else
        {
            unlockAllButton.SetActive(false);
        }
        soundmanager = FindObjectOfType<RGF_SoundManager>();
        inAppScript = GameObject.Find("MyIAPManager").GetComponent<MyIAPManager>();
        // Because currenindex was just set to 0, the checks below always end with Next shown and
        // Previous hidden. Index 9 is treated as the last vehicle here and in NextVehicle.
        BtnNext.SetActive(true);
        BtnPrevious.SetActive(true);
        if (currenindex == 9)
        {
            BtnNext.SetActive(false);
            BtnPrevious.SetActive(true);
        }
        if (currenindex == 0)
        {
            BtnNext.SetActive(true);
            BtnPrevious.SetActive(false);
        }
    }

    /// <summary>
    /// The requested index is saved before the range check. An index past the last item is then
    /// limited to the last one, and the method returns before the display changes. Example: with
    /// five items, 7 is saved and index becomes 4.
    /// </summary>
    public void SelectedGun(int gunItem)
    {
        Debug.Log("!! RGF_Store SelectedGun ======" + gunItem);
        index = gunItem;
        RGF_GameData.Instance.SetCurrentGunIndex(index);
        if (index > Items.Length - 1)
        {
            index = Items.Length - 1;
            return;
        }
        // Every item is hidden and every button reset before the chosen one is shown and
        // highlighted, so exactly one item is visible.
        for (int i = 0; i <= Items.Length - 1; i++)
        {
            Items[i].SetActive(false);
            allGunsBtnImage[i].sprite = normalImageGunBtn;
        }
        allGunsBtnImage[index].sprite = hoverImageGunBtn;
        Items[index].SetActive(true);
        purchasedItemList = RGF_GameData.Instance.GetPurchaseItemList();
        // IndexOf returns -1 when the item is not in the purchase list. The price is then shown
        // from price at the same index.
        if (System.Array.IndexOf(purchasedItemList, index) == -1)
        {
            buyButton.SetActive(true);
            pricePannel.SetActive(true);
            priceText.text = price[index] + string.Empty;
            selectButton.SetActive(false);
        }
        else
        {
            buyButton.SetActive(false);
            pricePannel.SetActive(false);
            selectButton.SetActive(true);
        }
        soundmanager.btnClickSound();
    }

    /// <summary>
    /// Adds every item missing from the purchase list. Example: saved {0, 2} with four items ends
    /// as {0, 2, 1, 3}. The unlock flag and the button are set inside the loop, so an empty Items
    /// array leaves the flag unset.
    /// </summary>
    public void UnlockAllItem()
    {
        purchasedItemList = RGF_GameData.Instance.GetPurchaseItemList();
        for (int i = 0; i < Items.Length; i++)
        {
            find = System.Array.IndexOf(purchasedItemList, i);
            if (find == -1)
            {
                // The saved list is read again before each append, so items added earlier in this
                // loop are kept.
                purcaseItemindexList = RGF_GameData.Instance.GetPurchaseItemList().ToList();
                purcaseItemindexList.Add(i);
                RGF_GameData.Instance.SetPurchasedItemList(purcaseItemindexList.ToArray());
            }
            RGF_GameData.Instance.SetUnlockAllPurchased(1);
            unlockAllButton.SetActive(false);
        }
    }

    private void Update()
    {
        totalCoins.text = RGF_GameData.Instance.GetCoins() + string.Empty;
        item_name.text = "";
        ammo.text = RGF_GlobalConstant.ammoCount + string.Empty;
        totalGold.text = RGF_GameData.Instance.GetGold() + string.Empty;
        // Runs once per signal: clearing the flag stops Start from running again on the next
        // frame.
        if (GameManager.Instance.camercheck)
        {
            camermove.GetComponent<Camera>().enabled = false;
            camerchild.SetActive(false);
            Start();
            GameManager.Instance.camercheck = false;
        }
    }

    /// <summary>
    /// Moves the item and the vehicle forward by one. At the last vehicle (carselect.Length - 1)
    /// only the buy or select refresh and the sound run. Example: with currenindex and index both
    /// 3, both become 4, vehicle 3 is hidden and vehicle 4 shown.
    /// </summary>
    public void NextVehicle()
    {
        Debug.Log("sasa--切换车辆 RGF_Store NextVehicle");
        MyAdvertisementManager.OnShowNativeAds(3);
        if (currenindex < carselect.Length - 1)
        {
            index++;
            RGF_GameData.Instance.SetCurrentGunIndex(index);
            // If Items is shorter than carselect, or SelectedGun picked a later item, index stops
            // at the last item, is saved, and the method returns before switching vehicles or
            // playing the sound.
            if (index > Items.Length - 1)
            {
                index = Items.Length - 1;
                RGF_GameData.Instance.SetCurrentGunIndex(index);
                return;
            }
            BtnPrevious.SetActive(true);
            privousindex = currenindex;
            currenindex++;
            carselect[privousindex].SetActive(false);
            carselect[currenindex].SetActive(true);
            if (currenindex == 9)
            {
                BtnNext.SetActive(false);
            }
        }
        // The refresh runs even when no step happened, so the buttons always match the purchase
        // state of index.
        purchasedItemList = RGF_GameData.Instance.GetPurchaseItemList();
        if (System.Array.IndexOf(purchasedItemList, index) == -1)
        {
            buyButton.SetActive(true);
            pricePannel.SetActive(true);
            priceText.text = price[index] + string.Empty;
            selectButton.SetActive(false);
        }
        else
        {
            buyButton.SetActive(false);
            pricePannel.SetActive(false);
            selectButton.SetActive(true);
        }
        soundmanager.btnClickSound();
    }

    /// <summary>
    /// Mirror of NextVehicle, stepping back. At the first vehicle only the buy/select refresh runs.
    /// If SelectedGun picked an earlier item, index stays at the first item while the vehicle steps
    /// back.
    /// </summary>
    public void PreviousVehicle()
    {
        Debug.Log("sasa--切换车辆--RGF_Store--PreviousVehicle");
        MyAdvertisementManager.OnShowNativeAds(3);
        if (currenindex > 0)
        {
            index = Mathf.Max(index - 1, 0);
            RGF_GameData.Instance.SetCurrentGunIndex(index);
            if (index > Items.Length - 1)
            {
                index = Items.Length - 1;
                return;
            }
            BtnNext.SetActive(true);
            privousindex = currenindex;
            currenindex--;
            carselect[privousindex].SetActive(false);
            carselect[currenindex].SetActive(true);
            if (currenindex == 0)
            {
                BtnPrevious.SetActive(false);
            }
        }
        purchasedItemList = RGF_GameData.Instance.GetPurchaseItemList();
        if (System.Array.IndexOf(purchasedItemList, index) == -1)
        {
            buyButton.SetActive(true);
            pricePannel.SetActive(true);
            priceText.text = price[index] + string.Empty;
            selectButton.SetActive(false);
        }
        else
        {
            buyButton.SetActive(false);
            pricePannel.SetActive(false);
            selectButton.SetActive(true);
        }
        soundmanager.btnClickSound();
    }

    /// <summary>
    /// Prices are compared with gold, not coins. When gold is short, only the error panel and the
    /// sound happen and nothing is saved. Example: gold 500 and price 300 save 200 gold and add the
    /// item to the list.
    /// </summary>
    public void Buy()
    {
        Debug.Log("index" + index);
        if (price[index] > RGF_GameData.Instance.GetGold())
        {
            errorPannel.SetActive(true);
        }
        else
        {
            int gold = RGF_GameData.Instance.GetGold();
            gold -= price[index];
            RGF_GameData.Instance.SetGold(gold);
            buyButton.SetActive(false);
            pricePannel.SetActive(false);
            RGF_GameData.Instance.SetGuns(index);
            selectButton.SetActive(true);
            purcaseItemindexList = RGF_GameData.Instance.GetPurchaseItemList().ToList();
            purcaseItemindexList.Add(index);
            RGF_GameData.Instance.SetPurchasedItemList(purcaseItemindexList.ToArray());
            // Start clears this flag again the next time the store is set up.
            RGF_GlobalConstant.isbuyItem = true;
            purchasedItemList = RGF_GameData.Instance.GetPurchaseItemList();
            Debug.Log(index);
        }
        soundmanager.btnClickSound();
    }

    public void CancelBtn()
    {
        errorPannel.SetActive(false);
        soundmanager.btnClickSound();
    }

    /// <summary>
    /// The isGunStor flag stays set until RGF_MainMenu.Start clears it.
    /// </summary>
    public void WatchVideo()
    {
        Debug.Log("!! RGF_Store WatchVideo ===");
        RGF_GlobalConstant.isGunStor = true;
        errorPannel.SetActive(false);
        gunStor.SetActive(false);
        WatchVideoPannel.SetActive(true);
        soundmanager.btnClickSound();
    }

    public void StorePannel()
    {
        RGF_GlobalConstant.isGunStor = true;
        gunStor.SetActive(false);
        WatchVideoPannel.SetActive(true);
        soundmanager.btnClickSound();
    }

    /// <summary>
    /// Puts the store camera back at a fixed local position with zero rotation, shows MainControl
    /// and hides the vehicle on display. Each Find is checked before use because Find returns null
    /// for missing or inactive objects.
    /// </summary>
    public void Close()
    {
        Debug.Log("sasa--RGF_Store Close关闭按钮");
        MyAdvertisementManager.OnShowBannerAds(true, true);
        weaponMenu.SetActive(false);
        camermove.GetComponent<Camera>().enabled = true;
        camermove.transform.localPosition = new Vector3(633.4f, 310.27f, -20f);
        camermove.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        camerchild.SetActive(true);
        grage.SetActive(false);
        carselection.SetActive(false);
        adspic.SetActive(false);
        MainControl.SetActive(true);
        soundmanager.btnClickSound();
        if (GameObject.Find("RateUs"))
        {
            GameObject.Find("RateUs").SetActive(false);
        }
        if (GameObject.Find("RemoveAds"))
        {
            GameObject.Find("RemoveAds").SetActive(false);
        }
        if (GameObject.Find("more"))
        {
            GameObject.Find("more").SetActive(false);
        }
        if (transform.Find("MainMenu/more"))
        {
            transform.Find("MainMenu/more").localScale = Vector3.zero;
        }
        carselect[currenindex].SetActive(false);
    }

    /// <summary>
    /// Same camera reset as Close, but it opens ModeSelection instead of the main controls.
    /// </summary>
    public void SelectBtn()
    {
        Debug.Log("sasa RGF_Store SelectBtn选择按钮");
        MyAdvertisementManager.OnShowNativeAds(3);
        MyAdvertisementManager.OnShowBannerAds(true);
        weaponMenu.SetActive(false);
        camermove.GetComponent<Camera>().enabled = true;
        camermove.transform.localPosition = new Vector3(633.4f, 310.27f, -20f);
        camermove.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        camerchild.SetActive(true);
        grage.SetActive(false);
        carselection.SetActive(false);
        ModeSelection.SetActive(true);
        soundmanager.btnClickSound();
        carselect[currenindex].SetActive(false);
    }

    /// <summary>
    /// If the current item is not bought, the store falls back to item 0 through SelectedGun, which
    /// also refreshes the buttons and plays the click.
    /// </summary>
    public void ResetItem()
    {
        purchasedItemList = RGF_GameData.Instance.GetPurchaseItemList();
        if (System.Array.IndexOf(purchasedItemList, index) == -1)
        {
            SelectedGun(0);
            return;
        }
        buyButton.SetActive(false);
        pricePannel.SetActive(false);
        selectButton.SetActive(true);
    }

    public void UnlockAll()
    {
        // inAppScript is found in Start, so Start must have run first.
        inAppScript.UnlockAll();
        soundmanager.btnClickSound();
    }

    private void OnEnable()
    {
        Debug.Log("sasa--RGF_Store--Start ======");
    }
}

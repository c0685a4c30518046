/*
 * Builds the achievement list from the inspector-set Achievements array, one prefab row per entry,
 * using saved progress and claim flags. While building, it counts completed but unclaimed
 * achievements into a shared static counter that drives a badge. Update copies coins, gold and
 * that counter into texts every frame, so a claim made on a row shows at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector definition of one achievement; Name is also the key for saved progress and, with an
/// "is" prefix, for the claim flag.
/// </summary>
[System.Serializable]
public class Achievement
{
    public string Name;
    public string Description;
    public Sprite IconIncomplete;
    public Sprite IconComplete;
    public int RewardPoints;
    public float TargetProgress;
    public bool Secret;

    [HideInInspector]
    public bool Earned;
    float currentProgress;
}

public class AchievementManager : MonoBehaviour {
    public Achievement[] Achievements;
    public AudioClip EarnedSound;
    public GameObject achivementPrefeb;
    public GameObject achivementContainer;
    public Text money;
    public Text Gold;
    public GameObject notificationCircle;
    public Text notificationCircleText;
    AchievementItem itemInfo;

    List<AchievementItem> achivementList = new List<AchievementItem>();

    // Use this for initialization
    void Start ()
    {
        // The static counter is reset before building so earlier counts don't add up.
        RGF_GlobalConstant.notificationCount = 0;
        InitaiteAchivement();

        if (RGF_GlobalConstant.notificationCount == 0)
        {
            notificationCircle.SetActive(false);
        }
        else
        {
            notificationCircle.SetActive(true);
        }
    }



    void InitaiteAchivement()
    {
        for (int i = 0; i < Achievements.Length; i++)
        {
            print(i + "III");
            GameObject Achievement = Instantiate(achivementPrefeb);
            itemInfo = Achievement.GetComponent<AchievementItem>();
            achivementList.Add(itemInfo);
            itemInfo.name.text = Achievements[i].Name;
            itemInfo.Description.text = Achievements[i].Description;

            // Progress at or above the target counts as complete; for example, progress 5 with
            // target 5 gets the complete icon and then either the claimed mark or a claim button.
            if (RGF_GameData.Instance.GetAchievementProgressData(Achievements[i].Name) >= Achievements[i].TargetProgress)
            {
                itemInfo.image.sprite = Achievements[i].IconComplete;
                if (RGF_GameData.Instance.GetAchievemenClaim("is"+Achievements[i].Name))
                {
                    
                    itemInfo.claimedImage.SetActive(true);
                    itemInfo.rewardImage.SetActive(false);
                }
                else
                {
                    // Only complete, unclaimed entries raise the badge count; the row's ClaimBtn
                    // lowers it again.
                    RGF_GlobalConstant.notificationCount++;
                    itemInfo.claimBtn.SetActive(true);
                    itemInfo.rewardImage.SetActive(false);
                }
                // Complete rows show the target rather than stored progress, which may be higher.
                itemInfo.curentProgress.text= Achievements[i].TargetProgress +"";
            }
            else
            {
                itemInfo.rewardImage.SetActive(true);
                itemInfo.image.sprite = Achievements[i].IconIncomplete;
                itemInfo.curentProgress.text = RGF_GameData.Instance.GetAchievementProgressData(Achievements[i].Name) +"";
            }

            print(RGF_GameData.Instance.GetAchievementProgressData(Achievements[i].Name)+"Name:"+Achievements[i].Name);
            itemInfo.target.text = Achievements[i].TargetProgress+"";
            itemInfo.rewardText.text = Achievements[i].RewardPoints+"";
            // Must be set here, before the row's Start divides by it.
            itemInfo.targetP = Achievements[i].TargetProgress;
            if (achivementContainer != null)
            {
                // Passing false keeps the prefab's local layout instead of its world position.
                Achievement.transform.SetParent(achivementContainer.transform, false);
            }
        }

    }

    public void LevelUp()
    {
        AchievementUpdater.Instance.Add("Kill 5 Enemy", 1);
    }

    // Update is called once per frame
    void Update ()
    {
        money.text = RGF_GameData.Instance.GetCoins() + "";
        Gold.text = RGF_GameData.Instance.GetGold() + "";

        notificationCircleText.text = RGF_GlobalConstant.notificationCount + "";

    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}

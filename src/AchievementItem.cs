/*
 * One row of the achievement list. AchievementManager fills in its texts, images and target. The
 * row then sizes its progress bar from saved progress and pays out gold when its claim button is
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;


public class AchievementItem : MonoBehaviour
{
    public Image image;
    public Text name;
    public Text Description;
    public Text rewardText;
    public Text target;
    public Text curentProgress;
    public GameObject claimedImage;
    public Image progressSlider;
    public GameObject rewardImage;
    public GameObject  claimBtn;

    public float currentp;
    public float targetP;

    void Start()
    {
        // Start runs after the manager has set targetP and the name text, so the bar grows by
        // progress divided by target; progress 2 of target 5 adds 0.4.
        float max =  1f / targetP;
        float fill = max * RGF_GameData.Instance.GetAchievementProgressData(name.text);
        progressSlider.fillAmount += fill;
    }

    public void ClaimBtn()
    {
        int goldFromAC = int.Parse(rewardText.text);
        RGF_GameData.Instance.SetGold(goldFromAC + RGF_GameData.Instance.GetGold());
        claimBtn.SetActive(false);
        claimedImage.SetActive(true);
        RGF_GlobalConstant.notificationCount--;
        // The "is" prefix matches the key the manager reads, so this row opens as claimed next
        // time.
        RGF_GameData.Instance.SetAchievemenClaim("is"+name.text,true);
    }



}

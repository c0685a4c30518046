/*
 * Adds an increment to a named achievement's saved progress by reading the old value and storing
 * the sum; a stored 2 plus 1 saves 3. Instance returns one shared object, created on first access.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementUpdater : MonoBehaviour {
    public static AchievementUpdater instance;
    AchievementManager achievementManager;
    Text currentProgressTextUpdate;

    public static AchievementUpdater Instance
    {
        get
        {
            if (instance == null)
            {
           		instance = new AchievementUpdater();
            }
            return instance;
        }
    }

	public void Add(string name, float progress)
	{
       achievementManager = FindObjectOfType<AchievementManager>();

        float oldProgress = RGF_GameData.Instance.GetAchievementProgressData(name);
        RGF_GameData.Instance.SetAchievementProgressData(name, oldProgress + progress);
    }
}

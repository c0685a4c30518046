/*
 * Keeps the game's saved progress and settings as PlayerPrefs entries, each behind a get/set pair
 * on one shared instance. The instance has no state of its own. Every getter reads PlayerPrefs and
 * every setter writes it, so a value that is set is returned by the next get. Getters name a
 * default for keys never written, mostly 0. Achievements get one key per name, and the owned-item
 * list is stored as a single comma-joined string.
 */
using UnityEngine;

/// <summary>
/// The saved game data. Plain lazily created singleton, not a MonoBehaviour; every value is kept in
/// PlayerPrefs, so it outlives scene loads.
/// </summary>
public class RGF_GameData {

	static RGF_GameData instance;

	/// <summary>
	/// Private, so the Instance getter is the only place an object is made.
	/// </summary>
	private RGF_GameData()
	{
	}

	public static RGF_GameData Instance
	{
		get
		{
			if( instance == null )
				instance = new RGF_GameData();
			return instance;
		}
	}

	public int GetGold() { return PlayerPrefs.GetInt("Gold", 0); }
	public void SetGold(int gold) { PlayerPrefs.SetInt("Gold", gold); }

	public int GetCoins() { return PlayerPrefs.GetInt("Coins", 0); }
	public void SetCoins(int coins) { PlayerPrefs.SetInt("Coins", coins); }

	/// <summary>
	/// Full volume when nothing is saved.
	/// </summary>
	public float GetVolum() { return PlayerPrefs.GetFloat("Volum", 1f); }
	public void SetVolum(float volume) { PlayerPrefs.SetFloat("Volum", volume); }

	public int GetCurrentGunIndex() { return PlayerPrefs.GetInt("CurrentGunIndex", 0); }
	public void SetCurrentGunIndex(int index) { PlayerPrefs.SetInt("CurrentGunIndex", index); }

	public void SetGuns(int index) { PlayerPrefs.SetInt("Guns", index); }

	/// <summary>
	/// Owned item indices, saved as "0,3,5". With nothing saved, vehicle 0 is owned.
	/// </summary>
	public int[] GetPurchaseItemList()
	{
		string list = PlayerPrefs.GetString("PurchaseItemList", "0");
		// Example: "0,3,5" splits into three strings that parse to {0, 3, 5}. An empty string
		// gives an empty array instead, because int.Parse would throw on it. Any other entry that
		// is not a number still makes int.Parse throw.
		return list.Length == 0 ? new int[0] : System.Array.ConvertAll(list.Split(','), int.Parse);
	}

	/// <summary>
	/// An empty array joins to "", which GetPurchaseItemList reads back as no items rather than the
	/// default "0", because the key now exists.
	/// </summary>
	public void SetPurchasedItemList(int[] items) { PlayerPrefs.SetString("PurchaseItemList", string.Join(",", items)); }

	public int GetUnlockAllPurchased() { return PlayerPrefs.GetInt("UnlockAllPurchased", 0); }
	public void SetUnlockAllPurchased(int purchased) { PlayerPrefs.SetInt("UnlockAllPurchased", purchased); }

	public int GetWatchVideo1() { return PlayerPrefs.GetInt("WatchVideo1", 0); }
	public void SetWatchVideo1(int count) { PlayerPrefs.SetInt("WatchVideo1", count); }
	public int GetWatchVideo2() { return PlayerPrefs.GetInt("WatchVideo2", 0); }
	public void SetWatchVideo2(int count) { PlayerPrefs.SetInt("WatchVideo2", count); }
	public int GetWatchVideo3() { return PlayerPrefs.GetInt("WatchVideo3", 0); }
	public void SetWatchVideo3(int count) { PlayerPrefs.SetInt("WatchVideo3", count); }
	public int GetWatchVideo4() { return PlayerPrefs.GetInt("WatchVideo4", 0); }
	public void SetWatchVideo4(int count) { PlayerPrefs.SetInt("WatchVideo4", count); }
	public int GetWatchVideo5() { return PlayerPrefs.GetInt("WatchVideo5", 0); }
	public void SetWatchVideo5(int count) { PlayerPrefs.SetInt("WatchVideo5", count); }
	public int GetWatchVideo6() { return PlayerPrefs.GetInt("WatchVideo6", 0); }
	public void SetWatchVideo6(int count) { PlayerPrefs.SetInt("WatchVideo6", count); }
	public int GetWatchVideo7() { return PlayerPrefs.GetInt("WatchVideo7", 0); }
	public void SetWatchVideo7(int count) { PlayerPrefs.SetInt("WatchVideo7", count); }

	/// <summary>
	/// One float per achievement. Name "X" uses the key "AchievementProgressX", so get and set must
	/// be passed the same name to meet.
	/// </summary>
	public float GetAchievementProgressData(string name) { return PlayerPrefs.GetFloat("AchievementProgress" + name, 0f); }
	public void SetAchievementProgressData(string name, float progress) { PlayerPrefs.SetFloat("AchievementProgress" + name, progress); }

	/// <summary>
	/// Stored as 1 or 0, and any non-zero int read back counts as claimed.
	/// </summary>
	public bool GetAchievemenClaim(string name) { return PlayerPrefs.GetInt("AchievementClaim" + name, 0) != 0; }
	public void SetAchievemenClaim(string name, bool claimed) { PlayerPrefs.SetInt("AchievementClaim" + name, claimed ? 1 : 0); }

	public int GetGraphicLevel() { return PlayerPrefs.GetInt("GraphicLevel", 0); }
	public void SetGraphicLevel(int level) { PlayerPrefs.SetInt("GraphicLevel", level); }

	/// <summary>
	/// GetGarnade and SetGrnade share the key "Grenade".
	/// </summary>
	public int GetGarnade() { return PlayerPrefs.GetInt("Grenade", 0); }
	public void SetGrnade(int count) { PlayerPrefs.SetInt("Grenade", count); }

	public int GetHealthKit() { return PlayerPrefs.GetInt("HealthKit", 0); }
	public void SetHealthKit(int count) { PlayerPrefs.SetInt("HealthKit", count); }
}

/*
 * Drives the level select screen. On Start, the saved ModeSelection picks which saved unlock count
 * enables level buttons. A level click stores the chosen number in RGF_GlobalConstant, shows the
 * loading screen and loads the gameplay scene half a second later, while Back re-shows ads and
 * returns to the weapon menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class RGF_LevelSelectionController : MonoBehaviour
{

	public Button[] levelButtons; 
	public GameObject[] locksImg;
	int unlocklevel;
	public GameObject missionObjective;
	private int currentlevel ;
	public GameObject weaponMenu;
	RGF_SoundManager soundmanager;
	public GameObject loadingScreen;
	public GameObject adspic;

	// Use this for initialization
	void Start ()
	{
		Debug.Log ("!! RGF_LevelSelectionController Start ===========");
		// Modes other than 2 and 3 leave buttons and locks as they were set in the scene.
		if (PlayerPrefs.GetInt ("ModeSelection") == 2)
			UnlockLevel();
		else if (PlayerPrefs.GetInt ("ModeSelection") == 3)
			UnlockLevel1();
		soundmanager = FindObjectOfType<RGF_SoundManager> ();
	}

	/// <summary>
	/// Enables the first unlocklevel buttons, defaulting to 1, and a completed mode forces 10. E.g.
	/// UnlockMode1 = 3 enables indices 0, 1 and 2, so both arrays need at least unlocklevel
	/// entries.
	/// </summary>
	void UnlockLevel()
	{
		unlocklevel = PlayerPrefs.GetInt("UnlockMode1",1);
		if(PlayerPrefs.GetInt("ModeSelection2complete")==1){
			unlocklevel=10;
		}
		for(int i=0;i<=unlocklevel-1;i++)
		{
			levelButtons[i].interactable = true;
			locksImg[i].SetActive(false);
		
		}
	}
	/// <summary>
	/// Same as UnlockLevel, but reads the mode 3 keys.
	/// </summary>
	void UnlockLevel1()
	{

		unlocklevel = PlayerPrefs.GetInt("UnlockMode2",1);
		if(PlayerPrefs.GetInt("ModeSelection3complete")==1){
			unlocklevel=10;
		}
		for(int i=0;i<=unlocklevel-1;i++)
		{
			Debug.Log(unlocklevel+"& Current Level"+currentlevel);
			levelButtons[i].interactable = true;
			locksImg[i].SetActive(false);
			
		}
	}

	public void levelBtnClick(int levelnum)
	{
		Debug.Log ("!! RGF_LevelSelectionController levelBtnClick ====="+levelnum);
		RGF_GlobalConstant.currentLevel = levelnum;
		RGF_GlobalConstant.selectedlevel = levelnum;
		Debug.Log ("aya");
		loadingScreen.SetActive (true);
		loadingScreen.GetComponentInChildren<Text> ().text="加载中...";  //"LOADING...";
		adspic.SetActive(false);
		soundmanager.btnClickSound ();
		// BtnGO is invoked by its name string, so renaming it silently drops the scene load; the
		// loading screen is already active when the load begins.
		Invoke ("BtnGO", 0.5f);
	}

	public void BtnGO()
	{
		Debug.Log ("!! RGF_LevelSelectionController BtnGO =====");
		Application.LoadLevelAsync("RGF_GamePlay");
	}

	public void BtnBack ()
	{
		Debug.Log ("devlog--关闭级别选择界面");
		MyAdvertisementManager.OnShowBannerAds(true);
		MyAdvertisementManager.OnShowNativeAds(3);
		weaponMenu.SetActive (true);
		gameObject.SetActive (false);
		soundmanager.btnClickSound ();
	}
}

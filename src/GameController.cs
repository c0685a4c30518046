/*
 * Sets up one round of play and handles the recovery paths after a crash or failure. On start it
 * reads the saved mode and the selected level from shared settings, turns on that level's scene
 * objects, sets the timer and skybox, and turns on the chosen truck. The truck's start pose goes
 * into the shared GameManager as the first respawn pose. reset and afterplayingvideoad later put
 * the truck back at whatever pose GameManager holds, which checkpoint triggers overwrite.
 * Rewarded-ad requests and their result callbacks are also handled here.
 */
using UnityEngine;

using UnityEngine.Advertisements;

public class GameController : MonoBehaviour {
	/// <summary>
	/// Each array is indexed by level number minus one: level 1 uses element 0, and level 10 uses
	/// element 9.
	/// </summary>
	public GameObject[] endlessmode;
	public GameObject[] impossibletrucklevels;
	public GameObject[] impossibleverticallevels;
	public int currentcar;
	/// <summary>
	/// Indexed by currentcar, so it needs ten entries to cover the values 0 through 9 that Start
	/// handles.
	/// </summary>
	public GameObject[] Player;
	public GameObject Mainplayer;
	public GameObject maincam;
	public GameObject resetbtn;
	/// <summary>
	/// Needs at least six materials, because the level branches use indices 0 through 5.
	/// </summary>
	public Material[] skyboxes;
	public GameObject gameoverpanel;
	public GameObject controls;
	// Use this for initialization
		
	void Start () {
		// GameManager is a static singleton and Time.timeScale is global, so both outlive a scene
		// load. Without these resets, a win, loss or pause left over from the last round would
		// carry into this one.
		Time.timeScale = 1;
		GameManager.Instance.gamewin = false;
		GameManager.Instance.gameover = false;

        RCC_Settings.Instance.mobileController = RCC_Settings.MobileController.TouchScreen;


        // Zero means no checkpoint has been reached, so reset uses the start pose captured further
        // down.
        GameManager.Instance.checkpoint = 0;
		currentcar = RGF_GameData.Instance.GetCurrentGunIndex ();

		// Only mode values 1, 2 and 3 are handled. Any other value turns on no level and leaves
		// the timer at whatever GameManager last held, which is 60 on first use.
		if (PlayerPrefs.GetInt ("ModeSelection") == 1) {
			// Endless mode sets the timer to 1 instead of a countdown length like the level modes.
			GameManager.Instance.timer = 1;
			GameManager.Instance.b_IsTimeEnable = true;
			endlessmode [0].SetActive (true);
			RenderSettings.skybox = skyboxes[0];
		} else if (PlayerPrefs.GetInt ("ModeSelection") == 2) {
			// Level N turns on impossibletrucklevels[N-1], and the time limits step down from 150
			// to 100. Skybox indices do not follow N after level 6; for example, level 8 uses
			// skyboxes[2]. A selectedlevel outside 1–10 turns on nothing.
			if (RGF_GlobalConstant.selectedlevel == 1) {
				GameManager.Instance.timer = 150;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibletrucklevels [0].SetActive (true);
				RenderSettings.skybox = skyboxes [0];
			}
			if (RGF_GlobalConstant.selectedlevel == 2) {
				GameManager.Instance.timer = 150;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibletrucklevels [1].SetActive (true);
				RenderSettings.skybox = skyboxes [1];
			}
			if (RGF_GlobalConstant.selectedlevel == 3) {
				GameManager.Instance.timer = 140;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibletrucklevels [2].SetActive (true);
				RenderSettings.skybox = skyboxes [2];
			}
			if (RGF_GlobalConstant.selectedlevel == 4) {
				GameManager.Instance.timer = 130;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibletrucklevels [3].SetActive (true);
				RenderSettings.skybox = skyboxes [3];
			}
			if (RGF_GlobalConstant.selectedlevel == 5) {
				GameManager.Instance.timer = 120;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibletrucklevels [4].SetActive (true);
				RenderSettings.skybox = skyboxes [4];
			}
			if (RGF_GlobalConstant.selectedlevel == 6) {
				GameManager.Instance.timer = 120;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibletrucklevels [5].SetActive (true);
				RenderSettings.skybox = skyboxes [5];
			}
			if (RGF_GlobalConstant.selectedlevel == 7) {
				GameManager.Instance.timer = 120;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibletrucklevels [6].SetActive (true);
				RenderSettings.skybox = skyboxes [0];
			}
			if (RGF_GlobalConstant.selectedlevel == 8) {
				GameManager.Instance.timer = 110;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibletrucklevels [7].SetActive (true);
				RenderSettings.skybox = skyboxes [2];
			}
			if (RGF_GlobalConstant.selectedlevel == 9) {
				GameManager.Instance.timer = 110;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibletrucklevels [8].SetActive (true);
				RenderSettings.skybox = skyboxes [4];
			}
			if (RGF_GlobalConstant.selectedlevel == 10) {
				GameManager.Instance.timer = 100;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibletrucklevels [9].SetActive (true);
				RenderSettings.skybox = skyboxes [3];
			}

		} else if (PlayerPrefs.GetInt ("ModeSelection") == 3) {
			// The reset button is hidden only in this mode, so players here can't return to the
			// last saved pose with it.
			resetbtn.SetActive (false);
			// Same pattern as the truck levels, with steeper limits: 150 seconds at level 1
			// falling to 30 at level 10.
			if (RGF_GlobalConstant.selectedlevel == 1) {
				GameManager.Instance.timer = 150;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibleverticallevels [0].SetActive (true);
				RenderSettings.skybox = skyboxes [0];
			}
			if (RGF_GlobalConstant.selectedlevel == 2) {
				GameManager.Instance.timer = 150;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibleverticallevels [1].SetActive (true);
				RenderSettings.skybox = skyboxes [1];
			}
			if (RGF_GlobalConstant.selectedlevel == 3) {
				GameManager.Instance.timer = 130;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibleverticallevels [2].SetActive (true);
				RenderSettings.skybox = skyboxes [2];
			}
			if (RGF_GlobalConstant.selectedlevel == 4) {
				GameManager.Instance.timer = 100;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibleverticallevels [3].SetActive (true);
				RenderSettings.skybox = skyboxes [3];
			}
			if (RGF_GlobalConstant.selectedlevel == 5) {
				GameManager.Instance.timer = 80;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibleverticallevels [4].SetActive (true);
				RenderSettings.skybox = skyboxes [4];
			}
			if (RGF_GlobalConstant.selectedlevel == 6) {
				GameManager.Instance.timer = 70;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibleverticallevels [5].SetActive (true);
				RenderSettings.skybox = skyboxes [0];
			}
			if (RGF_GlobalConstant.selectedlevel == 7) {
				GameManager.Instance.timer = 60;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibleverticallevels [6].SetActive (true);
				RenderSettings.skybox = skyboxes [4];
			}
			if (RGF_GlobalConstant.selectedlevel == 8) {
				GameManager.Instance.timer = 50;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibleverticallevels [7].SetActive (true);

				RenderSettings.skybox = skyboxes [2];
			}
			if (RGF_GlobalConstant.selectedlevel == 9) {
				GameManager.Instance.timer = 40;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibleverticallevels [8].SetActive (true);
				RenderSettings.skybox = skyboxes [1];
			}
			if (RGF_GlobalConstant.selectedlevel == 10) {
				GameManager.Instance.timer = 30;
				GameManager.Instance.b_IsTimeEnable = true;
				impossibleverticallevels [9].SetActive (true);
				RenderSettings.skybox = skyboxes [3];
			}

		}
		// Captures the chosen truck's start pose as the respawn point until a checkpoint
		// overrides it.
		if (currentcar == 0) {
			// Each branch picks Player[currentcar]. A currentcar outside 0–9 leaves Mainplayer as
			// assigned in the Inspector and records no start pose.
			Mainplayer = Player [0];
			Mainplayer.SetActive (true);
			GameManager.Instance.position = Mainplayer.transform.localPosition;
			GameManager.Instance.rotations = Mainplayer.transform.localRotation;
		} else if (currentcar == 1) {
			Mainplayer = Player [1];
			Mainplayer.SetActive (true);
			GameManager.Instance.position = Mainplayer.transform.localPosition;
			GameManager.Instance.rotations = Mainplayer.transform.localRotation;
		} else if (currentcar == 2) {
			Mainplayer = Player [2];
			Mainplayer.SetActive (true);
			GameManager.Instance.position = Mainplayer.transform.localPosition;
			GameManager.Instance.rotations = Mainplayer.transform.localRotation;
		} else if (currentcar == 3) {
			Mainplayer = Player [3];
			Mainplayer.SetActive (true);
			GameManager.Instance.position = Mainplayer.transform.localPosition;
			GameManager.Instance.rotations = Mainplayer.transform.localRotation;
		} else if (currentcar == 4) {
			Mainplayer = Player [4];
			Mainplayer.SetActive (true);
			GameManager.Instance.position = Mainplayer.transform.localPosition;
			GameManager.Instance.rotations = Mainplayer.transform.localRotation;
		} else if (currentcar == 5) {
			Mainplayer = Player [5];
			Mainplayer.SetActive (true);
			GameManager.Instance.position = Mainplayer.transform.localPosition;
			GameManager.Instance.rotations = Mainplayer.transform.localRotation;
		} else if (currentcar == 6) {
			Mainplayer = Player [6];
			Mainplayer.SetActive (true);
			GameManager.Instance.position = Mainplayer.transform.localPosition;
			GameManager.Instance.rotations = Mainplayer.transform.localRotation;
		} else if (currentcar == 7) {
			Mainplayer = Player [7];
			Mainplayer.SetActive (true);
			GameManager.Instance.position = Mainplayer.transform.localPosition;
			GameManager.Instance.rotations = Mainplayer.transform.localRotation;
		} else if (currentcar == 8) {
			Mainplayer = Player [8];
			Mainplayer.SetActive (true);
			GameManager.Instance.position = Mainplayer.transform.localPosition;
			GameManager.Instance.rotations = Mainplayer.transform.localRotation;
		} else if (currentcar == 9) {
			Mainplayer = Player [9];
			Mainplayer.SetActive (true);
			GameManager.Instance.position = Mainplayer.transform.localPosition;
			GameManager.Instance.rotations = Mainplayer.transform.localRotation;
		}

		// Taken after the mode branches, so it holds the starting allowance of the chosen level.
		// For example, truck level 5 gives 120.
		GameManager.Instance.totaltime = GameManager.Instance.timer;
		Debug.Log (RGF_GameData.Instance.GetCurrentGunIndex());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Both branches apply the same stored local pose: the start pose while checkpoint is 0, or the
	/// pose a checkpoint trigger wrote once it is 1. Any other checkpoint value leaves the truck
	/// where it is.
	/// </summary>
	public void reset()
	{
		if (GameManager.Instance.checkpoint == 0) {
			Mainplayer.transform.localPosition = GameManager.Instance.position;
			Mainplayer.transform.localRotation = GameManager.Instance.rotations ;
		} else if ( GameManager.Instance.checkpoint == 1) {
			Mainplayer.transform.localPosition = GameManager.Instance.position ;
			Mainplayer.transform.localRotation = GameManager.Instance.rotations ;
		}
	}
	/// <summary>
	/// Stores this object's name and the name of the OnShowVideoCallBack method below as static
	/// fields on a Java class, then asks the ad manager to show a video.
	/// </summary>
	public void watchvideoad ()
	{
		Debug.Log ("sasaGameController watchvideoad:" + gameObject.name);
		AndroidJavaClass jo = new AndroidJavaClass("org.roid.oms.media.VideoLoader");
		jo.SetStatic<string>("rewardObject", gameObject.name);
		jo.SetStatic<string>("rewardFunction", "OnShowVideoCallBack");

		jo.SetStatic<string>("rewardId", "product_id");
		MyAdvertisementManager.OnShowVideoAds();
	}
		
	/// <summary>
	/// Undoes the game-over state and lets play resume from the stored respawn pose. GameManager's
	/// mainplayer and newplayer must already be assigned elsewhere, or the first two lines fail.
	/// </summary>
	public void afterplayingvideoad(){
		GameManager.Instance.newplayer.SetActive (false);
		GameManager.Instance.mainplayer.SetActive (true);
		Mainplayer.transform.localPosition = GameManager.Instance.position;
		Mainplayer.transform.localRotation = GameManager.Instance.rotations;
		GameManager.Instance.gameover = false;
		// Sets every on-screen control back to full scale.
		for (int i = 0; i < controls.GetComponent<RGF_GamePlay> ().controls.Length; i++) {
			controls.GetComponent<RGF_GamePlay> ().controls [i].transform.localScale = Vector3.one;
		}
		maincam.GetComponent <RCC_Camera>().enabled = true;
		GameManager.Instance.b_IsTimeEnable = true;
		gameoverpanel.SetActive (false);
		GameManager.Instance.checkforgameover = false;
		// Turns physics back on for the truck's Rigidbody so it can move again.
		Mainplayer.GetComponent <Rigidbody>().isKinematic = false;
		// Runs last, after the scene is back in a playable state, so the game clock starts again
		// only once everything is restored.
		Time.timeScale = 1;
	}
	/// <summary>
	/// Tries the "rewardedVideo" placement first, with a result callback. If that isn't ready, it
	/// tries the two fallback providers in order. If none is ready, nothing is shown and nothing is
	/// called back.
	/// </summary>
	public void ShowRewardedAd()
	{
		if (Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		} else {
			if (AppLovin.IsIncentInterstitialReady ()) {
				AppLovin.ShowRewardedInterstitial ();
			} else if (Vungle.isAdvertAvailable (VungleScript.vunglePlacementID)) {
				Vungle.playAd (VungleScript.vunglePlacementID);
				VungleScript.rewardedAd = true;
				AppController.adShowing = true;
				// Only the last fallback sets the shared ad flags and mutes all audio by zeroing
				// the listener volume.
				AudioListener.volume = 0f;
			}
		}

	}
		

	/// <summary>
	/// Only a finished ad grants the reward through Data.RewardedAdWatched. A skipped or failed ad
	/// is only logged.
	/// </summary>
	private void HandleShowResult (ShowResult result)
	{
		Debug.Log ("!! GameController HandleShowResult ===");
		switch (result) {
		case ShowResult.Finished:
			{
				Data.RewardedAdWatched ();
				Debug.Log ("The ad was successfully shown.");
				break;
			}
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}
	/// <summary>
	/// Its name matches the rewardFunction string set in watchvideoad.
	/// </summary>
	void OnShowVideoCallBack(string id)
	{
		RGF_GlobalConstant.watchVideo = 8;

		// Resumes play on the first GameController found in the scene, which need not be this
		// instance.
		FindObjectOfType<GameController> ().afterplayingvideoad ();
	}
		
}

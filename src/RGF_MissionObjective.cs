/*
 * Shows the kill and bomb targets for the level chosen in RGF_GlobalConstant.selectedlevel, then
 * either starts the gameplay scene or goes back to the level menu. Update rewrites both texts
 * every frame, so objective needs an entry for every level index that can be selected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RGF_MissionObjective : MonoBehaviour
{
	[Serializable]
	public class missionObjectiveDetail
	{
		public int TotalKill;

		public int plantBomb;
	}

	public Text missionText;

	public Text PlantBombText;

	public GameObject levelMenu;

	private RGF_SoundManager soundmanager;

	public GameObject loadingScreen;

	public missionObjectiveDetail[] objective;

	/// <summary>
	/// The sound manager is looked up each time the panel is enabled, so BtnGO and BtnBack rely on
	/// one existing by then.
	/// </summary>
	private void OnEnable()
	{
		print(RGF_GlobalConstant.selectedlevel + "Level");
		soundmanager = FindObjectOfType<RGF_SoundManager>();
	}

	public void Update()
	{
		missionText.text = objective[RGF_GlobalConstant.selectedlevel].TotalKill + string.Empty;
		PlantBombText.text = objective[RGF_GlobalConstant.selectedlevel].plantBomb + string.Empty;
	}

	public void BtnGO()
	{
        Debug.Log("!! RGF_MissionObjective BtnGO =======");
		// The scene starts loading in the background before the loading screen is shown and its
		// text set.
		Application.LoadLevelAsync("RGF_GamePlay");
		soundmanager.btnGOSound();
		loadingScreen.SetActive(true);
		loadingScreen.GetComponentInChildren<Text>().text = "加载中...";
	}

	public void BtnBack()
	{
		levelMenu.SetActive(true);
		gameObject.SetActive(false);
		soundmanager.btnClickSound();
	}
}

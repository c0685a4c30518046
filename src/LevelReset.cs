/*
 * Reloads, by name, the first of the currently loaded scenes whenever this object receives a
 * pointer click.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelReset : MonoBehaviour, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData data)
	{
		SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
	}

	private void Update()
	{
	}
}

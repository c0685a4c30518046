/*
 * Shows one object of a set at a time and puts the current object's name into a text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
	public GameObject[] objects;

	public Text text;

	private int m_CurrentActiveObject;

	private void OnEnable()
	{
		text.text = objects[m_CurrentActiveObject].name;
	}

	public void NextCamera()
	{
		// Wraps to zero after the last entry, so with three objects the index runs 1, 2, 0, 1.
		int next = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;
		for (int i = 0; i < objects.Length; i++)
		{
			objects[i].SetActive(i == next);
		}
		m_CurrentActiveObject = next;
		text.text = objects[m_CurrentActiveObject].name;
	}
}

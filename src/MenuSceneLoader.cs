/*
 * On awake, makes one copy of the assigned menu object and keeps a reference to it.
 */
using UnityEngine;

public class MenuSceneLoader : MonoBehaviour
{
	public GameObject menuUI;

	private GameObject m_Go;

	private void Awake()
	{
		if (m_Go == null)
		{
			m_Go = Instantiate(menuUI);
		}
	}
}

// Stand-in for Standard Assets' PauseMenu: MenuOff closes the pause menu so that time runs again.
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        Time.timeScale = 1f;
    }
}

/*
 * Five seconds after Start, Invoke calls Switch, which loads the scene at build index 1.
 */
using UnityEngine;

public class SceneSwitch : MonoBehaviour
{
    public int time;

    public int scene;

    private void Start()
    {
        Invoke("Switch", 5f);
    }

    private void Switch()
    {
        Application.LoadLevel(1);
    }

    private void Update()
    {
    }
}

/*
 * Spins four wheel objects about their local X axis each frame, using the car's current speed as
 * degrees per frame. The wheels turn only when that speed is above 1. They spin forward while gas
 * is pressed and backward while back is pressed. Field i remembers the last direction so the
 * wheels keep spinning that way after both controls are released.
 */
using UnityEngine;
public class wheelmove : MonoBehaviour
{
    public GameObject[] trye;
    public GameObject car;
    public GameObject gas;
    public GameObject back;
    bool check;
    float speed;
    int i;
    // Use this for initialization
    void Start()
    {
        check = false;

    }

    // Update is called once per frame
    void Update()
    {
        // Speed is not scaled by frame time, so a speed of 20 turns each wheel 20 degrees every
        // frame, faster at higher frame rates.
        speed = car.GetComponent<RCC_CarControllerV3>().speed;
        if (car.GetComponent<RCC_CarControllerV3>().speed > 1)
        {
            if (gas.GetComponent<RCC_UIController>().pressing)
            {
                trye[0].transform.Rotate(Vector3.right * speed);
                trye[1].transform.Rotate(Vector3.right * speed);
                trye[2].transform.Rotate(Vector3.right * speed);
                trye[3].transform.Rotate(Vector3.right * speed);
                // In i, 0 means forward and 1 means backward. It starts at 0, so coasting before
                // any press spins the wheels forward.
                i = 0;
            }
            else if (back.GetComponent<RCC_UIController>().pressing)
            {
                i = 1;
                trye[0].transform.Rotate(-Vector3.right * speed);
                trye[1].transform.Rotate(-Vector3.right * speed);
                trye[2].transform.Rotate(-Vector3.right * speed);
                trye[3].transform.Rotate(-Vector3.right * speed);
            }
            else if (!gas.GetComponent<RCC_UIController>().pressing && i == 0)
            {
                trye[0].transform.Rotate(Vector3.right * speed);
                trye[1].transform.Rotate(Vector3.right * speed);
                trye[2].transform.Rotate(Vector3.right * speed);
                trye[3].transform.Rotate(Vector3.right * speed);
            }
            else if (!back.GetComponent<RCC_UIController>().pressing && i == 1)
            {
                trye[0].transform.Rotate(-Vector3.right * speed);
                trye[1].transform.Rotate(-Vector3.right * speed);
                trye[2].transform.Rotate(-Vector3.right * speed);
                trye[3].transform.Rotate(-Vector3.right * speed);
            }


        }
    }
}

// Stand-in for the vehicle asset (RCC): plain components and settings that only hold the values
// the scripts read and write.
using UnityEngine;

public class RCC_Settings
{
    public enum MobileController
    {
        TouchScreen,
        Gyro,
        SteeringWheel
    }

    static RCC_Settings instance;

    public MobileController mobileController;

    public static RCC_Settings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RCC_Settings();
            }
            return instance;
        }
    }
}

public class RCC_Camera : MonoBehaviour
{
}

public class RCC_UIController : MonoBehaviour
{
    public bool pressing;
    public float input;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;
}

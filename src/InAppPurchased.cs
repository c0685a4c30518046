using UnityEngine;
using UnityEngine.UI;
using commons.google;

public class InAppPurchased : MonoBehaviour
{
    public int inappNumber;
    private MyIAPManager inAppScript;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a scene object named exactly "MyIAPManager" with this component before Clicked
        // runs.
        inAppScript = GameObject.Find("MyIAPManager").GetComponent<MyIAPManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// The second argument is the coin amount sent with the product. Buttons 2 to 4, 6, 7 and any
    /// other number do nothing.
    /// </summary>
    public void Clicked()
    {
        switch (inappNumber)
        {
            case 0:
                inAppScript.BuyProductID(MyIAPManager.purchaseIDController[inappNumber].purchaseID, 100);
                break;
            case 1:
                inAppScript.BuyProductID(MyIAPManager.purchaseIDController[inappNumber].purchaseID, 200);
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                // Uses product slot 2, not inappNumber, so purchaseIDController needs at least
                // three entries.
                inAppScript.BuyProductID(MyIAPManager.purchaseIDController[2].purchaseID, 0); //Remove ads (coins of zero are not required)
                break;
            case 6:
                break;
            case 7:
                break;
        }

    }
}

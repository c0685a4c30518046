/*
 * Serializable row pairing a store product id and product type with its in-game item kind.
 */
using UnityEngine.Purchasing;

[System.Serializable]
public class PurchaseID_Controller
{
    public ProductType purchaseableType;
    public ItemType itemType;
    public string purchaseID = string.Empty;
}

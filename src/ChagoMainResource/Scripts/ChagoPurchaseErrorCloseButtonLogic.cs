/*
 * Hides the object named PurchasePanel when this button is clicked.
 */
using UnityEngine;

public class ChagoPurchaseErrorCloseButtonLogic : MonoBehaviour 
{
    private void OnClick()
    {
        GameObject go = GameObject.Find("PurchasePanel");
        go.SetActive(false);
    }
}

/*
 * Closes the exit panel by deactivating it when this object is clicked.
 */
using UnityEngine;

public class ChagoExitCancel : MonoBehaviour {

    public GameObject objectExitPanel;

    void OnClick()
    {
        objectExitPanel.SetActive(false);
    }
}

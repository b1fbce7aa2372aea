/*
 * Hides the level-up panel when this object is clicked.
 */
using UnityEngine;

public class ChagoLevelupOk : MonoBehaviour {

    public GameObject objectLevelupPanel;

    void OnClick()
    {
        objectLevelupPanel.SetActive(false);
    }
}

/*
 * Opens the platform's more-games view through PlatformManager when this object is clicked.
 */
using UnityEngine;

public class ChagoOptionViewMoreGame : MonoBehaviour {

    void OnClick()
    {
        PlatformManager._self.ViewMoreGames();
    }
}

using UnityEngine;

// scene_title: logs in (restores the saved game and loads scene_chago) when the title scene starts.
public class TitleMainLogic : MonoBehaviour {
    void Start () {
        PlatformManager._self.Login ();
    }
}

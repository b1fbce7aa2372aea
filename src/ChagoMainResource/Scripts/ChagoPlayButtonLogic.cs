/*
 * Starts a race when clicked. It shows the offscreen cover, disables its own button against repeat
 * clicks, chooses the scene from AppGlobal.self.gameMode and runs
 * ChagoMainLogic.self.TaskMoveScene as a coroutine on this object. SetActiveAnimation starts or
 * stops the button's pulse tweens.
 */
using UnityEngine;

public class ChagoPlayButtonLogic : MonoBehaviour 
{
    public string loadScene;
    public TweenScale tweenBtnScale;
    public TweenColor tweenBtnColor;
    public GameObject objectOffscreen;

    private void OnClick()
    {
        objectOffscreen.SetActive(true);
        GetComponent<UIButton>().isEnabled = false;

        // gameMode 1 loads the maximum scene and any other value loads the regular one; the
        // loadScene value set in the inspector is replaced on every click.
        if (AppGlobal.self.gameMode == 1)
            loadScene = SCENE.scene_dalligo_maximum.ToString();
        else
            loadScene = SCENE.scene_dalligo.ToString();

        StartCoroutine(ChagoMainLogic.self.TaskMoveScene(loadScene, true, 0f, 1.5f));
    }

    public void SetActiveAnimation(bool active)
    {
        // Both tweens are required; if either is missing neither is touched.
        if (tweenBtnScale == null || tweenBtnColor == null)
        {
            return;
        }

        if (active)
        {
            tweenBtnScale.enabled = true;
            // Reset before PlayForward restarts each tween from its first frame.
            tweenBtnScale.Reset();
            tweenBtnScale.PlayForward();

            tweenBtnColor.enabled = true;
            tweenBtnColor.Reset();
            tweenBtnColor.PlayForward();
        }
        else
        {
            tweenBtnScale.enabled = false;
            tweenBtnColor.enabled = false;
        }
    }
}

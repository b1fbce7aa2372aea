/*
 * Activates the window held in go and reports its UIPanel depth to callers.
 */
using UnityEngine;

public class ChagoFirstSelectLogic : MonoBehaviour {
	
	public GameObject 	go;
	public UIPanel		uiPanel;
	
	public void ActiveWindow()
	{
		go.SetActive(true);
	}
	
	public int GetPanelDepth() {
        return 	uiPanel.depth;
    }
}

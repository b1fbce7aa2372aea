using UnityEngine;

public class CarFirstSelectLogic : MonoBehaviour {
	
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

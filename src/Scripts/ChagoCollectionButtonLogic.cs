/*
 * On click, switches to collection mode by showing the second title, the mandlgo button and the
 * collection window, then hiding this button and the first title.
 */
using UnityEngine;

public class ChagoCollectionButtonLogic : MonoBehaviour {

    public GameObject objectTitleLabel0;
    public GameObject objectTitleLabel1;
    public GameObject objectMandlgoButton;
    public GameObject objectUpgradeButton;
    public GameObject objectCollectionWindow;


	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnClick() 
    {
        objectTitleLabel1.SetActive(true);
        objectMandlgoButton.SetActive(true);
        objectCollectionWindow.SetActive(true);
        this.gameObject.SetActive(false);
        objectTitleLabel0.SetActive(false);
    }

}

/*
 * Slides a trap door in local x to -2.7 over 0.2 seconds when the car comes near, and puffs dust
 * once the slide is done. One second later it removes the dust and sets the door back to local x
 * -0.7; activeObject blocks a new trigger until then.
 */
using UnityEngine;
using System.Collections;

public class TrapDoorLAILogic : MonoBehaviour
{
    private bool                activeObject = false;
    public GameObject           objectDust = null;

    void    Start()
    {
    
    }
    
    void    Update()
    {
        // The radius is 5 * Speed / 20; at Speed 40 the door opens once the car is within 10
        // units.
        if((activeObject == false) && (Vector3.Distance(RunCarLogic.self.objectMagneticPoint.transform.position, transform.position) < (5 * RunCarLogic.self.Speed / 20)))
        {
            activeObject = true;
            iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "x", -2.7f, "easeType", "linear", "loopType", "none", "time", 0.2f));
            
            StartCoroutine("TaskTrapDust");
        }
    }
    
    IEnumerator     TaskTrapDust()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject      objectEffect = Instantiate(objectDust) as GameObject;
        objectEffect.transform.parent = transform;
        objectEffect.transform.localPosition = Vector3.zero;
        
        yield return new WaitForSeconds(1f);
        
        Destroy(objectEffect);
        transform.localPosition = new Vector3(-0.7f, 0, 0);
        
        activeObject = false;
    }
}

/*
 * Raises a trap as the car approaches, then snaps it down with a dust puff when the car gets
 * close, and re-arms. Both trigger radii scale with RunCarLogic.self.Speed: at Speed 40 the trap
 * rises to y 3 inside 100 units and drops to y 0 inside 40.
 */
using UnityEngine;
using System.Collections;

public class TrapAILogic : MonoBehaviour
{
    public GameObject objectDust;
    bool                activeObject;
    
    void    Start()
    {
    
    }
    
    void    Update()
    {
        if(activeObject == false && Vector3.Distance(RunCarLogic.self.objectMagneticPoint.transform.position, transform.position) < (20 * RunCarLogic.self.Speed / 20))
        {
            activeObject = true;
            // activeObject stays true until TaskTrapDust ends about 1.2 seconds later, so the drop
            // fires once per pass.
            iTween.MoveTo(gameObject, iTween.Hash("y", 0, "easeType", "easeOutElastic", "loopType", "none", "time", 0.2f));
            
            StartCoroutine("TaskTrapDust");
        }
        else if(activeObject == false && Vector3.Distance(RunCarLogic.self.objectMagneticPoint.transform.position, transform.position) < (50 * RunCarLogic.self.Speed / 20))
        {
            // Issued again on every frame while the car stays in the outer ring.
            iTween.MoveTo(gameObject, iTween.Hash("y", 3, "easeType", "easeOutElastic", "loopType", "none", "time", 0.2f));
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
        
        activeObject = false;
    }
}

/*
 * Slides alert banners in from the left, stacks them, and parks each one off to the right after a
 * fixed time. ActiveAlert nudges every banner already listed up 55 units, puts the chosen banner
 * at startPos and records the call time. Update eases each listed banner's x toward 0 and drops
 * entries older than 1.5 seconds, reading listTime[i] and listTransform[i] together. Awake stores
 * the instance in the static self.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlertWindowLogic : MonoBehaviour
{
    public static AlertWindowLogic  self;

    public Transform    transformAlertBattery = null;
    public Transform    transformAlertXBattery = null;
    public Transform    transformAlertCloud = null;
    public Transform    transformAlertBomb = null;
    public Transform    transformAlertToySpring = null;
    public Transform    transformAlertWing = null;

    /// <summary>
    /// Banners now on screen, oldest first; index i is read with listTime[i].
    /// </summary>
    private List<Transform> listTransform = new List<Transform>();
    private List<float>     listTime = new List<float>();
    /// <summary>
    /// Off-screen spawn spot; endPos is where a banner is parked once it expires.
    /// </summary>
    private Vector3         startPos = new Vector3(-200, 170, 0);
    private Vector3         endPos = new Vector3(500, 170, 0);

    void    Awake()
    {
        self = this;
    }
    
    void	Start()
    {
    
    }

    void		Update()
    {
        for(int i=0; i < listTransform.Count; i++)
        {
            Vector3     pos = listTransform[i].localPosition;
            // Closes a share of the remaining gap each frame: at 60 fps the factor is about 0.167,
            // so x goes from -200 to about -167 on the first frame.
            pos.x = Mathf.Lerp(pos.x, 0, Time.deltaTime * 10);
            listTransform[i].localPosition = pos;
        }
        
        // Walks backwards so removing entry i does not shift the entries still to be checked.
        for(int i=listTime.Count-1; i >= 0; --i)
        {
            if(Time.time - listTime[i] > 1.5f)
            {
                listTime.Remove(listTime[i]);
                listTransform[i].localPosition = endPos;
                listTransform.Remove(listTransform[i]);
            }
        }
    }

    public void    ActiveAlert(string alert)
    {
        for(int i=0; i < listTransform.Count; i++)
        {
            Vector3     pos = listTransform[i].localPosition;
            pos.y += 55;
            listTransform[i].localPosition = pos;
        }
    
        // Battery1, Trap0 and Trap1 share one banner; an unknown key adds no banner.
        switch(alert)
        {
            case "Battery0":
                transformAlertBattery.localPosition = startPos;
                listTransform.Add(transformAlertBattery);
                break;
            case "Battery1":
            case "Trap0":
            case "Trap1":
                transformAlertXBattery.localPosition = startPos;
                listTransform.Add(transformAlertXBattery);
                break;
            case "Bomb":
                transformAlertBomb.localPosition = startPos;
                listTransform.Add(transformAlertBomb);
                break;
            case "Cloud":
                transformAlertCloud.localPosition = startPos;
                listTransform.Add(transformAlertCloud);
                break;
            case "Wing":
                transformAlertWing.localPosition = startPos;
                listTransform.Add(transformAlertWing);
                break;
            case "Toyspring":
                transformAlertToySpring.localPosition = startPos;
                listTransform.Add(transformAlertToySpring);
                break;
        }
        
        listTime.Add(Time.time);
    }
}

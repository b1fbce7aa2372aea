/*
 * Writing Velocity stores the value and updates the label at once; for example, 120 shows as
 * "120". The property has no getter.
 */
using UnityEngine;

public class SpeedWindowLogic : MonoBehaviour {
    public UILabel labelVelocity;

    private int velocity;
    
    public int Velocity {
        set {
            velocity = value;
            labelVelocity.text = velocity.ToString();
        }
    }

    public void IncreaseGuage() {
    
    }
    
    public void DecreaseGuage() {
    
    }

    private void ResetGuage() {
    
    }
}

/*
 * Holds an offscreen object reference set in the scene; nothing more.
 */
using UnityEngine;

public class ChagoMandlgoButtonLogic : MonoBehaviour 
{
    public GameObject objectOffscreen;
}

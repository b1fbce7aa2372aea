using UnityEngine;

// A slot on the car body: the pose a PartNode of the same name docks into.
public class Part : MonoBehaviour
{
}

// Stand-in for NGUI 3.0's UIScrollView: the game only holds references to it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}

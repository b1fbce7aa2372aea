// Stand-in for NGUI 3.0's UISpriteAnimation: a flip-book over atlas sprites; there are no atlases here, so it has no frames to show.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	// Rewinds the flip-book to its first frame; with no frames there is nothing to rewind.
	public void Reset()
	{
	}
}

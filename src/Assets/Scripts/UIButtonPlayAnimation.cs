using UnityEngine;

// 인덱스로 고른 애니메이션 클립을 정방향 / 역방향으로 재생
public class UIButtonPlayAnimation : MonoBehaviour {
	public Animation target;
	public string[] clipNames;

	public void PlayForward (int index) {
		Play (index, 1f);
	}

	public void PlayReverse (int index) {
		Play (index, -1f);
	}

	void Play (int index, float speed) {
		if (target == null)
			target = GetComponent<Animation>();

		AnimationState state = target[clipNames[index]];
		state.speed = speed;
		// A reverse play starting at time zero would end at once, so it starts from the clip's
		// end.
		if (speed < 0f && state.time <= 0f)
			state.time = state.length;   // reverse from the end
		target.Play (clipNames[index]);
	}
}

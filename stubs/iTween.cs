// Stand-in for the iTween plug-in (Asset Store), only ShakePosition: it really shakes the target within plus or minus
// the amount for that many seconds, and leaves it where it would have been without the shake.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	static System.Random random = new System.Random();
	Vector3 amount, offset;
	float until;

	public static void ShakePosition(GameObject target, Vector3 amount, float time) {
		iTween shake = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		shake.amount = amount;
		bool shaking = Time.time < shake.until;
		shake.until = Time.time + time;
		if (!shaking) shake.StartCoroutine(shake.Shake());
	}

	// The shake comes off in Update, so that the game moves the object from where it would be without it,
	// and goes back on after the frame's Updates.
	void Update() {
		transform.position = transform.position + offset / -1f;
		offset = Vector3.zero;
	}

	IEnumerator Shake() {
		while (true) {
			yield return null;
			if (Time.time >= until) yield break;
			// The offset keeps the full amount for the whole time here, unlike iTween, whose shake
			// diminishes.
			offset = new Vector3(Random(amount.x), Random(amount.y), Random(amount.z));
			transform.position = transform.position + offset;
		}
	}

	static float Random(float amount) => (float)(random.NextDouble() * 2 - 1) * amount;
}

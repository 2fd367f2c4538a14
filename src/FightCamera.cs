/*
 * Once MoveToWinner is called, the camera eases each frame toward the given x and y and keeps its
 * own z.
 */
using UnityEngine;

public class FightCamera : MonoBehaviour {

	private bool move;
	
	private Vector3 targetPos;
	
   // Update is called once per frame
	void Update () {
		if (move) {
			// A Lerp factor of deltaTime covers a fraction of the remaining gap each frame, so the
			// camera slows as it nears the target.
			transform.position = Vector3.Lerp (transform.position, targetPos, Time.deltaTime * 1);
		}
	}
	
	public void MoveToWinner (Vector3 position) {
		targetPos = new Vector3 (position.x, position.y, transform.position.z);
		move = true;
	}
}

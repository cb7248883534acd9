using UnityEngine;

public class CameraController : MonoBehaviour {

	public Rigidbody rigid;
	/// <summary> Height of the camera's top edge above its position. </summary>
	public float mostTop = 10f;
	public float speed = 2f;

	private void FixedUpdate() {
		// Scrolls up only while the game runs; build mode applies the panel's speed factor.
		float factor = BuildManager.isBuildModeActive ? GameManager.instance.buildModeCamSpeed : 1;
		rigid.velocity = GameManager.isRunning ? Vector3.up * speed * factor : Vector3.zero;
	}
}

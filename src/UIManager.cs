using UnityEngine;

public class UIManager : MonoBehaviour {

	/// <summary> Share of the level still above the camera: 1 at the start, 0 at the top. </summary>
	public float fillRate = 1;

	private void Update() {
		LevelGenerator level = GameManager.instance.levelGenerator;
		float levelHeight = level.data_column_length * level.rowHeight;
		fillRate = Mathf.Clamp( 1 - GameManager.instance.cameraController.transform.position.y / levelHeight, 0f, 1f );
	}
}

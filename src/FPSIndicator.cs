/*
 * Smooths unscaled frame time in Update and draws it in white at the top left, as milliseconds and
 * FPS, at 2% of screen height.
 */
using UnityEngine;

public class FPSIndicator : MonoBehaviour
{
	float deltaTime = 0.0f;
	void Update()
	{
		// Moving average weighted 0.1: average 0.016 and frame 0.026 give 0.017.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();

		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		float msec = deltaTime * 1000.0f  ;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}

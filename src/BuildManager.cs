/*
 * Toggles a build panel, chooses a custom level number and downloads that level's CSV. SetLevel is
 * the common path for the build button, the arrow buttons and the number field: it saves the
 * number through SaveLoadManager, disables both arrow buttons and starts ApplyCSV. When the
 * download ends, ApplyCSV re-enables the arrows within the range 1 to 999. If the response is
 * usable, it stores the text in the static csvText and calls levelGenerator.destroyLevel.
 * isBuildModeActive is static, so its state outlives any single instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BuildManager : MonoBehaviour {

	public static string csvText;
	public static bool isBuildModeActive;

	public Button nextLevelButton;
	public Button prevLevelButton;
	public InputField levelNoInput;

	public GameObject buildPanel;
	public LevelGenerator levelGenerator;
	public Image buildButtonImg;

	public Text appVersionText;

	/// <summary>
	/// Where the level files are downloaded from; the file name is appended to it.
	/// </summary>
	public string levelsUrl = "http://203.0.113.10/colortrouble/levels/";

    private void Start() {

		buildPanel.SetActive( isBuildModeActive );
		levelNoInput.text = SaveLoadManager.getCustomLevel().ToString();

		if( SaveLoadManager.getCustomLevel() > 1 ) {
			prevLevelButton.interactable = true;
		}

		appVersionText.text = Application.version;

	}

	public void BuildButtonOnClick() {

		// Each click flips the shared flag, then reloads the saved level so the panel and
		// downloaded data match it.
		isBuildModeActive = !isBuildModeActive;
		buildPanel.SetActive( isBuildModeActive );
		levelNoInput.text = SaveLoadManager.getCustomLevel().ToString();
		SetLevel( SaveLoadManager.getCustomLevel() );

	}

	public void ArrowButtonsOnClick( int value ) {

		// value is the step sent by the button, for example -1 or 1; the field is refreshed from
		// the saved value after SetLevel stores it.
		SetLevel( SaveLoadManager.getCustomLevel() + value );
		levelNoInput.text = SaveLoadManager.getCustomLevel().ToString();

	}

	public void OnLevelNoInput( InputField input ) {
		if( string.IsNullOrEmpty( input.text ) ) {
			return;
		}
		int inputInt = int.Parse( input.text );
		// Zero or negative input becomes 1, and the field is rewritten so it shows the value
		// actually used.
		inputInt = inputInt > 0 ? inputInt : 1;
		input.text = inputInt.ToString();
		SetLevel( inputInt );
	}

	public void OnSensitivityInput( InputField input ) {
		input.text = "error";
	}

	public void OnCameraSpeedInput( InputField input ) {	// % = this value / 100
		if( string.IsNullOrEmpty( input.text ) ) {
			return;
		}
		int inputInt = int.Parse( input.text );
		inputInt = inputInt > 0 ? inputInt : 1;
		input.text = inputInt.ToString();
		// The typed number is a percentage: 150 gives a speed of 1.5f, and 0 or less is raised to
		// 1, which gives 0.01f.
		GameManager.instance.buildModeCamSpeed = ( float )inputInt / 100;
	}

	public void SetLevel( int input ) {

		SaveLoadManager.setCustomLevel( input );

		if( SaveLoadManager.getCustomLevel() > 998 ) {
			prevLevelButton.interactable = false;
		}

		if( SaveLoadManager.getCustomLevel() < 2 ) {
			prevLevelButton.interactable = false;
		}

		// The "000" format pads to at least three digits, so level 7 requests levelsUrl +
		// "_007.csv" and level 1234 requests "_1234.csv".
		string csvUrl = levelsUrl + "_" + SaveLoadManager.getCustomLevel().ToString( "000" ) + ".csv";
		StartCoroutine( ApplyCSV( csvUrl ) );
		// Both arrows stay disabled until ApplyCSV finishes, so no second download can start from
		// them in the meantime.
		nextLevelButton.interactable = false;
		prevLevelButton.interactable = false;

	}

	public void OnButtonClickNextLevel() {
		GameManager.instance.nextLevel();
	}

	public void TestAdType0() {
		AdManager.instance.ShowTestInterstitial();
	}

	public void TestAdType1() {
		AdManager.instance.showRewarded();
	}

	private IEnumerator ApplyCSV( string url ) {

		WWW www = new WWW( url );

		yield return www;

		if( SaveLoadManager.getCustomLevel() < 999 ) {
			nextLevelButton.interactable = true;
		}

		if( SaveLoadManager.getCustomLevel() > 1 ) {
			prevLevelButton.interactable = true;
		}

		// A reply that begins with "<", as markup does, or an empty reply counts as a failed load:
		// the button is tinted reddish and csvText keeps its previous value.
		if( www.text.StartsWith( "<" ) || string.IsNullOrEmpty( www.text ) ) {
			buildButtonImg.color = new Color( 0.33f, 0.2f, 0.21f );
		} else {
			buildButtonImg.color = new Color( 0.3255f, 0.3255f, 0.3255f );
			// csvText is assigned before destroyLevel runs, so the new text is already in place
			// during that call.
			csvText = www.text;
			levelGenerator.destroyLevel();
		}

		www.Dispose();
		
	}

}

using System;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
	/// <summary> price text </summary>
	public Text priceText;
	/// <summary> price text for confirm buy </summary>
	public Text secondPrice;
	/// <summary> background image </summary>
	public Image coinBG;
	/// <summary> pattern image </summary>
	public Image preview;
	/// <summary> single pattern </summary>
	public Pattern pattern;
	
    /// <summary> ask for confirm to buy </summary>
    public GameObject confirm;
	/// <summary> where is touchable </summary>
	public GameObject buy;
	/// <summary> highlight if pattern selected </summary>
	public GameObject selected;

	/// <summary> price of this pattern </summary>
	private int price = 100;
	
    #region Unity Functions

	/// <summary>
	/// Clears listeners left from earlier items or scenes; every item runs this in Awake, before
	/// any Start subscribes.
	/// </summary>
	private void Awake()
	{
		PatternController.onPatternChanged = null;
	}

	private void Start()
	{
		PatternController.onPatternChanged += handleThemeChanged;
	}
    
    #endregion

	/// <summary>
    /// set pattern value and preview image
    /// </summary>
    /// <param name="p">pattern</param>
    public void setPattern(Pattern p)
	{
		pattern = p;
		// Default is marked as owned every time, so it never needs buying.
		if (pattern == Pattern.Default)
		{
			setBuy();
		}
		// Status is read after the Default write above, so Default shows as owned.
		bool status = GetStatus();
		confirm.SetActive(false);
		buy.SetActive(!status);
		// On a failed parse TryParse sets price to 0, making the pattern free. Key example: Wavy
		// reads "wavy_pattern_price".
		Int32.TryParse(FirebaseRemoteConfig.GetValue(pattern.ToString().ToLower() + "_pattern_price", null).StringValue, out price);
		priceText.text = price.ToString();
		secondPrice.text = price.ToString();
		// Previews are indexed by enum value like the textures.
		preview.sprite = ShopController.instance.previews[(int)p];
	}

    /// <summary>
    /// highlight if it is selected pattern
    /// </summary>
    /// <param name="p"></param>
    private void handleThemeChanged(Pattern p) => selected.SetActive(p == pattern);
    
    /// <summary>
    /// apply this pattern
    /// </summary>
    public void onSelectClick()
    {
	    GameManager.instance.patternController.SetPattern(pattern);
    }
    
    /// <summary>
    /// if money is enough ask for confirm
    /// </summary>
    public void onBuyClick()
	{
		// Coins are checked again on confirm because the balance may change in between.
		if (SaveLoadManager.getCoin() >= price)
		{
			buy.gameObject.SetActive(false);
			confirm.SetActive(true);
		}
	}
    
    /// <summary>
    /// buy it and apply this pattern
    /// </summary>
    public void onConfirmClick()
	{
		if (SaveLoadManager.getCoin() >= price)
		{
			// A negative amount subtracts the price.
			SaveLoadManager.increaseCoin(-price);
			ShopController.instance.updateCoin();
			setBuy();
			confirm.SetActive(false);
			onSelectClick();
		}
    }
	
    #region Utils

    /// <summary>
    /// load buy status
    /// </summary>
    /// <returns></returns>
    private bool GetStatus() => PlayerPrefs.GetInt(pattern + "status") == 1;

	/// <summary>
	/// set buy status
	/// </summary>
	private void setBuy() => PlayerPrefs.SetInt(pattern + "status", 1);

    #endregion

}

using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// shop logic
/// </summary>
public class ShopController : MonoBehaviour
{
	/// <summary> shared instance </summary>
	public static ShopController instance;
	/// <summary> pattern count </summary>
	private static int count = 6;
	/// <summary> where instantiate items </summary>
	public Transform holder;
	/// <summary> coin display </summary>
	public Text coinText;
	/// <summary> item object that will be instantiate </summary>
	public GameObject itemPrefab;
	/// <summary> preview patterns </summary>
	public Sprite[] previews;

    #region Unity Functions

	private void Awake()
	{
		// Overrides the default of 6 so one shop item is built per Pattern value.
		count = Enum.GetNames(typeof(Pattern)).Length;
		// Set in Awake so items built in Start can read previews through it.
		instance = this;
		updateCoin();
	}

	private void Start()
	{
		build();
	}

    #endregion

    /// <summary>
    /// build shop panel
    /// </summary>
    private void build() 
	{
		for (int i = 0; i < count; i++)
		{
			// The second argument parents the item under holder. Position in the list comes from
			// SetSiblingIndex below.
			GameObject shopItem = Instantiate<GameObject>(itemPrefab, holder);
			shopItem.GetComponent<ShopItem>().setPattern((Pattern)i);
			// Scale is reset to one after parenting.
			shopItem.transform.localScale = Vector3.one;
			shopItem.transform.SetSiblingIndex(i);
		}
	}
    
    /// <summary>
    /// update coin text
    /// </summary>
    public void updateCoin()
	{
		coinText.text = SaveLoadManager.getCoin().ToString();
	}
}

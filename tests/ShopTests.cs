/*
 * Opens the shop through a fresh launch with a given coin balance, loads "Game" and runs one more
 * frame, then checks the listing, buying and selecting of patterns. Items are found by child index
 * under the holder, so that order must follow the Pattern enum.
 */
using UnityEngine;
using Xunit;

public class ShopTests {

	static ShopItem Item( Pattern pattern ) => ShopController.instance.holder.GetChild( ( int )pattern ).GetComponent<ShopItem>();

	static void OpenShop( int coins ) {
		TestGame.Launch();
		SaveLoadManager.increaseCoin( coins );
		TestGame.Play();
		TestGame.Run( 1 / 60f );
	}

	[Fact]
	public void ShopListsEveryPatternWithItsPreviewAndPrice() {
		OpenShop( 120 );
		Assert.Equal( 9, ShopController.instance.holder.childCount );
		for( int i = 0; i < 9; i++ ) {
			// Each of the nine items carries the pattern and the preview sprite at its own index.
			Assert.Equal( ( Pattern )i, Item( ( Pattern )i ).pattern );
			Assert.Same( ShopController.instance.previews[i], Item( ( Pattern )i ).preview.sprite );
		}
		Assert.Equal( "100", Item( Pattern.Wavy ).priceText.text );
		Assert.Equal( "0", Item( Pattern.Quarter ).priceText.text );
		Assert.False( Item( Pattern.Default ).buy.activeSelf );
		Assert.True( Item( Pattern.Wavy ).buy.activeSelf );
		Assert.Equal( "120", ShopController.instance.coinText.text );
	}

	[Fact]
	public void BuyingAsksForConfirmationAndTakesThePriceOnlyWithEnoughCoins() {
		OpenShop( 120 );
		// With 120 coins, Fire shows no confirmation and confirming it changes nothing. Wavy asks
		// first, leaves 120 - 100 = 20 coins and then shows as selected.
		Item( Pattern.Fire ).onBuyClick();
		Assert.False( Item( Pattern.Fire ).confirm.activeSelf );
		Item( Pattern.Fire ).onConfirmClick();
		Assert.Equal( 120, SaveLoadManager.getCoin() );

		Item( Pattern.Wavy ).onBuyClick();
		Assert.True( Item( Pattern.Wavy ).confirm.activeSelf );
		Item( Pattern.Wavy ).onConfirmClick();
		Assert.Equal( 20, SaveLoadManager.getCoin() );
		Assert.Equal( "20", ShopController.instance.coinText.text );
		Assert.False( Item( Pattern.Wavy ).confirm.activeSelf );
		Assert.True( Item( Pattern.Wavy ).selected.activeSelf );
	}

	[Fact]
	public void SelectingAPatternTexturesTheFloorAndHighlightsOnlyItsItem() {
		OpenShop( 100 );
		Item( Pattern.Wavy ).onBuyClick();
		Item( Pattern.Wavy ).onConfirmClick();
		Item( Pattern.Default ).onSelectClick();
		PatternController patterns = GameManager.instance.patternController;
		Assert.Same( patterns.patternTextures[0], patterns.floorMaterial.mainTexture );
		Assert.True( Item( Pattern.Default ).selected.activeSelf );
		Assert.False( Item( Pattern.Wavy ).selected.activeSelf );

		// Reloading "Game" rebuilds the shop, and Wavy stays bought while Zigzag is still for
		// sale.
		TestGame.Play();
		TestGame.Run( 1 / 60f );
		Assert.False( Item( Pattern.Wavy ).buy.activeSelf );
		Assert.True( Item( Pattern.Zigzag ).buy.activeSelf );
	}
}

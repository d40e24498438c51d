/// <summary>
/// The store's first page: a button for each category, which opens the category's page.
/// </summary>
public class Popup_Store_Categories : Popup
{
	/// <summary>
	/// The two arrays are parallel: the action at an index opens the inventory type at the same
	/// index, so Food opens Plant. A new category needs an entry in both arrays.
	/// </summary>
	private static readonly string[] CategoryActions = { "Bunnies", "Food", "Furnishing", "Stars" };
	private static readonly InventoryType[] CategoryTypes = { InventoryType.Bunny, InventoryType.Plant, InventoryType.Furniture, InventoryType.StarStore };

	public Button bunniesButton;
	public Button foodButton;
	public Button starsButton;
	public Button furnishingButton;
	public Button closeButton;

	public override void ButtonRelease(string inAction)
	{
		int category = System.Array.IndexOf(CategoryActions, inAction);
		// Any other action, such as closing, only reaches base.ButtonRelease. The shared
		// ShopCategory prefab is set to buying before it is shown.
		if (category >= 0)
		{
			Popup_Store_Category page = (Popup_Store_Category)HUDManager.instance.GetPopupPrefabWithName("ShopCategory");
			page.itemType = CategoryTypes[category];
			page.sellMode = false;
			HUDManager.instance.ShowPopup("ShopCategory");
		}
		base.ButtonRelease(inAction);
	}
}

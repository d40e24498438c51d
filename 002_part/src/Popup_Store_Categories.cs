/// <summary>
/// The store's first page: a button for each category.
/// </summary>
public class Popup_Store_Categories : Popup
{
	public Button bunniesButton;
	public Button foodButton;
	public Button starsButton;
	public Button furnishingButton;
	public Button closeButton;
}

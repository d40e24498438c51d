using UnityEngine;

/// <summary>
/// One category of the store: a row of its items; Buy and Sell switch between buying and selling.
/// </summary>
public class Popup_Store_Category : Popup
{
	public Button buttonBack;
	public Button buttonClose;
	public Button buttonBuy;
	public Button buttonSell;
	public GameObject backgroundBuySell;
	public Rubberband_Scroller scroller;
}

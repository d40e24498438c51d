// Stand-in of the Unibill in-app purchase plug-in: PurchaseEvent, a completed purchase.
namespace Unibill
{
	public class PurchaseEvent
	{
		public PurchaseEvent(PurchasableItem item, string receipt)
		{
			PurchasedItem = item;
			Receipt = receipt;
		}

		public PurchasableItem PurchasedItem { get; private set; }
		public string Receipt { get; private set; }
	}
}

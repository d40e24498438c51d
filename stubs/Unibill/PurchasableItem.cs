// Stand-in of the Unibill in-app purchase plug-in: PurchasableItem, a product of the store.
namespace Unibill
{
	public class PurchasableItem
	{
		public PurchasableItem(string id, string localizedPriceString)
		{
			Id = id;
			this.localizedPriceString = localizedPriceString;
		}

		public string Id { get; private set; }
		public string name { get { return Id; } }
		public string localizedPriceString { get; private set; }
	}
}

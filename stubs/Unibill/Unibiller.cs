// Stand-in of the Unibill in-app purchase plug-in: Unibiller, the store. No billing is done here: a
// purchase answers failed (unpaid) unless a test's own call to UnibillHost.CompleteNextPurchase
// has let the next one complete.
using System;

namespace Unibill
{
	public static class Unibiller
	{
		public static Action<UnibillState> onBillerReady { get; set; }
		public static Action<bool> onTransactionsRestored { get; set; }
		public static Action<PurchasableItem> onPurchaseCancelled { get; set; }
		public static Action<PurchasableItem> onPurchaseFailed { get; set; }
		public static Action<PurchaseEvent> onPurchaseCompleteEvent { get; set; }
		public static UnibillError[] Errors { get; private set; } = new UnibillError[0];

		public static PurchasableItem[] AllPurchasableItems
		{
			get { return UnibillHost.products.ToArray(); }
		}

		public static void Initialise()
		{
			if (onBillerReady != null)
				onBillerReady(UnibillState.SUCCESS);
		}

		public static void initiatePurchase(string productId)
		{
			// A product the store does not list cannot be bought; the completion a test let through
			// belongs to this purchase all the same.
			PurchasableItem item = UnibillHost.products.Find(p => p.Id == productId);
			UnibillHost.purchasesAsked.Add(productId);
			if (!UnibillHost.TakeCompletion() || item == null)
			{
				if (onPurchaseFailed != null)
					onPurchaseFailed(item ?? new PurchasableItem(productId, string.Empty));
				return;
			}
			if (onPurchaseCompleteEvent != null)
				onPurchaseCompleteEvent(new PurchaseEvent(item, "receipt-" + productId));
		}
	}
}

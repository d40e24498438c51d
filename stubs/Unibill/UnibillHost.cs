// Stand-in of the Unibill in-app purchase plug-in: the host side, the store's products and what was
// asked of it.
using System.Collections.Generic;

namespace Unibill
{
	public static class UnibillHost
	{
		public static readonly List<PurchasableItem> products = new List<PurchasableItem>();
		public static readonly List<string> purchasesAsked = new List<string>();
		static bool completeNext;

		// Only a test calls this: the next purchase completes as paid.
		public static void CompleteNextPurchase()
		{
			completeNext = true;
		}

		internal static bool TakeCompletion()
		{
			bool complete = completeNext;
			completeNext = false;
			return complete;
		}

		public static void Reset()
		{
			products.Clear();
			purchasesAsked.Clear();
			completeNext = false;
			Unibiller.onBillerReady = null;
			Unibiller.onTransactionsRestored = null;
			Unibiller.onPurchaseCancelled = null;
			Unibiller.onPurchaseFailed = null;
			Unibiller.onPurchaseCompleteEvent = null;
		}
	}
}

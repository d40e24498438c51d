/*
 * Wraps the Unibill billing library. Initialize hooks its events and starts it, and OnBillerReady
 * marks it ready and syncs store prices into the star store definitions. PurchaseProduct starts a
 * purchase behind a progress dialog, and the outcome arrives through the Unibill events. Completed
 * purchases grant stars or gems, and the same generic dialog is updated to success, failure or
 * hidden. OnReceipt interprets a server response dictionary and reports the result to the callback
 * stored by PurchaseProduct. isAttemptingPurchase stays true from the start of a purchase until
 * one of the dialog helpers resets it.
 */
using System;
using Unibill;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
 
public class UnibillControl : MonoSingleton<UnibillControl> {
    /// <summary>
    /// Set by PurchaseProduct, replacing any earlier one, and invoked at the end of OnReceipt with
    /// true only for result "s".
    /// </summary>
    private Action<bool>	_purchaseCallBack;
    public static bool isAttemptingPurchase = false;
    /// <summary>
    /// Static ready flag set in OnBillerReady and checked by PurchaseProduct before any purchase
    /// starts.
    /// </summary>
    private static bool _unibillerInitailized;

    private PurchasableItem[] _items;
    private string[] _receipts;

	/// <summary>
	/// callBack runs right after Unibiller.Initialise returns, without waiting for onBillerReady,
	/// so purchases stay blocked until that event sets the ready flag; each call subscribes the
	/// handlers again.
	/// </summary>
	public void Initialize(System.Action callBack) {
		DontDestroyOnLoad(this);
		addListeners();
        Unibiller.Initialise();
		callBack();
	}
 
    void addListeners() {
        Unibiller.onBillerReady += OnBillerReady;
        Unibiller.onTransactionsRestored += OnTransactionsRestored;
        Unibiller.onPurchaseCancelled += OnCancelled;
        Unibiller.onPurchaseFailed += OnFailed;
        Unibiller.onPurchaseCompleteEvent += OnPurchased;
    }
 
    void removeListeners() {
        Unibiller.onBillerReady -= OnBillerReady;
        Unibiller.onTransactionsRestored -= OnTransactionsRestored;
        Unibiller.onPurchaseCancelled -= OnCancelled;
        Unibiller.onPurchaseFailed -= OnFailed;
        Unibiller.onPurchaseCompleteEvent -= OnPurchased;
    }
 
    /// <summary>
    /// The flag is set first and cleared inside the error loop on a critical error, in which case
    /// the product list is not loaded; any other state goes on to Initialization.
    /// </summary>
    private void OnBillerReady(UnibillState i_state) {
        Debug.Log("onBillerReady: " + i_state);
		_unibillerInitailized = true;
        if (i_state == UnibillState.CRITICAL_ERROR) {
            foreach (UnibillError error in Unibiller.Errors) {
                Debug.LogError(error);
				_unibillerInitailized = false;
            }
        }
		else {
			Initialization();
		}
    }
	
	private void Initialization()
	{
		// Takes every purchasable item the library reports and matches the items against the star
		// store definitions.
		_items = Unibiller.AllPurchasableItems;

		productListReceived(_items);
	}
 
    void OnTransactionsRestored( bool success ) {
        Debug.Log( "onTransactionsRestored: " + success );
    }
 
    void OnCancelled( PurchasableItem i_item ) {
        Debug.Log("purchase cancelled: " + i_item.name);
        // Hides the progress dialog shown by PurchaseProduct and clears isAttemptingPurchase.
        PurchaseCancelledHidePopup();
    }
 
    void OnFailed( PurchasableItem i_item ) {
		Debug.Log("purchase failed : " + i_item.name );
		PurchaseFailedPopup();
    }
 
    /// <summary>
    /// Grants the purchase locally, using the purchased item's Id as the product id; the receipt is
    /// only logged, and the item id sent to logging is the fixed string assigned below.
    /// </summary>
    void OnPurchased( PurchaseEvent i_item ) {
		delegateNetworkData _receiptHandleCallback = this.OnReceipt;
        Debug.Log("UnibillControl: name=" + i_item.PurchasedItem.name + "  id=" + i_item.PurchasedItem.Id);
        string receipt =i_item.Receipt;
        Debug.Log("UnibilControl: receipt= " + receipt);
		string itemId = "itemId";
        Debug.Log("UnibillControl: UNKNOWN System");
				itemId = "unknownItemId";
				OnPurchaseSuccess(i_item.PurchasedItem.Id, itemId);
	}
	
	private void OnReceipt(object dataObject=null, string binary="") {
		// A null response leaves result as "failure", which reaches the generic branch, so the
		// error branches below read jsonResponse only when it is non-null.
		Dictionary<string, object> jsonResponse = (Dictionary<string, object>) dataObject;
		string result = "failure";
				string prodId = "invalid";
				string itemId = "invalid";
		if(jsonResponse != null) {
		if(jsonResponse.ContainsKey("r") && jsonResponse["r"] != null) {
			result = jsonResponse["r"].ToString();
		}
				if(jsonResponse.ContainsKey("iapPd") && jsonResponse["iapPd"] != null) {
					prodId = jsonResponse["iapPd"].ToString();
				}
				if(jsonResponse.ContainsKey("iapIid") && jsonResponse["iapIid"] != null) {
					itemId = jsonResponse["iapIid"].ToString();
				}
		}
		
		Debug.Log("*** ON RECEIPT *** result=" + result + " prodId=" + prodId);
	
		// "s" grants the product, "iapE" and "iapAe" log the error fields, and "iapNe", "iapPs"
		// and any other code only log; every non-success path shows the failure popup.
		if(result == "s") {  //success
			Debug.Log("*** Successful purchase of prodId=" + prodId + "  itemId=" + itemId);
	
			OnPurchaseSuccess(prodId, itemId);			
			
		} else if(result == "iapE") { 
			//HTTP error
							long errCode = -1;
						string errStr = "invalid";
							string failReason = "None";
							string receipt = "No Receipt";
							string sandbox = "No sandbox";
						if(jsonResponse.ContainsKey("eN") && jsonResponse["eN"] != null) {
							// The (long) unboxing needs eN to arrive as a boxed long; a boxed int
							// would throw InvalidCastException.
							errCode = (long) jsonResponse["eN"];
						}
						if(jsonResponse.ContainsKey("eS") && jsonResponse["eS"] != null) {
							errStr = (string) jsonResponse["eS"];
						}
						if(jsonResponse.ContainsKey("fR") && jsonResponse["fR"] != null) {
							failReason = (string) jsonResponse["fR"];
						}
						if(jsonResponse.ContainsKey("iapR") && jsonResponse["iapR"] != null) {
							receipt = (string) jsonResponse["iapR"];
						}
						if(jsonResponse.ContainsKey("iapS") && jsonResponse["iapS"] != null) {
							sandbox = (string) jsonResponse["iapS"];
						}
			
			Debug.Log("*** Http error on purchase of prodId=" + prodId + " errCode=" + errCode + " errStr=" + errStr + " failReason=" + failReason + " receipt=" + receipt + " sandbox=" + sandbox);

			PurchaseFailedPopup();
			
		} else if(result == "iapAe") {
			//iap:google reported error
							long errCode = -1;
						string errStr = "invalid";
							string failReason = "None";
							string receipt = "No Receipt";
							string sandbox = "No sandbox";
						if(jsonResponse.ContainsKey("iapEc") && jsonResponse["iapEc"] != null) {
							errCode = (long) jsonResponse["iapEc"];
						}
						if(jsonResponse.ContainsKey("eS") && jsonResponse["eS"] != null) {
							errStr = (string) jsonResponse["eS"];
						}
						if(jsonResponse.ContainsKey("fR") && jsonResponse["fR"] != null) {
							failReason = (string) jsonResponse["fR"];
						}
						if(jsonResponse.ContainsKey("iapR") && jsonResponse["iapR"] != null) {
							receipt = (string) jsonResponse["iapR"];
						}
						if(jsonResponse.ContainsKey("iapS") && jsonResponse["iapS"] != null) {
							sandbox = (string) jsonResponse["iapS"];
						}
			
			Debug.Log("*** Http error on purchase of prodId=" + prodId + " errCode=" + errCode + " errStr=" + errStr + " failReason=" + failReason + " receipt=" + receipt + " sandbox=" + sandbox);

			PurchaseFailedPopup();
			
		} else if(result == "iapNe") {
			// wrong user id 
			Debug.Log("*** Potential hacker alert! prodId=" + prodId + " belongs to another user!");
			PurchaseFailedPopup();
		} else if(result == "iapPs") {
			Debug.Log("*** Potential hacker alert! User is trying to re-use an old purchase!");
			PurchaseFailedPopup();
		} else { //generic failure
			
			Debug.Log("Generic failure! result code = " + result);
			PurchaseFailedPopup();
		}
		
		// Runs after the popup for every result and passes true only for success.
		if(_purchaseCallBack != null) {
			_purchaseCallBack(result == "s");
		}
	}
	
	/// <summary>
	/// Currency is granted before the success popup and the purchase log.
	/// </summary>
	private void OnPurchaseSuccess(string prodId, string itemId) {
		PurchaseGiveToPlayer(prodId);
		PurchaseSuccessfulPopup();
		LoggingControl.logInAppPurchases(itemId, prodId);
	}

    /// <summary>
    /// Returns string.Empty only when _receipts is null; a non-null array must hold at least one
    /// receipt.
    /// </summary>
    private string GetLastestReceipt() {
        return _receipts == null ? string.Empty : _receipts[_receipts.Length - 1];
    }
	
	/// <summary>
	/// When ready, shows a progress dialog with no hide button and starts the purchase, whose
	/// outcome comes back through OnPurchased, OnFailed or OnCancelled. When not ready, it shows an
	/// error dialog and reports false at once without storing the callback. It then restarts
	/// initialization, so a later OnBillerReady can enable purchases.
	/// </summary>
	public void PurchaseProduct(string inProductID, Action<bool> purchaseCallBack ) {
		if (_unibillerInitailized) {
		    _purchaseCallBack = purchaseCallBack;
	    
            Popup_Description popup = (Popup_Description)HUDManager.instance.GetPopupPrefabWithName("Generic_Dialog");
            popup.showHideButton = false;
            popup.titleText = LocalizationData.GetString("4424");
            popup.dialogText = LocalizationData.GetString("4425");
            HUDManager.instance.ShowPopup("Generic_Dialog");

		    isAttemptingPurchase = true;
		
    		Unibiller.initiatePurchase(inProductID);
		} else {
            Popup_Description popup = (Popup_Description)HUDManager.instance.GetPopupPrefabWithName("Generic_Dialog");
            popup.showHideButton = true;
            popup.titleText = LocalizationData.GetString("4422");
            popup.dialogText = LocalizationData.GetString("4423");
            HUDManager.instance.ShowPopup("Generic_Dialog");
			if(purchaseCallBack != null){
				purchaseCallBack(false);
			}
			//reinitialize the products
			Unibiller.Initialise();
		}
	}

    private void PurchaseSuccessfulPopup() {
        // Rewrites the already open Generic_Dialog in place through UpdateUI instead of showing a
        // new popup, and turns its hide button back on.
        Popup_Description popup = (Popup_Description)HUDManager.instance.GetPopupPrefabWithName("Generic_Dialog");
        popup.showHideButton = true;
        popup.titleText = LocalizationData.GetString("4424");
        popup.dialogText = LocalizationData.GetString("4427");
        popup.UpdateUI();
        isAttemptingPurchase = false;
    }

    private void PurchaseFailedPopup() {
        // Same in-place update, with failure text formatted with a store name.
        Popup_Description popup = (Popup_Description)HUDManager.instance.GetPopupPrefabWithName("Generic_Dialog");
        popup.showHideButton = true;
        popup.titleText = LocalizationData.GetString("4426");
        popup.dialogText = LocalizationData.Format("4428", new string[]{"Google"});
        popup.UpdateUI();
        isAttemptingPurchase = false;
    }

    private void PurchaseCancelledHidePopup() {
        Popup_Description popup = (Popup_Description)HUDManager.instance.GetPopupPrefabWithName("Generic_Dialog");
        popup.Hide();
        popup.UpdateUI();
        isAttemptingPurchase = false;
    }
	
	/// <summary>
	/// Looks up the item definition by store product id. Stars and gems are granted independently,
	/// so one product can give both, and each grant is logged with the new balance.
	/// </summary>
	private void PurchaseGiveToPlayer(string inProductID) {
		InventoryItemDef starItemDef = MonoSingleton<ItemData>.instance.GetItemDefWithAppleID(inProductID);
		if(starItemDef != null) {
			if(starItemDef.starGiveStars > 0) {	
				PlayerData.instance.AddStars(starItemDef.starGiveStars, true);
	            LoggingControl.logCurrencyAction(LogCurrencyType.Stars, starItemDef.starGiveStars, PlayerData.instance.stars, LogCurrencySourceType.RealMoney, LogCurrencySourceId.None, starItemDef.defID);

			}
			if(starItemDef.starGiveGems > 0) {
				PlayerData.instance.AddGems(starItemDef.starGiveGems, true);
	            LoggingControl.logCurrencyAction(LogCurrencyType.Gems, starItemDef.starGiveGems, PlayerData.instance.gems, LogCurrencySourceType.RealMoney, LogCurrencySourceId.None, starItemDef.defID);
			}
		} else {
			// With no matching definition, nothing is granted and only an error is logged.
			Debug.LogError("MAJOR: Player paid money for product ID: " + inProductID + " and got nothing in return as there was no matching item definition");
		}
	}


    private void productListReceived(PurchasableItem[] productList) {		
		Debug.Log("*** Products received from Apple: numReceived=" + productList.Length );
		
        bool isItemInList;
   		// checkList is a new list copied from starStoreDefs, so removing entries below does not
   		// change starStoreDefs.
   		List<InventoryItemDef> checkList = new List<InventoryItemDef>(MonoSingleton<ItemData>.instance.starStoreDefs);
        for(int checkIndex=0; checkIndex<checkList.Count; ++checkIndex) {
           InventoryItemDef inDef = checkList[checkIndex];
           isItemInList = false;
             foreach (PurchasableItem item in productList) {
                    if (inDef.starAppleID == item.Id  ) {
                        isItemInList = true;
                        // The two regexes are rebuilt for each matching product.
                        Regex cleanRegex = new Regex(@",(\d{1,2})(?!\d)");
                        Regex floatRegex = new Regex(@"(?:\d{1,3},)*\d+(?:\.\d+)?");
						// Some currency may use ",.00" or "..00" as values. Important in EU and S.America
						// Therefore, switch to ".00" values to make parsing easier
						string noWeirdCommas = cleanRegex.Replace(item.localizedPriceString, ".$1");
						// floatRegex then matches "4.99", and removing that match leaves " €" as
						// the currency code.
						string currencyCode = floatRegex.Replace(noWeirdCommas, string.Empty);
						string floatStr = floatRegex.Match(noWeirdCommas).ToString();
                        // float.Parse uses the current culture and throws if no number was found,
                        // since floatStr is then empty.
                        float temp = float.Parse(floatStr);
                        Debug.LogError("** currency:   noWeirdCommas=" + noWeirdCommas + "  currencyCode=" + currencyCode + "  float=" + temp + "  fullString=" + item.localizedPriceString  );				
                        
                        // The stored cost changes only when it differs from the store price by
                        // more than 0.01.
                        if(Math.Abs(inDef.starRealMoneyCost - temp) > 0.01) {
                          Debug.Log("*** Updating price for " + item.Id + " from " + inDef.starRealMoneyCost + " to " + temp);  
                          inDef.starRealMoneyCost = temp;
                        }
						// This field receives only the matched number string.
						inDef.starRealMoneyCurrencyCodePlusCost = floatStr;
						inDef.starCurrencyCode = currencyCode;
                        break;
                    }
				}
			
			// Definitions with no store match are dropped from checkList, and the index steps back
			// so the element that shifts into this slot is not skipped.
			if(!isItemInList) {
				checkList.RemoveAt(checkIndex);
				checkIndex--;
			}
       }
     }
}

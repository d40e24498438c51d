/*
 * Sets the promotional badges on a store button from its item's definition ID. BonusAmountUI reads
 * the ID from the referenced Button_Store. For a fixed set of IDs it hides the new, sale and
 * clearance icons and shows a bonus icon with a percentage and a localized type label. Two listed
 * IDs hide every badge, and any other ID hides only the bonus icon.
 */
using UnityEngine;





public class Bonus_Amount_Icon : MonoBehaviour {



	/// <summary>
	/// Store button whose itemDef and badge objects are read and written. It and its itemDef must
	/// be assigned before BonusAmountUI runs, because neither is null-checked.
	/// </summary>
	public Button_Store buttonStore;



	/// <summary>
	/// Matches defID as an exact string, so an ID with spaces or leading zeros falls through to the
	/// default branch.
	/// </summary>
	public void BonusAmountUI() {

		switch(buttonStore.itemDef.defID)

		{

		// IDs 960 to 963 all use label key 4238 and differ only in the percentage shown; for
		// example, 961 shows +60%.
		case("960"):  // Greedy

			buttonStore.iconNew.SetActive(false);

			buttonStore.iconSale.SetActive(false);

			buttonStore.iconClearance.SetActive(false);

			buttonStore.iconBonus.SetActive(true);

			buttonStore.bonusAmountName.text = "+20%";

			buttonStore.bonusAmountType.text = LocalizationData.GetString("4238");

			break;

		case("961"):  // Hungry

			buttonStore.iconNew.SetActive(false);

			buttonStore.iconSale.SetActive(false);

			buttonStore.iconClearance.SetActive(false);	

			buttonStore.iconBonus.SetActive(true);

			buttonStore.bonusAmountName.text = "+60%";

			buttonStore.bonusAmountType.text = LocalizationData.GetString("4238");

			break;

		case("962"):  // Wealthy

			buttonStore.iconNew.SetActive(false);

			buttonStore.iconSale.SetActive(false);

			buttonStore.iconClearance.SetActive(false);

			buttonStore.iconBonus.SetActive(true);

			buttonStore.bonusAmountName.text = "+100%";

			buttonStore.bonusAmountType.text = LocalizationData.GetString("4238");

			break;

		case("963"):  // Mega wealthy

			buttonStore.iconNew.SetActive(false);

			buttonStore.iconSale.SetActive(false);

			buttonStore.iconClearance.SetActive(false);

			buttonStore.iconBonus.SetActive(true);

			buttonStore.bonusAmountName.text = "+120%";

			buttonStore.bonusAmountType.text = LocalizationData.GetString("4238");

			break;

		// IDs 965 to 968 use label key 4180 instead, with percentages rising from +20% to +300%.
		case("965"):  // Diamond pickaxe

			buttonStore.iconNew.SetActive(false);

			buttonStore.iconSale.SetActive(false);

			buttonStore.iconClearance.SetActive(false);		

			buttonStore.iconBonus.SetActive(true);

			buttonStore.bonusAmountName.text = "+20%";

			buttonStore.bonusAmountType.text = LocalizationData.GetString("4180");

			break;

		case("966"):  // Ruby pickaxe

			buttonStore.iconNew.SetActive(false);

			buttonStore.iconSale.SetActive(false);

			buttonStore.iconClearance.SetActive(false);	

			buttonStore.iconBonus.SetActive(true);

			buttonStore.bonusAmountName.text = "+100%";

			buttonStore.bonusAmountType.text = LocalizationData.GetString("4180");

			break;

		case("967"):  // Emerald pickaxe

			buttonStore.iconNew.SetActive(false);

			buttonStore.iconSale.SetActive(false);

			buttonStore.iconClearance.SetActive(false);	

			buttonStore.iconBonus.SetActive(true);

			buttonStore.bonusAmountName.text = "+200%";

			buttonStore.bonusAmountType.text = LocalizationData.GetString("4180");

			break;

		case("968"):  // Ultimate pickaxe

			buttonStore.iconNew.SetActive(false);

			buttonStore.iconSale.SetActive(false);

			buttonStore.iconClearance.SetActive(false);		

			buttonStore.iconBonus.SetActive(true);

			buttonStore.bonusAmountName.text = "+300%";

			buttonStore.bonusAmountType.text = LocalizationData.GetString("4180");

			break;

		// For these listed IDs all four badges are hidden, and bonusAmountName and bonusAmountType
		// keep whatever text they held before.
		case("964"):  // 5% liquidator

			buttonStore.iconNew.SetActive(false);

			buttonStore.iconSale.SetActive(false);

			buttonStore.iconClearance.SetActive(false);

			buttonStore.iconBonus.SetActive(false);

			break;

		case ("959"):  // Prospecting Pack

			buttonStore.iconNew.SetActive(false);

			buttonStore.iconSale.SetActive(false);

			buttonStore.iconClearance.SetActive(false);

			buttonStore.iconBonus.SetActive(false);

			break;

		// Only the bonus badge is hidden here. New, sale and clearance stay in whatever state
		// other code left them, unlike the listed IDs, which clear them.
		default:  // Anything else

			buttonStore.iconBonus.SetActive(false);

			break;

		}

	}
}

/*
 * Holds Inspector-assigned references for one daily bonus button's backgrounds, groups, icons and
 * count label; it has no logic of its own.
 */
using UnityEngine;

public class Button_Daily_Bonus_Item : MonoBehaviour
{
	public GameObject bgToday;

	public GameObject bgNotToday;

	public GameObject bgComplete;

	public GameObject groupToday;

	public GameObject groupTomorrow;

	public GameObject iconCheckbox;

	public TextMesh labelCount;

	public GameObject iconGems;

	public GameObject iconStars;

	public TextureLoader iconLoader;
}

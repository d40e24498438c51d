using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A HUD panel shown and hidden by name through HUDManager. Its buttons send their actions to it.
/// </summary>
public class Popup : ButtonResponder
{
	public TextMesh titleLabel;
	public TextMeshLocalize fitTitleToBox;
	public bool isDrilldown = false;
	public exSpriteBorder spriteBubble;

	public bool shown { get; private set; }

	public virtual void Start()
	{
	}

	public virtual void UpdateUI()
	{
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
		shown = true;

		foreach (Button button in GetComponentsInChildren<Button>())
		{
			button.OnPopupShow();
		}
	}

	public virtual void Hide()
	{
		InstantHide();
	}

	public void InstantHide()
	{
		shown = false;
		gameObject.SetActive(false);
		Exit_Popup();
	}

	/// <summary>
	/// Runs once the popup has closed, however it was closed.
	/// </summary>
	public virtual void Exit_Popup()
	{
	}

	/// <summary>
	/// The list's rows are made again from the template, one for each item, set up before they show.
	/// </summary>
	protected void RebuildRows<TRow, TItem>(List<TRow> inRows, TRow inTemplate, Rubberband_Scroller inScroller, IEnumerable<TItem> inItems, Action<TRow, TItem> inSetUp) where TRow : Button_RubberBandBase
	{
		ClearRows(inRows);
		foreach (TItem item in inItems)
		{
			GameObject rowObject = (GameObject)Instantiate(inTemplate.gameObject);
			rowObject.name = "Row" + inRows.Count.ToString("00");
			rowObject.transform.parent = inScroller.buttonsGroup;
			TRow row = rowObject.GetComponent<TRow>();
			inSetUp(row, item);
			row.scroller = inScroller;
			rowObject.SetActive(true);
			inRows.Add(row);
		}
		inScroller.RearrangeButtons();
	}

	protected void ClearRows<TRow>(List<TRow> inRows) where TRow : Button_RubberBandBase
	{
		foreach (TRow row in inRows)
		{
			if (row == null)
				continue;
			row.transform.parent = null;
			Destroy(row.gameObject);
		}
		inRows.Clear();
	}

	public override void ButtonRelease(string inAction)
	{
		switch (inAction)
		{
			case "HideWithTween":
				Hide();
				break;
			case "HideInstant":
				InstantHide();
				break;
		}
	}
}

/*
 * Tests for the level-up and daily bonus popups, played into Main on a freshly restarted game.
 * Rows reads the level-up list as the player sees it, top to bottom by y, each row as a
 * description or a star count. Days reads the daily bonus items left to right, each as the names
 * of its active children. Experience added with false sets the starting point, and the add with
 * true is the one whose popup flow is checked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelUpAndBonusTests
{
	public LevelUpAndBonusTests()
	{
		GameStart.Restart();
		Assert.True(GameStart.BootToMainMenu());
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
	}

	private static T Popup<T>(string inName) where T : Popup
	{
		return (T)HUDManager.instance.GetPopupPrefabWithName(inName);
	}

	// The level-up rows as the player sees them, top to bottom.
	private static string[] Rows(Popup_Level_Up inPopup)
	{
		// Each row must carry either Button_LevelUpItem or Button_LevelUpItemStar; a row with
		// neither makes the star lookup throw a NullReferenceException.
		return inPopup.scroller.buttonsGroup.Cast<Transform>().OrderByDescending(t => t.localPosition.y)
			.Select(t => t.GetComponent<Button_LevelUpItem>()?.labelDescription.text ?? t.GetComponent<Button_LevelUpItemStar>().labelStarNum.text).ToArray();
	}

	// The daily bonus rows left to right, each as its shown objects.
	private static string[] Days(Popup_Daily_Bonus inPopup)
	{
		// Only the active objects' names are joined with spaces, so "BgToday GroupToday" means
		// exactly those two objects are active on that day.
		return inPopup.gridDailyBonusItems.transform.Cast<Transform>().OrderBy(t => t.localPosition.x).Select(t => t.GetComponent<Button_Daily_Bonus_Item>())
			.Select(d => string.Join(" ", new[] { d.bgToday, d.bgNotToday, d.bgComplete, d.groupToday, d.groupTomorrow, d.iconCheckbox }.Where(o => o.activeSelf).Select(o => o.name))).ToArray();
	}

	/// <summary>
	/// 500 then 400 experience reaches level 4 with a star row and eight unlocks, while 250 then
	/// 250 reaches level 3 with only the star row. In both cases "10" matches the 10 stars
	/// credited.
	/// </summary>
	[Theory]
	[InlineData(500, 400, "4", new[] { "10", "2 new garden plots!", "Room for another bunny!", "A deeper layer to dig!", "Rex Bunny", "Small Bed in the store", "Lettuce seeds to plant", "Sky Blue Paint", "Clover Seeds" })]
	[InlineData(250, 250, "3", new[] { "10" })]
	public void ANewLevelCreditsItsStarsThenListsWhatItUnlocks(int experience, int gained, string level, string[] rows)
	{
		PlayerData.instance.AddExperience(experience, false);
		int stars = PlayerData.instance.stars;
		PlayerData.instance.AddExperience(gained, true);

		Popup_Level_Up popup = Popup<Popup_Level_Up>("Level_Up");
		Assert.True(popup.shown);
		Assert.Equal(level, popup.labelLevelNumber.text);
		Assert.Equal(stars + 10, PlayerData.instance.stars);
		// After one second no rows exist yet. They are added over time, and the list becomes
		// draggable once it is full, which is awaited for up to 20 seconds.
		Host.RunSeconds(1f);
		Assert.Empty(Rows(popup));
		Assert.True(Host.RunUntil(() => popup.scroller.draggable, 20f));
		Assert.Equal(rows, Rows(popup));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ALevelJumpGivesEachLevelPassedInTurn()
	{
		PlayerData.instance.AddExperience(250, false);
		int stars = PlayerData.instance.stars;
		// 250 experience and then 1150 more passes levels 3, 4 and 5, each shown after the
		// previous one closes. The loop's limit of 5 stops a popup that never closes from looping
		// forever.
		PlayerData.instance.AddExperience(1150, true);

		Popup_Level_Up popup = Popup<Popup_Level_Up>("Level_Up");
		List<string> shown = new List<string>();
		while (popup.shown && shown.Count < 5)
		{
			shown.Add(popup.labelLevelNumber.text);
			GameStart.Tap(popup.closeButton);
		}
		Assert.Equal(new[] { "3", "4", "5" }, shown);
		Assert.Equal(stars + 35, PlayerData.instance.stars);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ClosingTheLevelUpMidwayDropsTheRowsToComeAndRefreshesTheQuestLog()
	{
		HUDManager.instance.ShowPopup("Quest_Log");
		// The row for quest def "502" is captured before that quest is completed.
		Button_QuestItem facebookRow = Popup<Popup_Quest_Items>("Quest_Log").scroller.buttonsGroup.GetComponentsInChildren<Button_QuestItem>().Single(r => r.questDef.defID == "502");
		MonoSingleton<QuestData>.instance.CompleteFacebookLinkQuest();
		PlayerData.instance.AddExperience(500, false);
		PlayerData.instance.AddExperience(400, true);
		Popup_Level_Up popup = Popup<Popup_Level_Up>("Level_Up");
		// The wait is for the moment when one row is listed and one item is still held in the
		// temporary group, so the level-up is still running.
		Assert.True(Host.RunUntil(() => Rows(popup).Length == 1 && popup.groupTempItems.childCount == 1, 10f));
		Assert.True(facebookRow.buttonCollect.disabled);

		GameStart.Tap(popup.closeButton);
		Host.RunSeconds(10f);

		Assert.False(popup.shown);
		// After an early close, the temporary group must be empty, only the row already listed may
		// remain, and the quest row's collect button must be enabled again.
		Assert.False(facebookRow.buttonCollect.disabled);
		Assert.Equal(0, popup.groupTempItems.childCount);
		Assert.Single(Rows(popup));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DailyBonusShowsTheWeekOnceAndCollectGivesTodaysReward()
	{
		const string Today = "BgToday GroupToday", Tomorrow = "BgNotToday GroupTomorrow", Complete = "BgComplete Checkbox", NotToday = "BgNotToday";
		Popup_Daily_Bonus popup = Popup<Popup_Daily_Bonus>("Daily_Bonus");
		Button collect = popup.transform.Find("Collect").GetComponent<Button>();
		int stars = PlayerData.instance.stars, gems = PlayerData.instance.gems;

		// With 3 days done, the fourth day is today and the count reads "4". Collecting then gives
		// 4 gems.
		DailyBonusControl.ShowDailyBonus(3);
		Host.RunFrame();
		Assert.True(popup.shown);
		Assert.Equal(new[] { Complete, Complete, Complete, Today, Tomorrow, NotToday, NotToday }, Days(popup));
		Assert.Equal("4", popup.labelCount.text);
		GameStart.Tap(collect);
		Host.RunFrames(3);
		Assert.False(popup.shown);
		Assert.Equal(gems + 4, PlayerData.instance.gems);

		// With 6 days done, the seventh day is today and the first day shows as tomorrow.
		// Collecting adds 25 stars and leaves the gems at their earlier gain of 4.
		DailyBonusControl.ShowDailyBonus(6);
		Host.RunFrame();
		Assert.Equal(new[] { Tomorrow, NotToday, NotToday, NotToday, NotToday, NotToday, Today }, Days(popup));
		GameStart.Tap(collect);
		Host.RunFrames(3);
		Assert.Equal(new[] { stars + 25, gems + 4 }, new[] { PlayerData.instance.stars, PlayerData.instance.gems });
		// Both collects must leave the sequential popup queue empty.
		Assert.Empty(MonoSingleton<SequentialPopupManager>.instance.itemQueue);
		Assert.Empty(Host.exceptions);
	}
}

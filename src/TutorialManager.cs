using UnityEngine;

/// <summary>
/// Where the player is in the tutorial.
/// </summary>
public class TutorialManager : MonoSingleton<TutorialManager>
{
	public const string FinalQuestID = "704";

	public bool tutorialCompleted;
	// The step the Main scene's tutorial runs.
	public string currentLesson = string.Empty;
	// Off while a lesson marks tiles that must not stay marked.
	public bool saveMarkedTiles = true;
	// What the player may do while a lesson runs; all allowed outside the tutorial.
	public bool allowOpenStore = true;
	public bool allowBunnyCard = true;
	public bool allowUseDancefloor = true;
	public bool allowTouchFurniture = true;

	/// <summary>
	/// The tutorial state as the server keeps it: 1 when completed, else 0.
	/// </summary>
	public int GetTutorialStateInt()
	{
		return tutorialCompleted ? 1 : 0;
	}

	public bool IsEntireTutorialCompleted()
	{
		return tutorialCompleted;
	}

	public bool IsMainTutorialCompleted()
	{
		return tutorialCompleted;
	}

	public bool IsGemDigTutorialComplete()
	{
		return tutorialCompleted;
	}

	public bool IsGemCollectTutorialComplete()
	{
		return tutorialCompleted;
	}

	public bool IsLearningHowToShop()
	{
		return !tutorialCompleted && currentLesson == "HowToShop";
	}

	/// <summary>
	/// Ends the tutorial at once: everything it locked is given back and its arrows hidden.
	/// </summary>
	public void TutorialSkipped()
	{
		tutorialCompleted = true;
		allowOpenStore = allowBunnyCard = allowUseDancefloor = allowTouchFurniture = saveMarkedTiles = true;
		HUDManager.instance.leftButtons.setEnableAll(true);
		HUDManager.instance.rightButtons.setEnableAll(true);
		MonoSingletonNoCreate<Camera_Underground>.instance.ReleaseGameControl();
		FSMTutorial tutorial = Object.FindObjectOfType<FSMTutorial>();
		if (tutorial != null && tutorial.arrow != null)
		{
			tutorial.arrow.gameObject.SetActive(false);
			tutorial.arrow2.gameObject.SetActive(false);
		}
		Update();
	}

	/// <summary>
	/// The Main scene's tutorial runs until the tutorial is completed: its last quest, FinalQuestID,
	/// completes it.
	/// </summary>
	private void Update()
	{
		if (!tutorialCompleted && MonoSingleton<QuestData>.instance.IsQuestComplete(FinalQuestID))
			tutorialCompleted = true;
		if (Zone.instance != null && Zone.instance.tutorial != null && Zone.instance.tutorial.activeSelf == tutorialCompleted)
			Zone.instance.tutorial.SetActive(!tutorialCompleted);
		if (!tutorialCompleted && Zone.instance != null && Zone.instance.tutorial != null)
			currentLesson = Zone.instance.tutorial.GetComponent<SimpleStateMachine>().currentStateName;
	}
}

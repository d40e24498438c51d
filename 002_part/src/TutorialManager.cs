/// <summary>
/// Where the player is in the tutorial.
/// </summary>
public class TutorialManager : MonoSingleton<TutorialManager>
{
	public bool tutorialCompleted;
	public string currentLesson = string.Empty;
	// Off while a lesson marks tiles that must not stay marked.
	public bool saveMarkedTiles = true;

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

	public void TutorialSkipped()
	{
		tutorialCompleted = true;
	}
}

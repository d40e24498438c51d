/// <summary>
/// Where the player is in the tutorial.
/// </summary>
public class TutorialManager : MonoSingleton<TutorialManager>
{
	public bool tutorialCompleted;
	public string currentLesson = string.Empty;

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

	public bool IsLearningHowToShop()
	{
		return !tutorialCompleted && currentLesson == "HowToShop";
	}

	public void TutorialSkipped()
	{
		tutorialCompleted = true;
	}
}

/// <summary>
/// The game's settings, set on its scene object.
/// </summary>
public class ConfControl : MonoSingletonNoCreate<ConfControl>
{
	public string newsURL;
	public string feedbackURL;

	public static string NewsURL
	{
		get { return instance.newsURL; }
	}

	public static string FeedbackURL
	{
		get { return instance.feedbackURL; }
	}
}

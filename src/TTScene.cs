/// <summary>
/// Scenes of the game, with Invalid as the default value.
/// </summary>
public enum TTScene
{
	Invalid,
	InitIntro,
	Intro,
	Control,
	Core,
	MainMenu,
	Main
}

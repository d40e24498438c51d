/// <summary>
/// The control of one social network.
/// </summary>
public interface ISocialControl
{
}

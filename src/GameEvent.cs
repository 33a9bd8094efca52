/// <summary>
/// Event carrying only a type string, such as RESUME_GAME.
/// </summary>
public class GameEvent
{
	public const string RESUME_GAME = "RESUME_GAME";

	public string type;

	public GameEvent(string type)
	{
		this.type = type;
	}
}

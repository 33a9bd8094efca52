/// <summary>
/// Empty interface with no members.
/// </summary>
public interface DMC1UIManager
{
}

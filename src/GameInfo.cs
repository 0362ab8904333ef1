/// <summary>
/// What the menus know of a saved game: its name and how deep it has gone.
/// </summary>
[System.Serializable]
public class GameInfo
{
	public string name;
	public int depth;
}

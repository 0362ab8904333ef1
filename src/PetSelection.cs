/// <summary>
/// Serializable pair of a monster name and a skin index.
/// </summary>
[System.Serializable]
public class PetSelection {
	public string monster;
	public int skin;
}

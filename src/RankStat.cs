/// <summary>
/// Serializable lets Unity save these task values and edit them in the Inspector.
/// </summary>
[System.Serializable]
public struct RankStat {
	public int objective; // How much of that the player should do?
	public string text; // text to be displayed when the Task is described
	public int reward; // How much the player earns by doing that
	public bool claimed; // if the player already claimed that
}

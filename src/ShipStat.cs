/// <summary>
/// Serializable lets Unity save each ship's values and edit them in the Inspector.
/// </summary>
[System.Serializable]
public struct ShipStat {
	public float minSpeed; // minimum speed of the ship
	public float maxSpeed; // maximum speed of the ship
	public int lives; // lives the ship starts with
	public int price; // how *much* it costs to own the ship
};

public enum shipStatus {OWNED, EQUIPPED, LOCKED}; // Ownership status of the ship

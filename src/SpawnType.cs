/// <summary>
/// Five spawn placements; RandomSpawn is value zero and so the default.
/// </summary>
public enum SpawnType {
	RandomSpawn,
	CloseFromAbdu,
	MediumFromAbdu,
	FarFromAbdu,
	OutsideChamber
}

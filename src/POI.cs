/// <summary>
/// Kinds of point of interest: each shows its own message, and the interact key acts by it.
/// </summary>
public enum POI {
	Shop,
	Glyphs,
	Mermos,
	Objective
}

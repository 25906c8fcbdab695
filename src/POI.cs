/// <summary>
/// Minimap marker kinds.
/// </summary>
public enum POI {
	Shop,
	Glyphs,
	Mermos,
	Objective
}

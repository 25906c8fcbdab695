/// <summary>
/// Five chamber names; Throne is value zero and so the default.
/// </summary>
public enum ChamberNames {
	Throne,
	Armory,
	BookOfTheDead,
	Heart,
	Treasury
}

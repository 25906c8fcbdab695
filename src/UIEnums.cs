public enum Alignment {
	JustifiedLeft,
	JustifiedRight,
	Center
}

/// <summary>
/// None is the default for a description that is not about a stat.
/// </summary>
public enum Stats {
    None,
    Strength,
	Vitality,
	Dexterity,
	Agility
}

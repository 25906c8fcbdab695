/// <summary>
/// Three glyph groupings; VIT_AGI_Glyphs is value zero and so the default.
/// </summary>
public enum GlyphTypes {
	VIT_AGI_Glyphs,
	STR_DEX_Glyphs,
	Misc_Glyphs
}

using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GlyphSlot
{
	public bool isUnlocked;
	public bool isEquipped;
	public SwitchGlyphButtonTextures button;
	public Transform equipIcon;
	public GlyphBase glyph;
	public int cost;

	[System.NonSerialized]
	public GlyphBase equipped;
}

[System.Serializable]
public class GlyphRow
{
	public GlyphSlot[] columns;
}

/// <summary>
/// Row 0 holds the STR/DEX glyphs, row 1 VIT/AGI, row 2 the misc ones.
/// </summary>
[System.Serializable]
public class GlyphSlots
{
	public GlyphRow[] rows;
}

/// <summary>
/// Buys glyphs with shards and equips one per row; both are saved in PlayerPrefs under the
/// glyph's glyphCount, so they survive a revive's reload.
/// </summary>
public class GlyphManager : MonoBehaviour
{
	private static GlyphManager _instance = null;

	public static GlyphManager instance
	{
		get { return _instance; }
	}

	public GlyphSlots glyphSlots;

	public List<Vector2> activeSTRDEXGlyphs = new List<Vector2>();
	public List<Vector2> activeVITAGIGlyphs = new List<Vector2>();
	public List<Vector2> activeMiscGlyphs = new List<Vector2>();

	public delegate void OnGlyphBought(Vector2 glyph);
	public event OnGlyphBought onGlyphBought;

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		for(int i = 0; i < glyphSlots.rows.Length; i++)
		{
			for(int j = 0; j < glyphSlots.rows[i].columns.Length; j++)
			{
				GlyphSlot slot = glyphSlots.rows[i].columns[j];
				slot.isUnlocked = PlayerPrefs.GetInt("GlyphUnlocked" + slot.glyph.glyphCount, 0) == 1;
				slot.isEquipped = false;
				if(PlayerPrefs.GetInt("GlyphEquip" + slot.glyph.glyphCount, 0) == 1) Equip(i, j, true);
			}
		}
	}

	/// <summary>
	/// v is the 1-based row and column of the selected glyph button.
	/// </summary>
	public void Toggle(Vector2 v)
	{
		int row = (int)v.x - 1;
		int column = (int)v.y - 1;
		GlyphSlot slot = glyphSlots.rows[row].columns[column];

		if(!slot.isUnlocked)
		{
			if(LevelManager.abdu.currentShards < slot.cost) return;

			LevelManager.abdu.currentShards -= slot.cost;
			slot.isUnlocked = true;
			PlayerPrefs.SetInt("GlyphUnlocked" + slot.glyph.glyphCount, 1);
			if(onGlyphBought != null) onGlyphBought(v);
			return;
		}

		if(!slot.isEquipped)
		{
			for(int j = 0; j < glyphSlots.rows[row].columns.Length; j++)
			{
				if(glyphSlots.rows[row].columns[j].isEquipped) Equip(row, j, false);
			}
		}
		Equip(row, column, !slot.isEquipped);
	}

	private void Equip(int row, int column, bool on)
	{
		GlyphSlot slot = glyphSlots.rows[row].columns[column];
		List<Vector2> active = row == 0 ? activeSTRDEXGlyphs : row == 1 ? activeVITAGIGlyphs : activeMiscGlyphs;

		if(on)
		{
			// The glyph activates itself in its Start.
			slot.equipped = Instantiate(slot.glyph) as GlyphBase;
			active.Add(new Vector2(row, column));
		}
		else
		{
			slot.equipped.Deactivate();
			active.Remove(new Vector2(row, column));
		}
		slot.isEquipped = on;
		PlayerPrefs.SetInt("GlyphEquip" + slot.glyph.glyphCount, on ? 1 : 0);
	}
}

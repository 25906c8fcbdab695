/*
 * Each frame walks every slot in the GlyphManager grid row by row, showing unlocked slots' buttons
 * in colour and locked ones greyed out, and enabling each slot's equip icon renderer only while
 * that slot is equipped.
 */
using UnityEngine;

public class GlyphUI : MonoBehaviour {
	void Update ()
	{
		for(int i = 0; i < GlyphManager.instance.glyphSlots.rows.Length; i++)
		{
			for(int j = 0; j < GlyphManager.instance.glyphSlots.rows[i].columns.Length; j++)
			{
				if(GlyphManager.instance.glyphSlots.rows[i].columns[j].isUnlocked)
				{
					GlyphManager.instance.glyphSlots.rows[i].columns[j].button.Colored();
				}
				else
				{
					GlyphManager.instance.glyphSlots.rows[i].columns[j].button.GreyedOut();
				}

				if(GlyphManager.instance.glyphSlots.rows[i].columns[j].isEquipped)
				{
					GlyphManager.instance.glyphSlots.rows[i].columns[j].equipIcon.gameObject.renderer.enabled = true;
				}
				else
				{
					GlyphManager.instance.glyphSlots.rows[i].columns[j].equipIcon.gameObject.renderer.enabled = false;
				}
			}
		}
	}
}

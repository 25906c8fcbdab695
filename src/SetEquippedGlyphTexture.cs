/*
 * Shows the equipped glyph of one category on this object's material. Each flag picks one of
 * GlyphManager's three active lists, and the y of that list's first entry (0, 1 or 2) selects
 * glyph1, glyph2 or glyph3, while an empty list shows blank. Update calls OnEnable every frame, so
 * the texture follows the lists while the object is active. If several flags are set, the later
 * category wins: collector over survivor over attacker.
 */
using UnityEngine;

public class SetEquippedGlyphTexture : MonoBehaviour
{

    public Texture blank, glyph1, glyph2, glyph3;
    public bool isAttacker, isSurvivor, isCollecter;

    void OnEnable()
    {
        if (isAttacker)
        {
            // Only entry 0 is read, so further entries do not change the texture.
            if (GlyphManager.instance.activeSTRDEXGlyphs.Count == 0)
            {
                transform.renderer.material.mainTexture = blank;
            }
            else if (GlyphManager.instance.activeSTRDEXGlyphs[0].y == 0)
            {
                transform.renderer.material.mainTexture = glyph1;
            }
            else if(GlyphManager.instance.activeSTRDEXGlyphs[0].y == 1)
            {
                transform.renderer.material.mainTexture = glyph2;
            }
            else if(GlyphManager.instance.activeSTRDEXGlyphs[0].y == 2)
            {
                transform.renderer.material.mainTexture = glyph3;
            }
        }
        if (isSurvivor)
        {
            if (GlyphManager.instance.activeVITAGIGlyphs.Count == 0)
            {
                transform.renderer.material.mainTexture = blank;
            }
            else if (GlyphManager.instance.activeVITAGIGlyphs[0].y == 0)
            {
                transform.renderer.material.mainTexture = glyph1;
            }
            else if (GlyphManager.instance.activeVITAGIGlyphs[0].y == 1)
            {
                transform.renderer.material.mainTexture = glyph2;
            }
            else if (GlyphManager.instance.activeVITAGIGlyphs[0].y == 2)
            {
                transform.renderer.material.mainTexture = glyph3;
            }
        }
        if (isCollecter)
        {
            if (GlyphManager.instance.activeMiscGlyphs.Count == 0)
            {
                transform.renderer.material.mainTexture = blank;
            }
            else if (GlyphManager.instance.activeMiscGlyphs[0].y == 0)
            {
                transform.renderer.material.mainTexture = glyph1;
            }
            else if (GlyphManager.instance.activeMiscGlyphs[0].y == 1)
            {
                transform.renderer.material.mainTexture = glyph2;
            }
            else if (GlyphManager.instance.activeMiscGlyphs[0].y == 2)
            {
                transform.renderer.material.mainTexture = glyph3;
            }
        }
    }

	// Update is called once per frame
	void Update () {
        // Reapplying every frame keeps the texture in step with GlyphManager. OnEnable alone would
        // catch only the state at the moment the object is shown.
        OnEnable();
	}
}

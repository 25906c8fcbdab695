/*
 * Swaps a Button's textures between grey and coloured sets, ignoring calls while disabled and
 * repeat calls for the state already shown.
 */
using UnityEngine;

public class SwitchGlyphButtonTextures : MonoBehaviour
{
	public Texture defaultGrey;

	public Texture hoverGrey;

	public Texture defaultColor;

	public Texture hoverColor;

	private bool _isGreyedOut;

	private bool _isEnabled;

	public void OnEnable()
	{
		this._isEnabled = true;
	}

	public void OnDisable()
	{
		this._isEnabled = false;
	}

	/// <summary>
	/// The flag starts false, so Colored does nothing until GreyedOut has run once.
	/// </summary>
	public void GreyedOut()
	{
		if (this._isGreyedOut || !this._isEnabled)
		{
			return;
		}
		base.transform.GetComponent<Button>().ChangeTextures(this.defaultGrey, this.hoverGrey);
		base.transform.GetComponent<Button>().UpdateTextures();
		this._isGreyedOut = true;
	}

	public void Colored()
	{
		if (!this._isGreyedOut || !this._isEnabled)
		{
			return;
		}
		base.transform.GetComponent<Button>().ChangeTextures(this.defaultColor, this.hoverColor);
		base.transform.GetComponent<Button>().UpdateTextures();
		this._isGreyedOut = false;
	}
}

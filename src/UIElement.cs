using UnityEngine;

/// <summary>
/// Base for selectable buttons; subclasses override the hover, press and texture hooks, which do
/// nothing here.
/// </summary>
public class UIElement : MonoBehaviour {
	//This is a more thought-thru way of knowing the owner of this UIElement
	UICanvas myOwner;
	
	//for the shop, where will we de-activate it from
	private bool _active = false;
	
	//textures
	public Texture defaultTexture, hoverTexture;
	
	//This is where we will check for indexing (for shopping wheel / manager)
	public bool isIndexed = false;
	/// <summary>
	/// 1-based grid position, read by UICanvas only when isIndexed is true.
	/// </summary>
	public int rowIndex = 1;
	public int columnIndex = 1;
	
	public bool active {
		get {
			return _active;
		}
		
		set {
			_active = value;
		}
	}
	
	public virtual void OnButtonHover() {}
	public virtual void OnButtonPress() {}
	public virtual void OnButtonDefault() {}
	
	public virtual void SetDefaultTexture() {}
	public virtual void SetHoverTexture() {}
	public virtual void SetSelectedTexture() {}
}

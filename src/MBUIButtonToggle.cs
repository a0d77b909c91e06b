using UnityEngine;

/// <summary>
/// A button of two states, default and flipped, each showing its texture on the object's
/// GUITexture. A click flips the state when onClick returns true.
/// </summary>
[RequireComponent (typeof (GUITexture))]
public abstract class MBUIButtonToggle : BaseMonoBehaviour
{
	public Texture defaultTexture;
	public Texture flippedTexture;
	private bool defaultStateActive = true;
	
	protected abstract bool onClick( bool defaultStateActive );
	
	void OnMouseDown()
	{
		if( onClick( defaultStateActive ) )
		{
			if( defaultStateActive ) { setFlipped(); }
			else                     { setDefault(); }
		}
	}
	
	public void setDefault()
	{
		defaultStateActive = true;
		((GUITexture)GetComponent( typeof(GUITexture) )).texture = defaultTexture;
	}
	
	public void setFlipped()
	{
		defaultStateActive = false;
		((GUITexture)GetComponent( typeof(GUITexture) )).texture = flippedTexture;
	}
}

/*
 * Sets every light in lights to one color, either permanently or for a given number of seconds.
 * Start copies the first light's color into both color and startColor, and does nothing if there
 * are no lights. resetColor restores startColor.
 */
using UnityEngine;
using System.Collections;

public class MBLightManager : BaseMonoBehaviour {
	public Color color = new Color (); 
	public Light[] lights;
	private Color startColor = new Color ();
	
	void  Start (){
		if(lights.Length == 0) { return; }
		color = lights[0].color;
		startColor.a = color.a;
		startColor.r = color.r;
		startColor.g = color.g;
		startColor.b = color.b;
	}
	
	public void resetColor () {
		setColor (this.startColor);
	}	
	
	public void setColor (Color color){
		for (int i=0;i<lights.Length;i++) {
			lights[i].color = color;
		}
	}
	
	public void setColorMomentary (Color color, float seconds) {
		base.StartCoroutine(doSetColorMomentaryTimed(color, seconds));
	}
	
	private IEnumerator doSetColorMomentaryTimed(Color color, float seconds) {
		setColor(color);
		yield return new WaitForSeconds(seconds);
		// After the wait it restores color, not startColor. If the player is dead by then, the
		// momentary color stays.
		if(!getGraph().getPlayerCtrl().isDead()) {
			setColor(this.color);	
		}
	}		
}

using UnityEngine;

/// <summary>
/// Drawn over the whole screen while enabled, once the player died; a tap restarts the game.
/// </summary>
public class MBModalOnDeath : BaseMonoBehaviour {
	
	void Update () {
		if(Input.GetMouseButtonDown(0)) {
			getGraph().doGameRestart();
		}
	}
	
	void OnGUI () {
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), getGraph().getModalsMgr().onDeathTexture);
	}
}

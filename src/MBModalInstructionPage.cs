using UnityEngine;

/// <summary>
/// Drawn over the whole screen while enabled; a tap closes it.
/// </summary>
public class MBModalInstructionPage : BaseMonoBehaviour {
	
	void Update () {
		if(Input.GetMouseButtonDown(0)) {
			this.enabled = false;
			getGraph().broadcast(MBGameGraph.KEYB_onBroadcastHideInstructionPage);
			getGraph().broadcast(MBGameGraph.KEYB_onBroadcastHideModal);
		}
	}
	
	void OnGUI () {
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), getGraph().getModalsMgr().onInstructionPageTexture);
	}
}

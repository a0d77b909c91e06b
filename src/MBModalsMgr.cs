/*
 * Manages two overlays, the death screen and the instruction page, which are added to this object
 * at Start and disabled. A PlayerPrefs flag, 1 until the page has been shown once, decides whether
 * the page opens on launch. Opening an overlay enables its component, or adds it if missing, and
 * then broadcasts through the game graph.
 */
using UnityEngine;

public class MBModalsMgr : BaseMonoBehaviour {
	public Texture onInstructionPageTexture;
	public Texture onDeathTexture;
	private const string keyFirstStart = "firstStart";
	private int firstStart = 1;
	
	void  Start (){
		if(PlayerPrefs.HasKey(keyFirstStart)) {
			this.firstStart = PlayerPrefs.GetInt(keyFirstStart);
		}	
		
		this.gameObject.AddComponent(typeof(MBModalOnDeath));
		MBModalOnDeath m = (MBModalOnDeath) MBGameGraph.findComponentSafe(this.gameObject, typeof(MBModalOnDeath));
		m.enabled = false;
				
		this.gameObject.AddComponent(typeof(MBModalInstructionPage));
		MBModalInstructionPage instructionPage = (MBModalInstructionPage) MBGameGraph.findComponentSafe(this.gameObject, typeof(MBModalInstructionPage));
		instructionPage.enabled = false;
		// The flag is saved as 0 right after the first showing, so later launches start without
		// the page.
		if(firstStart == 1) {
			onFirstInstructionPage();
		}
	}
		
	public void showInstructionPage () {
		MBModalInstructionPage instructionPage = (MBModalInstructionPage) MBGameGraph.findComponentSafe(this.gameObject, typeof(MBModalInstructionPage));
		if(instructionPage == null) {
			this.gameObject.AddComponent(typeof(MBModalInstructionPage));
		} else {
			instructionPage.enabled = true;
		}
		// The instruction-page message is sent before the generic show-modal message.
		getGraph().broadcast(MBGameGraph.KEYB_onBroadcastShowInstructionPage);
		getGraph().broadcast(MBGameGraph.KEYB_onBroadcastShowModal);
	}
	
	private void onFirstInstructionPage () {
		showInstructionPage();
		firstStart = 0;
		PlayerPrefs.SetInt(keyFirstStart, firstStart);
	}
		
	private void onDeath() {
		MBModalOnDeath m = (MBModalOnDeath) MBGameGraph.findComponentSafe(this.gameObject, typeof(MBModalOnDeath));
		if(m == null) {
			this.gameObject.AddComponent(typeof(MBModalOnDeath));
		} else {
			m.enabled = true;
		}
		getGraph().broadcast(MBGameGraph.KEYB_onBroadcastShowModal);
	}	
}

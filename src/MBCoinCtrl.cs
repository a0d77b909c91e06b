/*
 * An empty component: its Start and Update do nothing.
 */
using UnityEngine;

[RequireComponent(typeof (GameObject))]
public class MBCoinCtrl : BaseMonoBehaviour {
	
	void  Start (){
	}
	
	private void Update	() {
	}	
}

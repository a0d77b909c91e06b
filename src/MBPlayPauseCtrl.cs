/*
 * Toggles the running state on click while the player is alive, and swaps the button face when
 * pause and resume broadcasts arrive.
 */
using UnityEngine;

public class MBPlayPauseCtrl : MBUIButtonToggle 
{
	
	protected override bool onClick( bool defaultStateActive )
	{
		if( !getGraph().getPlayerCtrl().isDead() )
		{
			getGraph().setRunning( !defaultStateActive );
		}
		return false;
	}
	
	public void showPauseButton()
	{
		setDefault();
	}
	
	public void showPlayButton()
	{
		setFlipped();
	}
	
	void onBroadcastPause() 
	{
		showPlayButton();
	}
	
	void onBroadcastResume() 
	{
		showPauseButton();
	}
}

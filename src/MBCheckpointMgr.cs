/*
 * Runs a timed checkpoint race along z: a one-second tick drains time while the game runs, and
 * each z broadcast either advances to the next checkpoint or, once time is out, kills the player.
 */
using UnityEngine;

public class MBCheckpointMgr : BaseMonoBehaviour, Broadcast.OnPlayerZintChanged {

	public float checkpointGrowPct = 0.2f;
	public float checkpointTimeSec = 30;
	public int checkpointZ = 150;
	public int checkpointNum = 1;
	
	int checkpointGrowZ;
	float resetCheckpointTimeSec;
	int resetCheckpointZ;
	int resetCheckpointNum;
	
	bool firstStart = true;
	bool isFirstStart() {
		if (firstStart) {
			firstStart = false;
			return true;
		}
		return false;
	}
	
	void Start () {
		
		// Snapshots the inspector values once, so a later Start call restores them instead of
		// keeping grown targets.
		if (isFirstStart()) {	
			// only runs at first value since these are set in the inspector 
			resetCheckpointTimeSec = checkpointTimeSec;
			resetCheckpointZ = checkpointZ;
			resetCheckpointNum = checkpointNum;
		}
		
		checkpointTimeSec = resetCheckpointTimeSec;
		checkpointZ = resetCheckpointZ;	
		setCheckpoint(resetCheckpointNum);
		
		checkpointGrowZ = (int)(checkpointGrowPct * checkpointZ);
		
		InvokeRepeating("onTimedUpdate", 1.0f, 1.0f);
	}
	
	void onTimedUpdate() {
		
		if (MBGameGraph.isRunning()) {
			checkpointTimeSec --;
		}
		
	}
	public void onBroadcastPlayerZintChanged(int z) {
		
		if (z >= checkpointZ && checkpointTimeSec > 0) {
			onCheckpointSuccess();
		}
		
		if (checkpointTimeSec <= 0) {
		    onCheckpointFail();
		}
	}
	
	public void onCheckpointSuccess() {
		
		checkpointTimeSec += resetCheckpointTimeSec;
		// Targets spread further apart: with checkpointZ 150 and checkpointGrowPct 0.2,
		// checkpointGrowZ is 30, so checkpoint 1 moves the target to 330 and checkpoint 2 to 540.
		checkpointZ += resetCheckpointZ + checkpointGrowZ * (checkpointNum);
		
		setCheckpoint(checkpointNum+1);
	}
	
	void setCheckpoint(int checkpoint) {
		
		checkpointNum = checkpoint;
		Broadcast.playerCheckpointChange(checkpoint);
		
	}
	
	public void onCheckpointFail() {
		
		getGraph().getPlayerCtrl().doKillPlayer();
		
	}
}

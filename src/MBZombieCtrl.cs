using UnityEngine;

/// <summary>
/// A zombie that walks along its facing and turns back each time it has covered its walk
/// distance, so it keeps crossing the track.
/// </summary>
public class MBZombieCtrl : MBObstacleCtrl
{
	public float walkSpeed = 1.5f;
	private float walkDistance;
	private float walked;
	
	/// <summary>
	/// Sets the facing about y rather than adding to it, since pooled zombies are reused.
	/// </summary>
	public void setRotation( int yRot )
	{
		gameObject.transform.eulerAngles = new Vector3( 0, yRot, 0 );
	}
	
	public void setWalkDistance( float walkDistance )
	{
		this.walkDistance = walkDistance;
		walked = 0;
	}
	
	void Update()
	{
		if( !MBGameGraph.isRunning() || walkDistance <= 0 ) { return; }
		float step = walkSpeed * Time.deltaTime;
		gameObject.transform.position = gameObject.transform.position + gameObject.transform.forward * step;
		walked += step;
		if( walked >= walkDistance )
		{
			gameObject.transform.Rotate( 0, 180, 0 );
			walked = 0;
		}
	}
}

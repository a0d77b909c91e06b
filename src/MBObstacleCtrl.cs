/*
 * Places an obstacle's game object at given integer world coordinates.
 */
using UnityEngine;

public class MBObstacleCtrl : BaseMonoBehaviour
{
	public void setPosition( int x, int y, int z )
	{
		Vector3 pos = gameObject.transform.position;
		pos.x = x;
		pos.y = y;
		pos.z = z;
		gameObject.transform.position = pos;
	}
}

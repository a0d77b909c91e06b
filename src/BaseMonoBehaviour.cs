/*
 * Base class for game behaviours that reaches the shared game graph and offers small vector and
 * color helpers. Vector2, Vector3 and Color are structs, so each helper edits and returns a copy,
 * and the caller must assign the result back.
 */
using UnityEngine;

public class BaseMonoBehaviour : MonoBehaviour {

	MBGameGraph gameGraph;
	    // Use this for initialization
	void  Start ()
	{
	
	}
	    
	    // Update is called once per frame
	void  Update ()
	{
	
	}

    /// <summary>
    /// Goes through the static MBGameGraph.getInstance rather than any field of this object.
    /// </summary>
    protected MBGameGraph getGraph() {
		return MBGameGraph.getInstance();
	}
	
	/**
	 * multiple x,y of vect
	 */
	public Vector2 mult(Vector2 vect, float xMult, float yMult) {
		vect.x *= xMult;
		vect.y *= yMult;
		return vect;
	}

    public Vector3 assign(Vector3 vect, float x, float y, float z) {
        vect.x = x;
        vect.y = y;
        vect.z = z;
        return vect;
    }

    public Vector2 assign(Vector2 vect, float x, float y) {
        vect.x = x;
        vect.y = y;
        return vect;
    }

    public Color assign(Color color, float r, float g, float b, float a) {
        color.r = r;
        color.g = g;
        color.b = b;
        color.a = a;
        return color;
    }

    public Color assign(Color color, float r, float g, float b) {
        color.r = r;
        color.g = g;
        color.b = b;
        return color;
    }

    /// <summary>
    /// Draws each of r, g and b from UTL.rand(0,1f); the overload without a keeps the passed
    /// color's alpha.
    /// </summary>
    public Color randomColor(Color color, float a) {
        return assign(color, UTL.rand(0,1f), UTL.rand(0,1f), UTL.rand(0,1f), a);
    }

    public Color randomColor(Color color) {
        return assign(color, UTL.rand(0,1f), UTL.rand(0,1f), UTL.rand(0,1f));
    }

}

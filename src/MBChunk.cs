/*
 * Builds a Chunk from the assigned text asset at Start. chunkId must be set to zero or more, or
 * Start throws.
 */
using UnityEngine;

public class MBChunk : BaseMonoBehaviour {
	public TextAsset chunkDef;
	public int chunkId = -1;
	public Chunk chunk;
	
	void  Start (){
		if (chunkId <= -1) {
			throw new System.Exception ("chunkId is invalid for " + this.gameObject + "." + this.GetType ());
		}
		
		chunk = Chunk.attainChunk (chunkId, chunkDef.text);
	}		   
}

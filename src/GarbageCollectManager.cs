/*
 * Forces a full garbage collection every frameFreq frames; frameFreq must be positive, or the
 * modulo throws.
 */
using UnityEngine;
using System;

class GarbageCollectManager : MonoBehaviour {

	public int frameFreq = 30;

	void Update(){
		if (Time.frameCount % frameFreq == 0) {
			GC.Collect();
		}
	}

}

/*
 * An empty MonoBehaviour, since Start and Update have no body.
 */
using UnityEngine;

public class RingTotem : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}

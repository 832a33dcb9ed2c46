/*
 * Slides a totem left at one unit per second, destroys it once it passes x -3.5, and awards a
 * point when the player enters a non-coin one.
 */
using UnityEngine;

public class TotemManager : MonoBehaviour { 

	public float hitRandomTime;
	// Use this for initialization
	void Start () {
		if (gameObject.name == "totem(Clone)") {
			// Only spawned clones get a random leg time between 0.3 and 0.7 seconds.
			hitRandomTime = Random.Range (0.3f, 0.7f);
		}
	}
	
	// Update is called once per frame
	void Update () {

		transform.Translate(new Vector3(-1, 0, 0) * Time.deltaTime);
		if(transform.position.x < -3.5f)
		{
			Destroy (gameObject);
	}
}
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			//adding point script
			if (!gameObject.name.Contains ("coin")) {
				Messenger.Broadcast ("add point");
                Messenger.Broadcast("points up");

                // Disabling the collider stops the same totem from scoring twice.
                gameObject.GetComponent<Collider> ().enabled = false;

			}
		}
	}
}

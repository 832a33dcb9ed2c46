/*
 * Spawns totem prefabs at this object's position, both on a repeating random timer and whenever a
 * "create totem" broadcast arrives. The spawn index covers more of the totems array as
 * GameManager.current.points rises. A second coroutine runs only on the object named "Kreator" and
 * periodically starts a meteor phase: it shakes the camera, switches music, spawns totems[7] and
 * sets meteorsFalling, which blocks this instance's totem spawning. The public deathHappened flag
 * decides whether the phase's achievement progress is reported, and it is cleared afterwards. Both
 * coroutines start in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Kreator : MonoBehaviour {

	public int maxTotemRandom;
	public GameObject [] totems;
	public int randomTime;
	public int randomTotem;
	public bool meteorsFalling = false;
	public bool deathHappened = false;

	void OnEnable()
	{
		
	}

	void OnDisable()
	{
		// Start registers OnCreateTotem, so removing it here stops a disabled instance from
		// reacting to broadcasts.
		Messenger.RemoveListener ("create totem", OnCreateTotem);

	}

	// Use this for initialization
	void Start () {



		StartCoroutine ("Pause");

		StartCoroutine (SpawnMeteors());

		Messenger.AddListener ("create totem", OnCreateTotem);

		Messenger.MarkAsPermanent ("create totem");

		GameObject.Find ("Music").GetComponent<AudioSource> ().clip = GameObject.Find ("Music").GetComponent<Music> ().fflChiptune;
		GameObject.Find ("Music").GetComponent<AudioSource> ().Play ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}



	void OnCreateTotem () {


		CreateRandomTotem ();


		// The index can reach at most 6, so this bound skips indices that totems has no entry for.
		// No totem appears while this instance's meteor phase runs.
		if(randomTotem <= totems.Length - 1 && !meteorsFalling){

			Instantiate(totems[randomTotem],new Vector3(transform.position.x,transform.position.y,transform.position.z),Quaternion.identity);

		}




	}

	void CreateRandomTotem(){


		// Integer Random.Range excludes its maximum, so 20 points gives an index of 0 to 4 and 50
		// or more gives 0 to 6. The bands don't overlap and together cover every value, so exactly
		// one assignment runs.
		if(GameManager.current.points < 8)
			randomTotem = Random.Range (0, 2);

		if(GameManager.current.points >= 8 && GameManager.current.points < 16)
			randomTotem = Random.Range (0, 3);
		
		if(GameManager.current.points >= 16 && GameManager.current.points < 40)
			randomTotem = Random.Range (0, 5);

		if(GameManager.current.points >= 40 && GameManager.current.points < 50)
			randomTotem = Random.Range (0, 6);

		if(GameManager.current.points >= 50)
			randomTotem = Random.Range (0, 7);
		

	}
		

	IEnumerator Pause(){

		while (true) {

			// With the integer maximum excluded, the object named "Kreator" waits 1 to 4 seconds
			// between spawns and any other instance waits 3 or 4 seconds.
			if (gameObject.name == "Kreator") {

				randomTime = Random.Range (1, 5);


			} else {

				randomTime = Random.Range (3, 5);
			}

			yield return new WaitForSeconds (randomTime);
			OnCreateTotem ();
		}

	}

	public IEnumerator SpawnMeteors(){

		// On any other object the coroutine ends at once, so only "Kreator" runs meteor phases.
		if (gameObject.name == "Kreator") {

			yield return new WaitForSeconds (Random.Range(30,50));

			GameObject.Find ("Level Camera").transform.DOPunchPosition(new Vector3(0.02f,0.01f,0f),20f,10,1f,false);

			GameObject.Find ("Music").GetComponent<AudioSource> ().clip = GameObject.Find ("Music").GetComponent<Music> ().meteorMusic;
			GameObject.Find ("Music").GetComponent<AudioSource> ().Play ();


			// Unlike totems, this is spawned at the world origin rather than at this object's
			// position.
			GameObject meteorObject = Instantiate(totems[7],new Vector3(0f,0,0f),Quaternion.identity);
			meteorObject.name = "meteor_spawner";

			meteorsFalling = true;

			if(GameObject.Find("red_overlay") != null)
				GameObject.Find("red_overlay").GetComponent<SpriteRenderer>().DOFade(0.8f,0.5f);

			yield return new WaitForSeconds (10f);

			// Progress is reported only if deathHappened stayed false through the 10-second phase.
			// Clearing it afterwards lets the next phase start fresh.
			if(!deathHappened){
			Social.ReportProgress(DashFleetID.achievement_meteor_dodger, 100.0, (bool success) => {});
			}


			deathHappened = false;
			
			if(GameObject.Find("red_overlay") != null)
				GameObject.Find("red_overlay").GetComponent<SpriteRenderer>().DOFade(0,0.5f);

			meteorsFalling = false;

			GameObject.Find ("Music").GetComponent<AudioSource> ().clip = GameObject.Find ("Music").GetComponent<Music> ().fflChiptune;
			GameObject.Find ("Music").GetComponent<AudioSource> ().Play ();

			// A delay of 0.7 seconds lets the red overlay's fade-out begin before the object is
			// removed.
			if(meteorObject != null)
				Destroy(meteorObject,0.7f);

			// A fresh coroutine repeats the cycle, so phases start about every 40 to 59 seconds (a
			// 30 to 49 second wait plus 10 seconds of phase).
			StartCoroutine(SpawnMeteors());

		}

	}


}

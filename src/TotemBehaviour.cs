/*
 * Moves a totem up and down forever by tweening its local position. The isDown and isUp flags
 * choose the direction of the first move. Each leg takes the parent TotemManager's hitRandomTime
 * seconds.
 */
using UnityEngine;
using DG.Tweening;

public class TotemBehaviour: MonoBehaviour { 

	public bool isDown;
	public bool isUp;
	public float hitTime;

	// Use this for initialization
	void Start () {

		if (isDown) {
			TotemDown ();
		}
		if(isUp)
		{
			TotemUp ();
		}
	}

	void OnEnable()
	{

		Messenger.AddListener ("hitspeed totem", OnChangeSpeed);
		
	}

	void OnDisable()
	{
		
		Messenger.RemoveListener ("hitspeed totem", OnChangeSpeed);
	}
	
	void OnChangeSpeed(){

	}

	// Update is called once per frame
	void Update () {

	}
	void TotemDown()
	{
		// Requires the parent object to carry a TotemManager.
		hitTime = gameObject.transform.parent.GetComponent<TotemManager>().hitRandomTime;

		// Moves to local y -0.57 and back; a loop count of -1 with Yoyo repeats this without end.
		gameObject.transform.DOLocalMove (new Vector3 (0f, -0.57f, 0f), hitTime)
			.SetLoops(-1, LoopType.Yoyo)
				.SetEase (Ease.InQuad);
	}
	void TotemUp()
	{
		hitTime = gameObject.transform.parent.GetComponent<TotemManager>().hitRandomTime;

		gameObject.transform.DOLocalMove (new Vector3 (0f, 0.57f, 0f), hitTime)
			.SetLoops(-1, LoopType.Yoyo)
				.SetEase (Ease.InQuad);
	}
}

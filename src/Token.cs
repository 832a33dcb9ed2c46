using UnityEngine;
using System.Collections;

public class Token : MonoBehaviour {
	
	public int value;
	//We'll drag our explosion here
	public GameObject collectEffect;

	/// <summary>
	/// Any trigger contact collects the token. Its value goes to TokenManager through "add tokens"
	/// and the coin sound plays.
	/// </summary>
	void OnTriggerEnter () 
	{
		//This will instantiate the explosion...

		Instantiate(collectEffect, transform.position, transform.rotation);

        //This broadcast will add the value of our tokens
        Messenger.Broadcast<int>("add tokens", value);
        Messenger.Broadcast("coins up");

		//And now we destroy ourseleves...
        StartCoroutine(DestroyToken());
	}

    public IEnumerator DestroyToken()
    {

        // Hiding the token and disabling whichever collider it has, 3D or 2D, stops a second
        // trigger from collecting it again during the 0.1 second delay before Destroy.
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        
        if (gameObject.GetComponent<BoxCollider>() != null)
        {

            gameObject.GetComponent<BoxCollider>().enabled = false;
        }

        if(gameObject.GetComponent<BoxCollider2D>() != null)
        {

            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }

        yield return new WaitForSeconds(0.1f);

        Destroy(gameObject);
    }
}

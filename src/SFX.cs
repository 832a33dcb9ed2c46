/*
 * Plays the game's sound effects in response to named Messenger events, and keeps a single
 * instance alive across scene loads. Start subscribes one handler per event and OnDisable removes
 * them again. Each handler plays its clip with PlayOneShot on the object's single AudioSource, so
 * effects that fire close together layer instead of cutting each other off. The AudioSource volume
 * follows the SoundOn preference, read once in Start and again every frame.
 */
using UnityEngine;

public class SFX : MonoBehaviour {


    /// <summary>
    /// Holds the surviving instance; only Awake sets it, on the first SFX to wake.
    /// </summary>
    public static SFX current;

    public AudioClip parrotFlapFX;
    public AudioClip parrotHitFX;
    public AudioClip pointsUpFX;
    public AudioClip parrotBoostFX;
    public AudioClip parrotChargingFX;
    public AudioClip reviveSoundFX;
    public AudioClip coinSound;

    // Use this for initialization

    void Awake()
    {

        // A second SFX that arrives with a newly loaded scene destroys its own object, so the
        // first one keeps playing the sounds.
        if (current != null && current != this)
        {

            Destroy(gameObject);
        }
        else
        {

            // Kept across scene loads so the event subscriptions stay in place between levels.
            DontDestroyOnLoad(gameObject);
            current = this;
        }
    }
	
    void OnEnable()
    {

    }

    void OnDisable()
    {

        // Removes the same seven handlers that Start adds, so no handler stays subscribed while
        // this object is disabled.
        Messenger.RemoveListener("parrot flap", OnFlap);
        Messenger.RemoveListener("parrot hit", OnHit);
        Messenger.RemoveListener("parrot boost", OnParrotBoost);
        Messenger.RemoveListener("parrot charge", OnParrotCharge);
        Messenger.RemoveListener("revive sound", OnReviveSound);
        Messenger.RemoveListener("points up", OnPointsUp);
        Messenger.RemoveListener("coins up", OnCoinsUp);
            
    }


    void Start()
    {

        // Each event is also marked permanent, in line with this object surviving scene loads.
        Messenger.AddListener("parrot flap", OnFlap);

        Messenger.AddListener("parrot hit", OnHit);
        Messenger.MarkAsPermanent("parrot hit");

        Messenger.AddListener("points up", OnPointsUp);
        Messenger.MarkAsPermanent("points up");


        Messenger.AddListener("parrot boost", OnParrotBoost);
        Messenger.AddListener("parrot charge", OnParrotCharge);
        Messenger.AddListener("revive sound", OnReviveSound);
        Messenger.AddListener("coins up", OnCoinsUp);


        Messenger.MarkAsPermanent("parrot flap");

        Messenger.MarkAsPermanent("parrot hit");
        Messenger.MarkAsPermanent("points up");

        Messenger.MarkAsPermanent("parrot boost");
        Messenger.MarkAsPermanent("parrot charge");
        Messenger.MarkAsPermanent("revive sound");
        Messenger.MarkAsPermanent("coins up");

        // PlayerPrefs.GetInt returns 0 for a missing SoundOn key, so sound starts muted until the
        // preference is set to 1; any other value leaves the volume as it is.
        if (PlayerPrefs.GetInt("SoundOn") == 0) GetComponent<AudioSource>().volume = 0;

        if (PlayerPrefs.GetInt("SoundOn") == 1) GetComponent<AudioSource>().volume = 1;
    }

    void Update()
    {
        // Re-read every frame so that a sound toggle written to PlayerPrefs elsewhere takes effect
        // at once.
        if (PlayerPrefs.GetInt("SoundOn") == 0) GetComponent<AudioSource>().volume = 0;

        if (PlayerPrefs.GetInt("SoundOn") == 1) GetComponent<AudioSource>().volume = 1;
    }

    void OnFlap()
    {

        GetComponent<AudioSource>().PlayOneShot(parrotFlapFX); 
    }

    void OnHit()
    {

        GetComponent<AudioSource>().PlayOneShot(parrotHitFX); 
    }

    void OnPointsUp()
    {

        GetComponent<AudioSource>().PlayOneShot(pointsUpFX); 
    }

    void OnParrotBoost()
    {

        GetComponent<AudioSource>().PlayOneShot(parrotBoostFX); 
    }
    void OnParrotCharge()
    {

        GetComponent<AudioSource>().PlayOneShot(parrotChargingFX); 
    }

    void OnReviveSound()
    {

        GetComponent<AudioSource>().PlayOneShot(reviveSoundFX); 
    }

    void OnCoinsUp()
    {

        GetComponent<AudioSource>().PlayOneShot(coinSound); 
    }
}

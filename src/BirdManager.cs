/*
 * Drives the player character. Taps on two touch areas, or mouse buttons in the Windows editor,
 * become sideways physics impulses, and the horizontal position is clamped every frame. The touch
 * areas are switched on or off to match GameManager's gameState. Hitting a named obstacle collider
 * or the meteor particle calls BirdDie, which hides the bird and broadcasts "show dialog"; a paid
 * revive in DialogManager broadcasts "revive bird", which clears Totem-tagged objects and fades
 * the bird back in. Start looks up GameManager, LeftTouch and RightTouch by name, so those objects
 * must exist in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class BirdManager : MonoBehaviour
{
    public GameObject parrot;
    /// <summary>
    /// Prefab spawned at the bird's position when BirdDie runs.
    /// </summary>
    public GameObject featherDie;
    /// <summary>
    /// Played only by Flap, and only when its force is 400 or more.
    /// </summary>
    public ParticleSystem boostParticle;
    public GameManager gameManager;
    /// <summary>
    /// Start replaces the leftTouch and rightTouch values with name lookups, so anything assigned
    /// in the inspector is overwritten.
    /// </summary>
    public GameObject leftTouch;
    public GameObject rightTouch;
    /// <summary>
    /// Set true by the first flap or death; while it is still false, a flap also switches gameState
    /// to Game.
    /// </summary>
    public bool tutorialClosed;
    /// <summary>
    /// GameManager.ChooseParrot reads this from the loaded prefab and hands it to
    /// SFX.current.parrotFlapFX.
    /// </summary>
    public AudioClip parrotSFX;


    /// <summary>
    /// Flaps set this to Flapping and BirdDie sets it to Hit.
    /// </summary>
    public ParrotState state;

    /// <summary>
    /// Each subscription here is removed in OnDisable, so a disabled or destroyed bird stops
    /// receiving gesture events and "revive bird".
    /// </summary>
    private void OnEnable()
    {
        IT_Gesture.onChargingE += OnCharging;
        IT_Gesture.onChargeStartE += OnChargeStart;
        IT_Gesture.onChargeEndE += OnChargeEnd;
        IT_Gesture.onMouse1E += OnMouse1;
        IT_Gesture.onSwipeE += OnSwipe;
        

        Messenger.AddListener("revive bird", BirdRevive);
        Messenger.MarkAsPermanent("revive bird");
    }
    private void OnDisable()
    {
        IT_Gesture.onChargingE -= OnCharging;
        IT_Gesture.onChargeStartE -= OnChargeStart;
        IT_Gesture.onChargeEndE -= OnChargeEnd;
        IT_Gesture.onMouse1E -= OnMouse1;
        IT_Gesture.onSwipeE -= OnSwipe;
        
        
        Messenger.RemoveListener("revive bird", BirdRevive);
    }
    private void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        leftTouch = GameObject.Find("LeftTouch");
        rightTouch = GameObject.Find("RightTouch");

        // The left area calls FlapBack with -120, which applies force along the body's local x.
        // The right area calls Flap with +120, which applies force along world x.
        EventTrigger trigger1 = leftTouch.GetComponent<EventTrigger>();
        EventTrigger.Entry entry1 = new EventTrigger.Entry();
        entry1.eventID = EventTriggerType.PointerClick;
        entry1.callback.AddListener((eventData) => { FlapBack(-120); });
        trigger1.triggers.Add(entry1);

        EventTrigger trigger2 = rightTouch.GetComponent<EventTrigger>();
        EventTrigger.Entry entry2 = new EventTrigger.Entry();
        entry2.eventID = EventTriggerType.PointerClick;
        entry2.callback.AddListener((eventData) => { Flap(120); });
        trigger2.triggers.Add(entry2);

        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        // Starting in Idle means the first mouse click in the editor, or the first flap, moves the
        // game to Game.
        gameManager.gameState = GameManager.GameState.Idle;

        // Kreator is optional here; its deathHappened flag is cleared when a bird starts and set
        // true on a fatal hit.
        if (GameObject.Find("Kreator") != null)
        {
            GameObject.Find("Kreator").GetComponent<Kreator>().deathHappened = false;
        }
    }
    void Update()
    {
        // Only x is clamped to [-1.8, 1.8]. For example, a push that carries x to 2.3 is snapped
        // back to 1.8 on the next frame, while physics keeps moving y and z.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -1.8f, 1.8f), transform.position.y, transform.position.z);
        // Mouse input stands in for the touch areas only in the Windows editor: the left button
        // acts like the left area and the right button like the right area.
        if ( Application.platform == RuntimePlatform.WindowsEditor )
        {
            if(gameManager.gameState == GameManager.GameState.Game)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Debug.Log("dobio touch");
                    FlapBack(-120);
                }
                if (Input.GetMouseButtonDown(1))
                {

                    Flap(120);

                }
            }
            // In Idle, a click only hides the tutorial and switches to Game. The Game check above
            // has already run this frame, so that click applies no flap.
            if(gameManager.gameState == GameManager.GameState.Idle)
            {
                if(Input.GetMouseButtonDown(0) || (Input.GetMouseButtonDown(1)))
                {
                    Messenger.Broadcast("hide tutorial");
                    if(tutorialClosed == false)
                    {
                        gameManager.gameState = GameManager.GameState.Game;
                    }
                    tutorialClosed = true;
                    gameManager.gameState = GameManager.GameState.Game;
                }
            }
        }

        // Retry and Pause make both areas ignore pointer clicks and Game makes them clickable
        // again; Idle, Shop and Initialize leave them as they were.
        if (leftTouch != null && rightTouch != null)
        {
            if(gameManager.gameState == GameManager.GameState.Retry)
            {
                DisableTouchControls();
            }

            if (gameManager.gameState == GameManager.GameState.Pause)
            {
                DisableTouchControls();
            }

            if (gameManager.gameState == GameManager.GameState.Game)
            {
                EnableTouchControls();
            }
        }
    }
    /// <summary>
    /// Toggling raycastTarget keeps the EventTrigger entries in place but decides whether pointer
    /// clicks reach them.
    /// </summary>
    public void EnableTouchControls()
    {
        leftTouch.GetComponent<Image>().raycastTarget = true;
        rightTouch.GetComponent<Image>().raycastTarget = true;
    }
    public void DisableTouchControls()
    {
        leftTouch.GetComponent<Image>().raycastTarget = false;
        rightTouch.GetComponent<Image>().raycastTarget = false;
    }
    public enum ParrotState
    {
        Flapping,
        Hit,
        Idle
    }
    /// <summary>
    /// Death depends on exact GameObject names, so a renamed obstacle collider no longer kills the
    /// bird.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        
        if (collider.name == "totem_down" || collider.name == "totem2_collider1"
            || collider.name == "totem2_collider2" || collider.name == "totem2_collider3" || collider.name == "totem2_collider4" || collider.name == "stone_collider1" ||
            collider.name == "stone_collider2" || collider.name == "stone_collider3" || collider.name == "stone_collider4" || collider.name == "arrow" ||
            collider.name == "saw" || collider.name == "thunder01" || collider.name == "thunder02")
        {
            BirdDie();
            if(GameObject.Find("Kreator") != null)
            {
                GameObject.Find("Kreator").GetComponent<Kreator>().deathHappened = true;

            }
        }
    }

    /// <summary>
    /// Same death path as OnTriggerEnter, triggered by particles from an object named
    /// meteor_particle.
    /// </summary>
    private void OnParticleCollision(GameObject other)
    {
        if (other.name == "meteor_particle")
        {
            BirdDie();
            if (GameObject.Find("Kreator") != null)
            {
                GameObject.Find("Kreator").GetComponent<Kreator>().deathHappened = true;
            }
        }

    }
    /// <summary>
    /// Below 400 the flap broadcasts "parrot flap". At 400 or more it plays boostParticle and
    /// broadcasts "parrot boost" instead. The right area's 120 always takes the first branch.
    /// </summary>
    public void Flap(float flapForce)
    {
        Messenger.Broadcast("hide tutorial");
        if (tutorialClosed == false)
        {
            gameManager.gameState = GameManager.GameState.Game;
        }
        tutorialClosed = true;

        GetComponent<Rigidbody>().AddForce(new Vector3(flapForce, 0, 0));
        
        state = ParrotState.Flapping;
        if (flapForce < 400)
        {
            Messenger.Broadcast("parrot flap");
        }
        else
        {
            boostParticle.Play();
            Messenger.Broadcast("parrot boost");
        }
    }

    /// <summary>
    /// Turns off the Renderer and Collider instead of destroying the object, so the same bird can
    /// be revived and cannot be hit again meanwhile. "show dialog" makes DialogManager enter Retry
    /// and raise the revive price.
    /// </summary>
    public void BirdDie()
    {

        Instantiate(featherDie, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity);

        Messenger.Broadcast("parrot hit");
        state = ParrotState.Hit;
        gameObject.GetComponent<Renderer>().enabled = false;
        gameObject.GetComponent<Collider>().enabled = false;
        Messenger.Broadcast("hide tutorial");
        tutorialClosed = true;
        Messenger.Broadcast("show dialog");
    }
    /// <summary>
    /// Every Totem-tagged object is replaced by a totem_destroy_particle effect loaded from
    /// Resources and then destroyed before the revive animation starts.
    /// </summary>
    void BirdRevive()
    {
        
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        GameObject[] totemsToRemove = GameObject.FindGameObjectsWithTag("Totem");

        foreach(GameObject t in totemsToRemove)
        {
            Instantiate(Resources.Load<GameObject>("totem_destroy_particle"), new Vector3(t.transform.position.x, t.transform.position.y, t.transform.position.z), Quaternion.identity);
            Destroy(t);
        }

        StartCoroutine(ReviveSequence());
    }
    /// <summary>
    /// Moves the bird to the origin, sets its alpha to 0 and fades it to 1 over 2 seconds. The
    /// BoxCollider comes back only after the same 2 seconds, so the bird cannot collide while
    /// fading in. WaitForSeconds uses scaled time, so at a timeScale of 1.5 the wait lasts about
    /// 1.33 real seconds.
    /// </summary>
    public IEnumerator ReviveSequence()
    {
        gameObject.transform.position = new Vector3(0f, 0f, 0f);
        Instantiate(Resources.Load<GameObject>("revive_particle"), new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.identity);
        Messenger.Broadcast("revive sound");
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);

        gameObject.GetComponent<SpriteRenderer>().DOFade(1f, 2f);


        yield return new WaitForSeconds(2f);

        gameObject.GetComponent<BoxCollider>().enabled = true;

    }
    /// <summary>
    /// AddRelativeForce uses the body's local x axis, so -120 pushes left only while the bird is
    /// unrotated. This always broadcasts "parrot flap" and has no boost branch.
    /// </summary>
    public void FlapBack(float flapForce)
    {
        Messenger.Broadcast("hide tutorial");
        if (tutorialClosed == false)
        {
            gameManager.gameState = GameManager.GameState.Game;
        }
        tutorialClosed = true;

        GetComponent<Rigidbody>().AddRelativeForce(new Vector3(flapForce, 0, 0));
        
        state = ParrotState.Flapping;

        Messenger.Broadcast("parrot flap");

    }



    #region gest callback methods
    private void OnCharging(ChargedInfo cInfo)
    {
    }

    private void OnChargeStart(ChargedInfo cInfo)
    {
    }

    private void OnChargeEnd(ChargedInfo cInfo)
    {
    }

    private void OnMouse1(Vector2 pos)
    {
    }

    private void OnSwipe(SwipeInfo sw)
    {
    }


    #endregion

}

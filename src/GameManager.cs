/*
 * Holds the run's score and game state. Awake spawns the chosen character from Resources, and
 * Start registers the Messenger handlers for scoring, restarting and the tutorial, then plays the
 * music. Each "add point" raises points, speeds up Time.timeScale, keeps BestScore in PlayerPrefs
 * and reports milestone achievements. "restart level" zeroes points and reloads the level scene.
 * Other scripts read and write gameState directly, and the charge slider is driven by a DOTween
 * tween with the id chargetween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameManager : MonoBehaviour {
    
    public int points;
    public static GameManager current;
    public GameObject pointsText;
    public GameObject tutorialDialog;
    public GameObject parrot;
    public GameObject kreator;
    public GameObject chargeSliderPercent;
    public GameObject chargeSliderWhite;
    public float chargeSliderPercentValue;
    public bool toCharge;
    public string currentCharacter = "parrot";
    public int metersPassed;
    /// <summary>
    /// Indexed by the CurrentCharacter PlayerPrefs key, which is 0 when that key is absent. Each
    /// entry is loaded as a Resources prefab that must carry a BirdManager.
    /// </summary>
    public string[] playableCharacters;

    public GameState gameState;

    /// <summary>
    /// Destroys every Player-tagged object, then spawns the prefab at (-1, 0, 0). Destroy is
    /// deferred, so the old bird lingers until the end of the frame. The field parrot keeps the
    /// prefab, not the spawned instance.
    /// </summary>
    public void ChooseParrot()
    {
        GameObject[] parrotsInLevel = GameObject.FindGameObjectsWithTag("Player");

        foreach(GameObject p in parrotsInLevel)
        {
            Destroy(p);
        }

        currentCharacter = playableCharacters[PlayerPrefs.GetInt("CurrentCharacter")];
        parrot = Resources.Load(currentCharacter) as GameObject;
        Instantiate(parrot, new Vector3(-1, 0, 0), Quaternion.identity);

        SFX.current.parrotFlapFX = parrot.GetComponent<BirdManager>().parrotSFX;
    }

    
    public enum GameState
    {
        Initialize,
        Idle,
        Game,
        Retry,
        Shop,
        Pause
    }

    /// <summary>
    /// ChooseParrot runs here, before current is assigned, and it needs SFX.current to be set
    /// already.
    /// </summary>
    private void Awake()
    {

        Time.timeScale = 1f;
        ChooseParrot();
        current = this;
        chargeSliderPercentValue = 0;
        toCharge = false;
        metersPassed = 0;
    }


    private void OnDisable()
    {
        Messenger.RemoveListener("add point", OnAddPoint);
        Messenger.RemoveListener("restart level", OnRestartLevel);
        Messenger.RemoveListener("hide tutorial", OnHideTutorial);
        Messenger.RemoveListener("tokens updated", OnTokenUpdate);
        
        
    }

    

    void Start()
    {
        Messenger.AddListener("add point", OnAddPoint);
        Messenger.AddListener("restart level", OnRestartLevel);
        Messenger.AddListener("hide tutorial", OnHideTutorial);
        
        Messenger.MarkAsPermanent("add point");
        Messenger.MarkAsPermanent("restart level");
        Messenger.MarkAsPermanent("hide tutorial");
        
        Messenger.AddListener("tokens updated", OnTokenUpdate);
        Messenger.MarkAsPermanent("tokens updated");

        GameObject.Find("Music").GetComponent<AudioSource>().clip = GameObject.Find("Music").GetComponent<Music>().fflChiptune;
        GameObject.Find("Music").GetComponent<AudioSource>().Play();

        // The tutorial slides in only in the scene named level.
        if (Application.loadedLevelName == "level")
        {
            OnShowTutorial();

            

        }
    }

    public void OnTokenUpdate()
    {
        return;
        
    }
    private void OnLevelWasLoaded()
    {
    }

    // Update is called once per frame
    void Update () {

        // The number keys store their character as the chosen one, which ChooseParrot then spawns.
        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            currentCharacter = "parrot";
            PlayerPrefs.SetInt("CurrentCharacter", System.Array.IndexOf(playableCharacters, currentCharacter));
            ChooseParrot();
        };
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            currentCharacter = "bat";
            PlayerPrefs.SetInt("CurrentCharacter", System.Array.IndexOf(playableCharacters, currentCharacter));
            ChooseParrot();
        };
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            currentCharacter = "bee";
            PlayerPrefs.SetInt("CurrentCharacter", System.Array.IndexOf(playableCharacters, currentCharacter));
            ChooseParrot();
        };
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            currentCharacter = "unicorn";
            PlayerPrefs.SetInt("CurrentCharacter", System.Array.IndexOf(playableCharacters, currentCharacter));
            ChooseParrot();
        };


        if(Application.loadedLevelName == "level")
        {

            pointsText = GameObject.Find("points_text");

            pointsText.GetComponent<Text>().text = points.ToString();
        }
        
        if(Input.GetKey(KeyCode.RightArrow))
        {
            points++;
        }
        
        // Counts Update calls, one per frame, whatever the timeScale.
        metersPassed = metersPassed + 1;

        chargeSliderPercentValue = chargeSliderPercent.GetComponent<Slider>().value;
    }

    public void OnRestartLevel()
    {
        points = 0;
        Application.LoadLevel("level");
    }

    /// <summary>
    /// Speed grows linearly: 50 points gives 1 + 50/200 = 1.25, 100 points gives 1.5, and anything
    /// above 100 is held at 1.5. The 200f keeps the division in floating point. Each milestone
    /// reports once per run, when points equals it exactly, with 100.0 progress.
    /// </summary>
    void OnAddPoint()
    {
        points++;
        Time.timeScale = 1 + points / 200f;
        if (points > 100)
        {
            Time.timeScale = 1.5f;
        }

        if (points > PlayerPrefs.GetInt("BestScore"))
        {
            PlayerPrefs.SetInt("BestScore", points);
        }

        if(points == 5)
        {
            Social.ReportProgress("ACHIEVEMENT_5_POINTS_ID", 100.0, (bool success) =>
            {
                
            });
        }
        if (points == 10)
        {
            Social.ReportProgress("ACHIEVEMENT_10_POINTS_ID", 100.0, (bool success) =>
            {

            });
        }
        if (points == 20)
        {
            Social.ReportProgress("ACHIEVEMENT_20_POINTS_ID", 100.0, (bool success) =>
            {

            });
        }
        if (points == 30)
        {
            Social.ReportProgress("ACHIEVEMENT_30_POINTS_ID", 100.0, (bool success) =>
            {

            });
        }
        if (points == 40)
        {
            Social.ReportProgress("ACHIEVEMENT_40_POINTS_ID", 100.0, (bool success) =>
            {

            });
        }
    }

    void OnShowTutorial()
    {
        tutorialDialog.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 0), 0.2f, false);
    }
    void OnHideTutorial()
    {
        tutorialDialog.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-1400, 13), 1f, false);
    }

    /// <summary>
    /// The tween moves the slider value from 0 to 1 over one second. Its id lets OnChargeStopSlider
    /// kill it.
    /// </summary>
    public void OnChargeSliderStart()
    {
        DOTween.To(OnChargeUpdateSlider, 0f, 1f, 1f).SetId("chargetween");
    }
    public void OnChargeUpdateSlider(float sliderValue)
    {
        chargeSliderPercent.GetComponent<Slider>().value = sliderValue;
    }
    /// <summary>
    /// The white overlay fades in and out over 5 yoyo loops of 0.2 seconds each, about one second
    /// in total, and then the slider resets.
    /// </summary>
    public void OnFlashSlider()
    {
        chargeSliderWhite.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        chargeSliderWhite.GetComponent<Image>().DOFade(1f, 0.2f).SetLoops(5, LoopType.Yoyo).OnComplete(OnChargeResetSlider);
        
    }
    public void OnChargeStopSlider()
    {
        // Passing false kills the tween without completing it, which leaves the slider mid-value
        // until OnChargeResetSlider sets it to 0.
        DOTween.Kill("chargetween", false);
        OnChargeResetSlider();
    }
    public void OnChargeResetSlider()
    {
        chargeSliderPercent.GetComponent<Slider>().value = 0f;
        toCharge = false;
    }

    IEnumerator Pause(float pauseTime)
    {
        yield return new WaitForSeconds(pauseTime);   
    }

}

/*
 * Drives the main menu. It restores and cycles the selected character, slides the shop and spin
 * panels in and out with DOTween, and opens store pages, leaderboards and achievements. Awake
 * reads the "CurrentCharacter" PlayerPrefs key into currentCharacterId before SetInitialCharacter
 * uses it. Each playableCharacters entry must therefore be a Resources path to a prefab with a
 * SpriteRenderer, whose sprite and name fill characterImage and characterName. Start plays menu
 * music and logs in through SocialManager.instance, and rewarded ads are requested by a Messenger
 * broadcast.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class MMenuManager : MonoBehaviour {

    public GameObject shopPanel;
    public GameObject spinPanel;
    public GameObject blackBack;

	public string [] playableCharacters;
	public int currentCharacterId;
	public Image characterImage;
	public Text characterName;



	void Awake(){
	
		// On first launch 0 is stored, so the saved value and the in-memory id agree from the
		// start.
		if(!PlayerPrefs.HasKey("CurrentCharacter")){
	
			PlayerPrefs.SetInt ("CurrentCharacter",0);
			currentCharacterId = 0;

		}
		else{
			// The stored id must still be less than playableCharacters.Length, or
			// SetInitialCharacter indexes past the array.
			currentCharacterId = PlayerPrefs.GetInt ("CurrentCharacter");
		}

		SetInitialCharacter ();

	}

	// Use this for initialization
	void Start () {


        // Turns sound on for a new player; a stored choice is kept.
        if (!PlayerPrefs.HasKey("SoundOn"))
            PlayerPrefs.SetInt("SoundOn", 1);

        GameObject.Find("Music").GetComponent<AudioSource>().clip = GameObject.Find("Music").GetComponent<Music>().fflChiptune;
       GameObject.Find("Music").GetComponent<AudioSource>().Play();

		SocialManager.instance.LogIn ();

    }
	
	// Update is called once per frame
	void Update () {

		// The Android back button arrives as Escape, and quitting happens on the first frame it is
		// held.
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKey(KeyCode.Escape)) {
				Application.Quit();
				return;
			}
		}
		
	}

	void OnEnable()
	{
		

	}



	public void PlayGame(){

		Application.LoadLevel ("level");

	}

	void OnRateGame () {
		Application.OpenURL("market://details?id=com.norsatro.flapforlife");
	}



	void ShowLeaderboardMM () {
		Social.ShowLeaderboardUI();
	}


	void ShowAchievementsMM () {
		Social.ShowAchievementsUI();
	}

	public void ShowShop(){

        // The panel slides from its off-screen x of -1500 to anchor (0,0) over 1 second. blackBack
        // fades to 0.6 alpha over 2 seconds and catches raycasts, blocking the buttons behind it.
        shopPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 0f), 1f, false);
        blackBack.GetComponent<Image>().DOFade(0.6f, 2f);
        blackBack.GetComponent<Image>().raycastTarget = true;
    }

    public void HideShop(){

        // raycastTarget is cleared at once while the fade takes 2 seconds, so the menu is
        // clickable again before the dimming is gone.
        shopPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-1500f, 0f), 1f, false);
        blackBack.GetComponent<Image>().DOFade(0f, 2f);
        blackBack.GetComponent<Image>().raycastTarget = false;
    }

    void OnLevelWasLoaded(int level) {

		if (Application.loadedLevelName == "mainmenu") {
			
		}

	}
		

	public void ShowADS(int tokenValue){


        // tokenValue goes to whichever listeners handle "show rewarded ad", and this method gets
        // no result back.
        Messenger.Broadcast<int>("show rewarded ad",tokenValue);

    }


	void CheckInternetConnection () {

		Debug.Log ("Flapconnection" + Application.internetReachability.ToString());
	}



	public void OnChangeCharacter(){

		// With three characters the id runs 0, 1, 2, 0.
		currentCharacterId++;

		// Wraps after the last of playableCharacters.
		if(currentCharacterId > playableCharacters.Length - 1)
			currentCharacterId = 0;
		

		PlayerPrefs.SetInt ("CurrentCharacter",currentCharacterId);

		Debug.Log (currentCharacterId);


		// SetNativeSize resizes the image to the loaded sprite's pixel size, so characters of
		// different sizes display unscaled.
		characterImage.sprite = Resources.Load<GameObject>(playableCharacters[currentCharacterId]).GetComponent<SpriteRenderer> ().sprite;
		characterImage.SetNativeSize ();
		characterName.text = playableCharacters [currentCharacterId];



	}

	public void SetInitialCharacter(){

		// Saving here persists the id even when it came from PlayerPrefs, and the same
		// load-and-display steps as OnChangeCharacter follow.
		PlayerPrefs.SetInt ("CurrentCharacter",currentCharacterId);

		Debug.Log (currentCharacterId);


		characterImage.sprite = Resources.Load<GameObject>(playableCharacters[currentCharacterId]).GetComponent<SpriteRenderer> ().sprite;
		characterImage.SetNativeSize ();
		characterName.text = playableCharacters [currentCharacterId];
	}

	public void OnOpenSpinWheel(){

		// This uses the same slide and dimming pattern as ShowShop, with the same -1500 off-screen
		// position used by OnCloseSpinWheel.
		spinPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, 0f), 1f, false);
		blackBack.GetComponent<Image>().DOFade(0.6f, 2f);
		blackBack.GetComponent<Image>().raycastTarget = true;

	}

	public void OnCloseSpinWheel(){

		spinPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-1500f, 0f), 1f, false);
		blackBack.GetComponent<Image>().DOFade(0f, 2f);
		blackBack.GetComponent<Image>().raycastTarget = false;

	}

	public void OnOpenLeaderboard(){

		Social.ShowLeaderboardUI();

	}

	public void OnOpenMoreGames(){

		Application.OpenURL("https://play.google.com/store/apps/developer?id=norsatro%20studio%20LLC&hl=en");

	}

	public void OnOpenAchievements(){

		Social.ShowAchievementsUI();

	}
		

}

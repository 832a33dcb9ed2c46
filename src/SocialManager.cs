/*
 * Connects Google Play Games sign-in, the leaderboard and achievements through Unity's Social API,
 * with one instance kept across scene loads. Start configures and activates the Play Games
 * platform. After that, LogIn authenticates the local user and sets isLogedIn, and AddScore,
 * LeaderBoard and Achievements do nothing until that flag is true.
 */
using UnityEngine;
using UnityEngine.Apple;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialManager : MonoBehaviour { 
	ILeaderboard m_Leaderboard;

    /// <summary>
    /// Only the LogIn callback writes this flag, and every public action checks it first, so a
    /// failed or pending sign-in turns those actions into silent no-ops.
    /// </summary>
    public bool isLogedIn = false;

    public static SocialManager instance = null;           
    
	// Use this for initialization
	void Awake() {
        if (instance == null)

            instance = this;

        else if (instance != this)

            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }
	
	void Start () {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .EnableSavedGames()
        .RequireGooglePlus()
        .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes PlayGamesPlatform the provider behind Social, so this must run before the
        // Social calls below reach Google Play Games.
        PlayGamesPlatform.Activate();
    }

    public void AddScore(long score)
    {
        if (isLogedIn)
        {
            // The score goes to the leaderboard with ID DashFleetID.leaderboard_dash_fleet; the
            // result is only logged, and a failed report is not retried.
            Social.ReportScore(score, DashFleetID.leaderboard_dash_fleet, (bool success) =>
            {
                Debug.Log(success ? "Reported score to leaderboard successfully" : "Failed to report score");
            });
        }
    }

	void Update () {

	}

    public void LeaderBoard()
    {
        if (isLogedIn)
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void Achievements()
    {
        if (isLogedIn)
        {
            Social.ShowAchievementsUI();
        }
    }
    
    public void LogIn()
    {
        // Authenticate reports back asynchronously, so isLogedIn keeps its previous value until
        // this callback runs.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Authentication successful");

                string userInfo = "Username: " + Social.localUser.userName +
                    "\nUser ID: " + Social.localUser.id +
                    "\nIsUnderage: " + Social.localUser.underage;

                isLogedIn = true;
                Debug.Log(userInfo);
            }
            else
            {
                isLogedIn = false;
                Debug.Log("Authentication failed");
            }
        });
    }
}

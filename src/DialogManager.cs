/*
 * Runs the death dialog. On "show dialog" it enters Retry, raises the revive price by 50 tokens
 * and slides the score panel in, then shows a trophy for the score. If the player is logged in, it
 * also reports the stored best score to the leaderboard. Reviving pays through TokenManager and
 * broadcasts "revive bird" once the panel has slid away, or opens the shop when tokens fall short.
 * Hiding the dialog broadcasts "restart level" instead.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class DialogManager : MonoBehaviour
{

    public GameObject scoreText;
    public GameObject bestScoreText;
    public ParticleSystem trophyParticle;
    public GameObject trophy;
    public GameObject dialogScore;
    public TokenManager tokenManager;
    /// <summary>
    /// Counts dialogs shown since Start, and the price is this count times 50: the first revive
    /// costs 50 and the third 150.
    /// </summary>
    public int numberOfRevives;
    public GameObject blackBack;
    public GameObject retryPrice;
    public GameObject reviveButton;

    public GameManager gameManager;
    public GameObject shopPanel;

    private void OnEnable()
    {
    }
    private void OnDisable()
    {
        Messenger.RemoveListener("show dialog", OnShowDialog);
        Messenger.RemoveListener("hide dialog", OnHideDialog);
        Messenger.RemoveListener("refresh revive button", RefreshReviveButton);
    }
    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();


        Messenger.AddListener("show dialog", OnShowDialog);
        Messenger.AddListener("hide dialog", OnHideDialog);
        Messenger.AddListener("refresh revive button", RefreshReviveButton);
        Messenger.MarkAsPermanent("refresh revive button");
        numberOfRevives = 0;
        // PlayerPrefs.GetInt returns 0 when BestScore has never been saved.
        bestScoreText.GetComponent<Text>().text = PlayerPrefs.GetInt("BestScore").ToString();


    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Runs when the panel finishes sliding in. The checks are independent and ascending, so the
    /// highest threshold met wins. For example, 45 points passes 10, 20 and 40, sets bronze, silver
    /// and then gold, and calls Play three times. Below 10 the trophy is left as it was.
    /// </summary>
    void OnShowScore()
    {
        if (GameObject.Find("GameManager").GetComponent<GameManager>().points >= 10)
        {
            trophy.SetActive(true);
            //pokazi pehar
            trophy.GetComponent<Image>().sprite = Resources.Load<Sprite>("bronze_totem");
            trophyParticle.Play();

        }

        if (GameObject.Find("GameManager").GetComponent<GameManager>().points >= 20)
        {
            trophy.SetActive(true);
            //pokazi pehar
            trophy.GetComponent<Image>().sprite = Resources.Load<Sprite>("silver_totem");
            trophyParticle.Play();

        }

        if (GameObject.Find("GameManager").GetComponent<GameManager>().points >= 40)
        {
            trophy.SetActive(true);
            //pokazi pehar
            trophy.GetComponent<Image>().sprite = Resources.Load<Sprite>("gold_totem");
            trophyParticle.Play();

        }
        if (GameObject.Find("GameManager").GetComponent<GameManager>().points >= 60)
        {
            trophy.SetActive(true);
            //pokazi pehar
            trophy.GetComponent<Image>().sprite = Resources.Load<Sprite>("platinum_totem");
            trophyParticle.Play();
                
        }
        if (GameObject.Find("GameManager").GetComponent<GameManager>().points >= 100)
        {
            trophy.SetActive(true);
            //pokazi pehar
            trophy.GetComponent<Image>().sprite = Resources.Load<Sprite>("carbone_totem");
            trophyParticle.Play();         
        }


    }

    public void OnSumUp()
    {
        tokenManager.SaveTokens();
    }

    /// <summary>
    /// The price uses the count OnShowDialog has already raised. gameState becomes Game at once,
    /// but ContinueLevel, and so the revive, waits for the one-second slide to end.
    /// </summary>
    public void OnRevive()
    {

        if (tokenManager.totalTokenQuantity >= numberOfRevives * 50)
        {
            blackBack.GetComponent<Image>().DOFade(0f, 2f);
            tokenManager.RemoveTokens(numberOfRevives * 50);
            tokenManager.SaveTokens();
            dialogScore.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 1000), 1, false).OnComplete(ContinueLevel);
            gameManager.gameState = GameManager.GameState.Game;
        }
        else
        {
            // Not enough tokens: the shop opens; no tokens are taken.
            OpenShop();
        }

        
    }
    public void OpenShop()
    {
        gameManager.gameState = GameManager.GameState.Shop;
        ShowShop();
    }

    /// <summary>
    /// numberOfRevives is raised before the price text and RefreshReviveButton read it, so both
    /// show the same new price. The leaderboard gets the stored best score rather than this run's
    /// points; GameManager keeps BestScore current on every point.
    /// </summary>
    public void OnShowDialog()
    {
        gameManager.gameState = GameManager.GameState.Retry;
        numberOfRevives++;
        OnSumUp();
        retryPrice.GetComponent<Text>().text = (numberOfRevives * 50).ToString();
        RefreshReviveButton();
        scoreText.GetComponent<Text>().text = GameObject.Find("GameManager").GetComponent<GameManager>().points.ToString();
        int bestScore = PlayerPrefs.GetInt("BestScore");

        blackBack.GetComponent<Image>().DOFade(0.6f, 2f);
        dialogScore.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 30), 1, false).OnComplete(OnShowScore);

        if (SocialManager.instance.isLogedIn)
        {
            Social.Active.ReportScore(bestScore, DashFleetID.leaderboard_dash_fleet, (bool success) =>
            {
                Debug.Log(success ? "Reported score to leaderboard successfully" : "Failed to report score");
            });
        }

    }
    /// <summary>
    /// After the slide, RestartLevel's broadcast makes GameManager zero points and reload the level
    /// scene.
    /// </summary>
    public void OnHideDialog()
    {
        gameManager.gameState = GameManager.GameState.Game;
        blackBack.GetComponent<Image>().DOFade(0f, 2f);
        dialogScore.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 1300), 1, false).OnComplete(RestartLevel);
    }
    
    /// <summary>
    /// The two conditions are complementary, so exactly one applies: red-orange when the player
    /// cannot afford the price, green when they can.
    /// </summary>
    public void RefreshReviveButton()
    {
        if (tokenManager.totalTokenQuantity < numberOfRevives * 50)
        {
            reviveButton.GetComponent<Image>().color = new Color(1, 0.25f, 0f);
        }
        if (tokenManager.totalTokenQuantity >= numberOfRevives * 50)
        {
            reviveButton.GetComponent<Image>().color = new Color32(102, 210, 0, 255);
        }
    }

    void ContinueLevel()
    {
        Messenger.Broadcast("revive bird");
    }
    

    public void RestartLevel()
    {
        Messenger.Broadcast("restart level");
    }

    /// <summary>
    /// Turning on raycastTarget lets the dimmed backdrop catch pointer clicks while the shop is
    /// shown; HideShop reverses both the slide and this setting.
    /// </summary>
    public void ShowShop()
    {
        shopPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 0), 1, false);
        blackBack.GetComponent<Image>().DOFade(0.6f, 2f);
        blackBack.GetComponent<Image>().raycastTarget = true;
    }
    public void HideShop()
    {
        shopPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-1500, 0), 1, false);
        blackBack.GetComponent<Image>().DOFade(0f, 2f);
        blackBack.GetComponent<Image>().raycastTarget = false;
    }

    /// <summary>
    /// timeScale is reset first, because OnAddPoint can raise it as high as 1.5.
    /// </summary>
    public void OnLoadMMenu()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("mainmenu");
    }

    void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }
}

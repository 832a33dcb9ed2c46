/*
 * Slides this pause dialog in and out with DOTween and switches the shared GameManager state and
 * Time.timeScale; showing works only from Game state, and time freezes only once the slide-in
 * completes, because tweens run on scaled time.
 */
using UnityEngine;
using DG.Tweening;

public class DialogManagerPause : MonoBehaviour
{
    public GameManager gameManager; 
    private void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
    private void Update()
    {
    }

    public void OnHideDialog()
    {
        
        gameManager.gameState = GameManager.GameState.Game;
        // Time must run again before the slide-out, or the tween would stay frozen.
        Time.timeScale = 1;
        gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 1000), 1f, false);
    }
    public void OnShowDialog()
    {
        if (gameManager.gameState == GameManager.GameState.Game)
        {
            gameManager.gameState = GameManager.GameState.Pause;
            gameObject.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 0), 0.5f, false).OnComplete(PauseGame);
        }
    }

    public void OnLoadMMenu()
    {
        
        // timeScale persists across scene loads, so it is reset first.
        Time.timeScale = 1f;
        Application.LoadLevel("mainmenu");

       
    }

    public void PauseGame()
    {
       
        // A resume before the slide finished has already set the state back to Game.
        if (gameManager.gameState == GameManager.GameState.Pause)
            Time.timeScale = 0f;
    }

}

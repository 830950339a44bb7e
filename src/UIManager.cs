/*
 * Holds the in-game UI objects and shows or hides them on request. While updateProgressBar is on,
 * each Update fills the progress bar from the player's x.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject inGameCanvas;
    public GameObject pauseButton;
    public GameObject skipButton;
    public GameObject endGame;
    public Image leftArrowImg;
    public Image rightArrowImg;
    public Image progressBar;
    public TextMeshProUGUI levelClearedText;
    public bool updateProgressBar;

    void Update()
    {
        var player = PlayerController.player;
        // When there is no player, or the bar was reset to full, the fill is left as it is.
        if (!updateProgressBar || player == null) return;
        // Progress is the player's x between its starting point and the finish line.
        progressBar.fillAmount = Mathf.InverseLerp(player.startingPos.x, player.finishLine.transform.position.x, player._t.position.x);
    }

    public void ShowSkipButton()
    {
        skipButton.SetActive(true);
    }

    public void HideSkipButton()
    {
        skipButton.SetActive(false);
    }

    public void ResetProgressBar(bool full)
    {
        progressBar.fillAmount = full ? 1 : 0;
        // A full bar stops Update from refilling it; an empty bar restarts tracking.
        updateProgressBar = !full;
    }

    public void ShowEndGame()
    {
        endGame.SetActive(true);
    }

    /// <summary>
    /// The end-game button.
    /// </summary>
    public void NextLevel()
    {
        // Both are hidden before the load, so the next level starts without them.
        levelClearedText.gameObject.SetActive(false);
        endGame.SetActive(false);
        GameManager.Instance.levelManager.NextLevel();
    }
}

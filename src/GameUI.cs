/*
 * Runs the in-game HUD and the pause screen. It shows the score and a level bar built from
 * Var.score, and it switches between the gameplay and pause panels based on GameLogic.gameState.
 * PauseGame and UnpauseGame change the state and swap panels through Refresh. They also set new
 * targets for the progress widget and the gray filter, and they stop or restart time through
 * PauseMenu. Update then eases the filter values and the widget's scale and position toward those
 * targets with unscaled time, so the easing keeps running while Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameUI : MonoBehaviour
{
    [SerializeField] private TMP_Text scoreText;
    [SerializeField] private TMP_Text sliderText;
    [SerializeField] private Slider levelSlider;
    [SerializeField] private GameObject gameUI;
    [SerializeField] private GameObject pauseUI;
    [SerializeField] private GameObject progress;
    [SerializeField] private GameObject progressScore;
    [SerializeField] private TMP_Text progressScoreText;

    [SerializeField] private float progressPauseLerpSpeed;
    [SerializeField] private float progressPauseScale;
    [SerializeField] private float progressPauseAddY;

    [SerializeField] private Material grayFilterMaterial;
    [SerializeField] private float grayValueSpeed;
    /// <summary>
    /// The current filter values start at 1 and are eased toward the targets. Pausing aims them at
    /// 0 gray and 0.3 alpha, and unpausing aims them back at 1.
    /// </summary>
    private float grayValue = 1f;
    private float targetGrayValue = 1f;
    private float alphaValue = 1f;
    private float targetAlphaValue = 1f;

    [SerializeField] private ScoreScale scoreScale;
    [SerializeField] private LevelScale levelScale;

    private PauseMenu pauseMenu;

    /// <summary>
    /// This is the state in force before pausing. UnpauseGame restores it, so a GamePlayStreak
    /// state survives a pause.
    /// </summary>
    private GameState prevState;

    /// <summary>
    /// These are captured once in Start. The pause targets are derived from them, and unpausing
    /// restores them.
    /// </summary>
    private Vector3 progressDefaultScale;
    private Vector3 progressDefaultPos;
    private Vector3 progressTargetScale;
    private Vector3 progressTargetPos;

    private void Awake()
    {
        The.gameUI = this;
    }
    private void Start()
    {
        pauseMenu = pauseUI.GetComponent<PauseMenu>();

        progressDefaultPos = progress.transform.localPosition;
        progressTargetPos = progressDefaultPos;
        progressDefaultScale = progress.transform.localScale;
        progressTargetScale = progressDefaultScale;

        UpdateScore();
        Refresh();
    }

    private void Update()
    {
        // Escape pauses only from GamePlay or GamePlayStreak and unpauses only from Pause. Any
        // other state ignores the key.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(GameLogic.gameState == GameState.GamePlay || GameLogic.gameState == GameState.GamePlayStreak)
                PauseGame();
            else if(GameLogic.gameState == GameState.Pause)
                UnpauseGame();
        }

        // Lerping by unscaled delta times speed moves a fixed share of the remaining gap each
        // frame. For example, at speed 5 and 0.02 s per frame it closes a tenth of the gap.
        grayValue = Mathf.Lerp(grayValue, targetGrayValue, Time.unscaledDeltaTime * grayValueSpeed);
        grayFilterMaterial.SetFloat("_GrayValue", grayValue);
        alphaValue = Mathf.Lerp(alphaValue, targetAlphaValue, Time.unscaledDeltaTime * grayValueSpeed);
        grayFilterMaterial.SetFloat("_AlphaValue", alphaValue);

        progress.transform.localScale = Vector3.Lerp(progress.transform.localScale, progressTargetScale, Time.unscaledDeltaTime * progressPauseLerpSpeed);
        progress.transform.localPosition = Vector3.Lerp(progress.transform.localPosition, progressTargetPos, Time.unscaledDeltaTime * progressPauseLerpSpeed);
    }

    public void UpdateScore()
    {
        scoreScale.ScalePop(1.3f, 15, 5);
        scoreText.text = Var.score.ToString();
        // The bar shows progress within a ten-point level, and the label shows the level counted
        // from 1. A score of 23 gives 0.3 and level 3.
        levelSlider.value = (Var.score % 10) / 10f;
        sliderText.text = (1 + Var.score / 10).ToString();
        // Zero means the score is a multiple of ten, including 0 when Start calls this method. In
        // that case the level label pops and the level-up sound plays.
        if(levelSlider.value == 0)
        {
            levelScale.SizePop(30, 20, 3);
            AudioManager.instance.PlaySound(AudioManager.instance.levelUpSound);
        }

        progressScoreText.text = Var.score.ToString();
    }

    public void PauseGame()
    {
        prevState = GameLogic.gameState;
        // The state is set before Refresh, which reads it to show the pause panel.
        GameLogic.gameState = GameState.Pause;
        BackgroundColor.instance.UpdateColor();
        BackgroundPattern.instance.UpdateIcon();
        Refresh();

        progressScore.SetActive(true);
        // The target z scale is 0, and the widget rises by progressPauseAddY from its captured
        // position.
        progressTargetScale = new Vector3(progressPauseScale, progressPauseScale, 0f);
        progressTargetPos = new Vector3(progressDefaultPos.x, progressDefaultPos.y + progressPauseAddY, 0f);

        targetAlphaValue = .3f;
        targetGrayValue = 0f;

        AudioManager.instance.ChangeMusicPitch(.7f, 6f);

        // Freezing sets timeScale to 0. The eases in Update still advance because they use
        // unscaled time.
        pauseMenu.FreezeGame();
    }

    public void UnpauseGame()
    {
        GameLogic.gameState = prevState;
        BackgroundColor.instance.UpdateColor();
        BackgroundPattern.instance.UpdateIcon();
        Refresh();

        progressScore.SetActive(false);
        progressTargetScale = progressDefaultScale;
        progressTargetPos = progressDefaultPos;

        targetAlphaValue = 1f;
        targetGrayValue = 1f;

        AudioManager.instance.ChangeMusicPitch(AudioManager.instance.defaultMusicPitch, 10f);

        pauseMenu.UnfreezeGame();
    }

    public void MainMenu()
    {
        GameLogic.gameState = GameState.MainMenu;
        BackgroundColor.instance.UpdateColor();
        BackgroundPattern.instance.UpdateIcon();
        BackgroundPattern.instance.UpdateGradients();

        AudioManager.instance.ChangeMusicPitch(AudioManager.instance.defaultMusicPitch, 10f);

        // Time is restored before loading scene 0 so that the menu does not start frozen.
        pauseMenu.UnfreezeGame();

        UnityEngine.SceneManagement.SceneManager.LoadScene(0); 
    }
    public void Refresh()
    {
        // Gameplay states show the game panel, and any other state shows the pause panel.
        if(GameLogic.gameState == GameState.GamePlay || GameLogic.gameState == GameState.GamePlayStreak)
        {
            pauseUI.SetActive(false);
            gameUI.SetActive(true);
        }
        else
        {
            pauseUI.SetActive(true);
            gameUI.SetActive(false);
        }
    }
}

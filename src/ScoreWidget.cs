/*
 * Shows the current and best score in two UI texts, refreshing both from ScoreManager.Instance
 * whenever a score, start, restart or game-over event fires. The best-score text is hidden once
 * play starts and shown again on restart or when the game-over score is updated.
 */
using Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ScoreWidget : BaseBehaviour
{
    [SerializeField] private Text m_currentScore;
    [SerializeField] private Text m_bestScore;

    protected override void Awake()
    {
        base.Awake();

        // Subscribed as the game screen is made, before the StartPressed that follows it.
        GameEvents.StartPressed += HandleStartPressed;
        GameEvents.Restart += HandleGameRestart;
        GameEvents.AddToScore += HandleAddToScore;
        GameEvents.GameOverScoreUpdated += HandleGameOverScoreUpdated;
    }

    protected override void Start()
    {
        base.Start();

        SetScores();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Removes every handler added in Awake, so events raised after destruction no longer reach
        // this widget's texts.
        GameEvents.StartPressed -= HandleStartPressed;
        GameEvents.Restart -= HandleGameRestart;
        GameEvents.AddToScore -= HandleAddToScore;
        GameEvents.GameOverScoreUpdated -= HandleGameOverScoreUpdated;
        
    }

    void HandleStartPressed()
    {
        SetScores();
        // The best score stays hidden during play and reappears through the restart and game-over
        // handlers below.
        m_bestScore.gameObject.SetActive(false);
    }
    
    private void HandleGameOverScoreUpdated()
    {
        SetScores();
        m_bestScore.gameObject.SetActive(true);
    }

    private void HandleGameRestart(bool value)
    {
        SetScores();
        m_bestScore.gameObject.SetActive(true);
    }
    private void SetScores()
    {
        // Reads ScoreManager.Instance each time, so the texts show whatever the manager currently
        // holds, including the values it loaded from save data in its Awake.
        m_bestScore.text = ScoreManager.Instance.bestScore.ToString();
        m_currentScore.text = ScoreManager.Instance.score.ToString();
    }

    void HandleAddToScore(int value)
    {
        SetScores();
    }
}

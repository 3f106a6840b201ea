/*
 * Keeps the current score and the best score, writing every change to either property through
 * SaveDataManager so both survive between sessions. AddToScore is called for each scoring tap with
 * the current combo. It scales the points by level and combo, rounds them up and announces the
 * increase through GameEvents. On Restart the best score is raised if beaten and the high-score
 * flag is set. The score is zeroed only when the player died.
 */
using Core.Audio;
using Core.Utils;
using UnityEngine;

/// <summary>
/// Handles the scoring ingame
/// </summary>
public class ScoreManager : MonoSingleton<ScoreManager>
{
    private const string BEST_SCORE = "best_score";

    /// <summary>
    /// Score of the current game
    /// </summary>
    private int m_score;

    /// <summary> Gets or sets the score of the current game </summary>
    public int score
    {
        get { return m_score; }
        set
        {
            m_score = value;
            SaveDataManager.SetInt("SCORE", value);
        }
    }

    /// <summary>
    /// the best score you got so far
    /// </summary>
    private int m_bestScore;

    /// <summary> Gets or sets the best score you got so far </summary>
    public int bestScore
    {
        get { return m_bestScore; }
        set
        {
            m_bestScore = value;
            SaveDataManager.SetInt("HIGH_SCORE", value);
        }
    }

    private bool m_wasLastScoreHighScore = false;
    private int m_tapsThisRun = 0;
    private int m_numberOfCombos = 0;
    private int m_scoreThisLevel = 0;

    private bool m_awardNoComboMission = true;

    protected override void Awake()
    {
        base.Awake();
        // The best score goes straight into the field, so loading it writes nothing back. The
        // score goes through the property, which stores it again under the same key.
        m_bestScore = SaveDataManager.GetInt("HIGH_SCORE", 0);
        score = SaveDataManager.GetInt("SCORE", 0);
    }

    protected override void Init()
    {
        GameEvents.Restart += HandleReset;
        GameEvents.LevelComplete += HandleLevelComplete;
    }

    private float GetLevelMult()
    {
        // The multiplier is level plus one, so level 0 with a levelMultiplier of 1.5 gives 1.5.
        // Without score settings it stays plain level plus one.
        float value = (MonoSingleton<LevelManager>.Instance.GetLevel()+ 1);
        var gameSettings = HoopSmashGameSettingsManager.Instance.GetGameSettings();
       
        
        if (gameSettings != null && 
            gameSettings.gameplaySettings != null && 
            gameSettings.gameplaySettings.scoreSettings != null)
        {
            value *= gameSettings.gameplaySettings.scoreSettings.levelMultiplier;
        }

        return value;
    }

    public int GetAndResetNumberOfCombos()
    {
        return PrimitiveUtils.GetAndReset(ref m_numberOfCombos);
    }

    public void AddToScore(int combo)
    {
        m_tapsThisRun++;
        float levelMult = GetLevelMult();
        float increase;
        if (combo > 1)
        {
            // A combo pays a triangular sum (see CalcScore), and any combo also cancels the
            // no-combo mission for this run.
            increase = CalcScore(levelMult, combo);

            m_awardNoComboMission = false;
            m_numberOfCombos++;
        }
        else
        {
            increase = levelMult;
        }

        // Rounded up, so a multiplier of 1.5 still adds 2 points.
        int actualIncrease = Mathf.CeilToInt(increase);
        score += actualIncrease;
        m_scoreThisLevel += actualIncrease;

        GameEvents.SendAddToScoreEvent(actualIncrease);
    }

    public int GetAndResetScoreThisLevel()
    {
        return PrimitiveUtils.GetAndReset(ref m_scoreThisLevel);
    }

    private void HandleReset(bool playerDied)
    {
        // The best score is raised before IsHighscore runs, so a new record compares equal and
        // counts as a high score.
        if (score > bestScore)
        {
            bestScore = score;
        }
        
        m_tapsThisRun = 0;
        m_awardNoComboMission = true;

        m_wasLastScoreHighScore = IsHighscore();

        // Without a death the score carries into the next run.
        if (playerDied)
        {
            score = 0;
        }

        GameEvents.SendGameOverScoreUpdated();
    }

    private void HandleLevelComplete()
    {

    }

    private bool IsHighscore()
    {
        return score > 0 &&
               m_bestScore > 0 &&
               score >= m_bestScore;
    }

    public bool WasThatGameAHighScore()
    {
        return PrimitiveUtils.GetAndReset(ref m_wasLastScoreHighScore);
    }

    private float CalcScore(float level, int combo)
    {
        float sum = 0;

        // Adds level times each value from combo down to 1, which is level*combo*(combo+1)/2;
        // combo 3 at level 2 gives 6+4+2 = 12.
        for (int i = combo; i > 0; i--)
        {
            sum += level * i;
        }
        return sum;
    }
}

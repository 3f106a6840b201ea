/*
 * Shows either the current or the best score from ScoreManager in a Text. It refreshes in Awake
 * and again on each score-added or restart event, and it unsubscribes from both events when
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using Core.Utils;

public class ScoreDisplayer : BaseBehaviour {

	[SerializeField] private Text m_text;
	[SerializeField] protected bool m_isBestScore;
    [SerializeField] private string m_formatString;

	protected override void Awake() {
		base.Awake ();
		UpdateAmount ();
		GameEvents.AddToScore += HandleAddToScore;
		GameEvents.Restart += HandleRestart;
	}

	protected override void OnDestroy() {
		base.OnDestroy ();
		GameEvents.AddToScore -= HandleAddToScore;
		GameEvents.Restart -= HandleRestart;
	}

	protected void UpdateAmount() {
		int score = (!m_isBestScore) ? MonoSingleton<ScoreManager>.Instance.score : MonoSingleton<ScoreManager>.Instance.bestScore;
        // A format string such as "Best: {0}" with 42 gives "Best: 42"; when the string is empty,
        // the bare number is shown.
        m_text.text = !string.IsNullOrEmpty(m_formatString) ? string.Format(m_formatString, score) : score.ToString();
    }

	protected void HandleRestart (bool playerDied)
	{
		UpdateAmount ();
	}

	void HandleAddToScore (int amount)
	{
		UpdateAmount ();
	}
}

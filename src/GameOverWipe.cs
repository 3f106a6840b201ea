/*
 * Plays a wipe-in animation as soon as it is created, then removes itself in one of two ways:
 * Restart destroys it at once, and ContinueOneLastChance first plays the wipe-out clip and
 * destroys it when that clip finishes.
 */
using Core.Utils;
using UnityEngine;

public class GameOverWipe : BaseBehaviour {

    private const string ANIM_GAMEOVERWIPE = "GameOverWipe";
    private const string ANIM_DEFAULT = "Default";
    private const string ANIM_GAMEOVERWIPEOUT = "GameOverWipeOut";
    private const string ANIM_GAMEOVERWIPEGAMEOVER = "GameOverWipeGameOver";

    [SerializeField]
    private UI.UIAnimator m_uiAnimator;

    protected override void Awake() {
        base.Awake();

        // Handlers are added here and removed in OnDestroy, so the static events never call back
        // into a destroyed wipe.
        GameEvents.Restart += HandleRestart;
        GameEvents.ContinueOneLastChance += HandleContinueOneLastChance;

        // With no last chance left the game-over variant of the wipe-in plays.
        if (GameOverUI.IsOneLastChanceAvailable() == false) {
            m_uiAnimator.PlayAnimation(ANIM_GAMEOVERWIPEGAMEOVER);
        }
        else {
            m_uiAnimator.PlayAnimation(ANIM_GAMEOVERWIPE);
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        GameEvents.Restart -= HandleRestart;
        GameEvents.ContinueOneLastChance -= HandleContinueOneLastChance;
    }

    private void HandleRestart(bool playerDied) {
        Destroy(gameObject);
    }

    private void HandleContinueOneLastChance() {
        // Destruction waits for this callback so the wipe-out can play to its end.
        m_uiAnimator.PlayAnimation(ANIM_GAMEOVERWIPEOUT, FinishedWipeOut);
    }

    private void FinishedWipeOut() {
        Destroy(gameObject);
    }
}

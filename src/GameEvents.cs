/*
 * Gives the game one static hub of notifications: each one is a static event paired with a Send
 * method that invokes it only when at least one handler is subscribed. Producers call a Send
 * method and listeners add or remove handlers on the static event, so neither side holds a
 * reference to the other. Because the events are static, subscriptions outlive any single object.
 * Handlers run synchronously on the calling thread, in the order they were added.
 */
using UnityEngine;


/// <summary>
/// The game events manager is a very basic singleton class, that sends out relavent events accross the game for
/// certain game events - more events can be added at anytime but please go via this class to make it as 
/// it simplifies the process of finding all subscribing invokers - it's not doing anything overly complex 
/// note** this is not thread safe code! Only primarily use on the main thread
/// </summary>
public class GameEvents : MonoBehaviour
{
    /// <summary>
    /// These delegate types fix the handler signatures, so a handler must match its event's
    /// delegate exactly; for example, a Restart handler takes one bool.
    /// </summary>
    public delegate void BasicDelegate();
    public delegate void RingSmashedDelegate(Ring ring, bool awardPoints);
    public delegate void BoolDelegate(bool value);
    public delegate void FloatDelegate(float value);
    public delegate void IntDelegate(int value);


    /// <summary>
    /// Each event stays null until its first handler is added and becomes null again when its last
    /// handler is removed. That is why every Send method checks before invoking, since invoking a
    /// null event would throw NullReferenceException.
    /// </summary>
    public static event BasicDelegate SmashStarted;
    /// <summary>
    /// If a handler throws, the exception reaches the Send caller and handlers later in the list do
    /// not run.
    /// </summary>
    public static void SendSmashStartedEvent()
    {
        if (SmashStarted != null)
        {
            SmashStarted();
        }
    }

    public static event BasicDelegate SmashEnded;
    public static void SendSmashEndedEvent()
    {
        if (SmashEnded != null)
        {
            SmashEnded();
        }
    }

    public static event BasicDelegate HitFinish;
    public static void SendHitFinishEvent()
    {
        if (HitFinish != null)
        {
            HitFinish();
        }
    }

    public static event RingSmashedDelegate RingSmashed;
    /// <summary>
    /// The ring and the flag are passed through unchanged, and each handler decides what to do with
    /// awardPoints.
    /// </summary>
    public static void SendRingSmashedEvent(Ring ring, bool awardPoints)
    {
        if (RingSmashed != null)
        {
            RingSmashed(ring, awardPoints);
        }
    }

    public static event BasicDelegate GameStarted;
    public static void SendGameStartedEvent()
    {
        if (GameStarted != null)
        {
            GameStarted();
        }
    }

    public static event BasicDelegate GameOverScoreUpdated;
    public static void SendGameOverScoreUpdated()
    {
        if (GameOverScoreUpdated != null)
        {
            GameOverScoreUpdated();
        }
    }

    public static event BasicDelegate StartPressed;
    public static void SendStartPressed()
    {
        if (StartPressed != null)
        {
            StartPressed();
        }
    }

    public static event BasicDelegate GameOver;
    public static void SendGameOverEvent()
    {
        if (GameOver != null)
        {
            GameOver();
        }
    }

    public static event BasicDelegate PlayerSmashed;
    public static void SendPlayerSmashedEvent()
    {
        if (PlayerSmashed != null)
        {
            PlayerSmashed();
        }
    }

    public static event BoolDelegate Restart;
    /// <summary>
    /// Handlers receive the value as playerDied; GameOverWipe ignores it and destroys itself either
    /// way.
    /// </summary>
    public static void SendRestartEvent(bool playerDied)
    {
        if (Restart != null)
        {
            Restart(playerDied);
        }
    }

    public static event BasicDelegate ContinueOneLastChance;
    public static void SendContinueOneLastChanceEvent()
    {
        if (ContinueOneLastChance != null)
        {
            ContinueOneLastChance();
        }
    }
    
    public static event BasicDelegate LevelComplete;
    public static void SendLevelCompleteEvent()
    {
        if (LevelComplete != null)
        {
            LevelComplete();
        }
    }

    /// <summary>
    /// The amount is forwarded as given, with no check for zero or negative values.
    /// </summary>
    public static event IntDelegate AddToScore;
    public static void SendAddToScoreEvent(int amount)
    {
        if (AddToScore != null)
        {
            AddToScore(amount);
        }
    }

    public static event BasicDelegate ShieldActivated;
    /// <summary>
    /// This method raises ShieldActivated despite its different name; GameScreen calls it from
    /// UseShield after saving that a shield has been used.
    /// </summary>
    public static void SendActivateShieldEvent()
    {
        if (ShieldActivated != null)
        {
            ShieldActivated();
        }
    }

    public static event BasicDelegate FTUEComplete;
    public static void SendFTUECompleteEvent()
    {
        if (FTUEComplete != null)
        {
            FTUEComplete();
        }
    }

    public static event BasicDelegate CustomiseScreenOpened;
    public static void SendCustomiseScreenOpened() {
        if(CustomiseScreenOpened != null) {
            CustomiseScreenOpened();
        }
    }

    public static event BasicDelegate CustomiseScreenClosed;
    public static void SendCustomiseScreenClosed() {
        if(CustomiseScreenClosed != null) {
            CustomiseScreenClosed();
        }
    }
}

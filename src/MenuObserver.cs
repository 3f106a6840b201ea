/*
 * Keeps a registry of observers, each with interests in triggers, and notifies an observer when a
 * trigger fires with a value that meets one of its interests. FireTrigger stores the latest value
 * of each trigger type in m_firedTriggers and runs CheckTrigger against every registered observer.
 * RegisterInterests replays those stored values to a new observer, so a fire that happened before
 * registration still reaches it. An interest tied to a screen other than the current one is queued
 * as a waiting entry, and SetCurrentScreen delivers it once that screen becomes current. Init
 * fires the sessions-since-update trigger at startup.
 */
using System;
using System.Collections.Generic;
using Core.Utils;

public class MenuObserver
    : MonoSingleton<MenuObserver>
{
    #region Types

    public interface IDelegate
    {
        // This  is how the observers are able to receive data!
        // It should be a complete chunk of data that can communicate all data required.
        void Notify( object data );
    }

    /// <summary>
    /// Each value below NUM_TRIGGERS indexes a slot in m_firedTriggers. NUM_TRIGGERS sizes that
    /// array and ends the string lookup loop, and NONE is what unknown names map to.
    /// </summary>
    public enum Triggers
    {
        NONE,

        SESSIONS_SINCE_UPDATE,
        TIMES_HIGHSCORE_BEATEN,
        SESSIONS_SINCE_RATING_NOT_NOW,
        COMPLETED_CHALLENGE,

        NUM_TRIGGERS
    }

    public class Trigger
    {
        public Triggers             trigger;            // Type of trigger
        public Operator             operation;          // Can we run this trigger on equality, greater, less, etc.
        /// <summary>
        /// Left at -1 in an interest, this matches any fired value of the same trigger type,
        /// whatever the operation.
        /// </summary>
        public float                value       = -1;   // The parameter of the operation
    }

    public class Interest
    {
        /// <summary>
        /// ScreenID.NONE means notify on whichever screen is current. Any other screen defers
        /// delivery until SetCurrentScreen reaches it.
        /// </summary>
        public ScreenID             screen;         // If we want specificity, then just supply the screen here
        public object               data;           // This is the data that will be passed to the interest subscriber
        public Trigger              trigger     = new Trigger();    // Trigger if met then the Interest subscriber will be notified
    }

    public class Observer
    {
        public string               name;            // For debug
        public IDelegate            observerInterface;
        public Interest[]           interests;       // Interests of this observer
    }

    #endregion

    #region Members

    /// <summary>
    /// GetScreenFromString compares only ScreenID values 0 through 11, so the names of later values
    /// map to NONE.
    /// </summary>
    private const int               SCREEN_COUNT                    = 12;
    private const string            SESSIONS_SINCE_UPDATE_KEY       = "sessions_since_update";
    public List<Observer>           m_observers                     = new List<Observer>();
    /// <summary>
    /// Holds notifications that were deferred because their screen was not current. Each matching
    /// fire adds its own entry, so one observer can be notified several times when it arrives on
    /// that screen.
    /// </summary>
    private List<WaitingObserver>   m_waitingObservers              = new List<WaitingObserver>();
    private ScreenID                m_currentScreen;
    /// <summary>
    /// Has one slot per trigger type, holding the most recent fire or null if that type never
    /// fired. The Trigger object is reused, so only the latest value survives.
    /// </summary>
    private Trigger[] m_firedTriggers = new Trigger[(int)Triggers.NUM_TRIGGERS];

    private class WaitingObserver
    {
        public string             name; // For debug
        public IDelegate          observerInterface;
        public object             data;
        public ScreenID           screen;
    }

    #endregion  // Members

    #region MonoSingleton

    public MenuObserver()
    {
    }

    /// <summary>
    /// Example: a stored count of 4 on the same version becomes 5, which is fired and saved. After
    /// an update the count restarts at 0 and 1 is fired. Observers that register later still
    /// receive it through the replay in RegisterInterests.
    /// </summary>
    protected override void Init()
    {
        // Track how many sessions run since a new version was installed
        int sessionsSinceUpdate = UnityEngine.PlayerPrefs.GetInt(SESSIONS_SINCE_UPDATE_KEY, 0);

        if (MonoSingleton<Core.UseStatsManager>.Instance.IsNewVersion)
        {
            sessionsSinceUpdate = 0;
        }

        sessionsSinceUpdate++;

        FireTrigger(Triggers.SESSIONS_SINCE_UPDATE, sessionsSinceUpdate);
        UnityEngine.PlayerPrefs.SetInt(SESSIONS_SINCE_UPDATE_KEY, sessionsSinceUpdate);
    }

    #endregion  // MonoSingleton

    #region Static Methods

    /// <summary>
    /// Matches the enum name exactly and is case-sensitive. NUM_TRIGGERS is never returned because
    /// the loop stops before it, and a null or unmatched string gives NONE.
    /// </summary>
    public static Triggers GetTriggerFromString( string triggerString )
    {
        for( int i = 0; i < (int)Triggers.NUM_TRIGGERS; ++i )
        {
            Triggers trigger = (Triggers)i;
            if( trigger.ToString() == triggerString )
                return trigger;
        }

        return Triggers.NONE;
    }

    public static ScreenID GetScreenFromString( string screenString )
    {

        if (!string.IsNullOrEmpty(screenString))
        {
            for (int i = 0; i < SCREEN_COUNT; ++i)
            {
                ScreenID screen = (ScreenID)i;
                if (screen.ToString() == screenString)
                    return screen;
            }
        }

        return ScreenID.NONE;
    }

    /// <summary>
    /// Any other string, including null or "&lt;=", falls back to EQUAL.
    /// </summary>
    public static Operator GetOperatorFromString(string operatorString)
    {
        switch (operatorString)
        {
            case "==":  return Operator.EQUAL;
            case "<":   return Operator.LESSTHAN;
            case ">":   return Operator.GREATER;
        }

        return Operator.EQUAL;
    }

    /// <summary>
    /// With the default value of -1, the interest fires on every fire of its trigger, whatever the
    /// operator. The data object is passed unchanged to Notify.
    /// </summary>
    public static Interest GenerateInterest(ScreenID screen, 
                                            Triggers trigger, 
                                            Operator operation = Operator.EQUAL, 
                                            int value = -1,
                                            object data = null)
    {
        return new MenuObserver.Interest()
        {
            screen = screen,
            data = data,
            trigger = new MenuObserver.Trigger()
            {
                trigger = trigger,
                operation = operation,
                value = value
            }
        };
    }
    #endregion  // Static Methods

    #region Methods

    /// <summary>
    /// Observers are identified by their IDelegate reference. A repeat registration only swaps in
    /// the new interests and returns, so stored fires are not checked against them. A new observer
    /// is added and checked at once against every trigger fired so far.
    /// </summary>
    public void RegisterInterests( Observer observer )
    {

        Observer existingObserver = m_observers.Find(item => item.observerInterface == observer.observerInterface);

        if (existingObserver != null)
        {
            existingObserver.interests = observer.interests;
            return;
        }

        m_observers.Add( observer );

        // Need to perform a check immediately in case the trigger was already fired, since some triggers might not be
        // checked again.
        for (int j = 0; j < m_firedTriggers.Length; ++j )
        {
            Trigger trigger = m_firedTriggers[j];
            if( trigger != null )
                CheckTrigger( trigger, observer );
        }
        
    }

    /// <summary>
    /// Removes only the registry entry. Waiting entries already queued for this delegate stay in
    /// m_waitingObservers and can still be delivered by SetCurrentScreen.
    /// </summary>
    public void RemoveObserver( IDelegate observerInterface )
    {
        Observer existingObserver = m_observers.Find(item => item.observerInterface == observerInterface);

        if (existingObserver != null)
        {
           m_observers.Remove(existingObserver);
        }
    }

    /// <summary>
    /// Delivers every waiting entry whose screen equals the new one, in the order they were queued,
    /// then drops only those. Entries for other screens stay queued.
    /// </summary>
    public void SetCurrentScreen( ScreenID screenID )
    {
        m_currentScreen = screenID;

        // Do we have any waiting observers that we can add
        List<WaitingObserver> removeObserver = new List<WaitingObserver>();

        if( m_waitingObservers.Count > 0 )
        {
            for( int i = 0; i < m_waitingObservers.Count; ++i )
            {
                WaitingObserver observer = m_waitingObservers[i];
                if( observer.screen == screenID )
                {
                    observer.observerInterface.Notify( observer.data );
                    removeObserver.Add( observer );
                }
            }
        }

        // Remove any waiting observers that were added
        for( int i = 0; i < removeObserver.Count; ++i )
        {
            m_waitingObservers.Remove( removeObserver[i] );
        }

    }

    /// <summary>
    /// Creates the slot on the first fire and afterwards only overwrites its value, then checks
    /// every observer. Example: firing TIMES_HIGHSCORE_BEATEN with 3 and then 4 leaves 4 in the
    /// slot, and each fire is checked separately.
    /// </summary>
    public void FireTrigger( Triggers trigger, float value = -1 )
    {
        Trigger firedTrigger;

        if (m_firedTriggers[(int)trigger] == null)
        {
            firedTrigger = new Trigger();
            firedTrigger.trigger = trigger;
            firedTrigger.value = value;
            m_firedTriggers[(int)trigger] = firedTrigger;
        }
        else
        {
            firedTrigger = m_firedTriggers[(int)trigger]; ;
            firedTrigger.value = value;
        }

        for (int i = 0; i < m_observers.Count; ++i)
        {
            Observer observer = m_observers[i];

            CheckTrigger(firedTrigger, observer);
        }
    }

    /// <summary>
    /// Notifies once for each matching interest, so an observer with two matching interests is
    /// notified twice for one fire.
    /// </summary>
    public void CheckTrigger( Trigger firedTrigger, Observer observer )
    {
        int interestLength = observer.interests.Length;
        for( int j = 0; j < interestLength; ++j )
        {
            Interest interest = observer.interests[j];
            Trigger trigger = interest.trigger;
            bool operationTrue = false;

            // The comparison is worked out for every interest before the trigger type is checked.
            // An operation with no case here leaves it false, so such an interest matches only
            // when its value is -1.
            switch( trigger.operation )
            {
                case Operator.EQUAL:
                    operationTrue = trigger.value == firedTrigger.value;
                    break;
                case Operator.GREATER:
                    operationTrue = firedTrigger.value > trigger.value;
                    break;
                case Operator.LESSTHAN:
                    operationTrue = firedTrigger.value < trigger.value;
                    break;
            }

            // Example: an interest of GREATER 3 on COMPLETED_CHALLENGE matches a fire of 5 but not
            // a fire of 3. EQUAL 3 matches only 3, and a value of -1 matches any fire.
            if( trigger.trigger == firedTrigger.trigger &&
                ( operationTrue || trigger.value == -1f ))
            {
                // Is this dependent on a screen?
                if( interest.screen == ScreenID.NONE || 
                    m_currentScreen == interest.screen )
                {
                    observer.observerInterface.Notify( interest.data );
                }
                else
                {
                    // Copies the name, screen, delegate and data at this moment, so later changes
                    // to the observer's interests do not alter a queued delivery.
                    WaitingObserver waitingObserver    = new WaitingObserver();
                    waitingObserver.name                = observer.name;
                    waitingObserver.screen              = interest.screen;
                    waitingObserver.observerInterface   = observer.observerInterface;
                    waitingObserver.data                = interest.data;
                    m_waitingObservers.Add( waitingObserver );
                }
            }
        }
    }

    #endregion  // Methods

}

using Evrario.Events;
using Evrario;
using UnityEngine;
using Core.Utils;

/// <summary>
/// Swaps the mission widget when a swap is requested or when the completion animation ends.
/// </summary>
public class MissionHandler : BaseBehaviour
{
    MissionWidget           m_widget;

    [SerializeField]
    private bool            m_waitForOutro;

    [SerializeField]
    private Transform       m_overrideParentTransform;

    #region Unity methods

    protected override void Awake()
    {
        base.Awake();
        // Subscribed for the object's whole lifetime and removed in OnDestroy.
        MissionEvents.MissionCompleteAnimationDone += HandleCurrentMissionCompletedAnimationFinished;
        MissionEvents.RequestedSwapMission += HandleSwapMissions;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        MissionEvents.MissionCompleteAnimationDone -= HandleCurrentMissionCompletedAnimationFinished;
        MissionEvents.RequestedSwapMission -= HandleSwapMissions;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Quests that came in before the handler was enabled are shown at once, later ones by the
        // event.
        MissionEvents.QuestSystemInitialized += QuestSystemInitialized;
        Init();
    }

    protected override void OnDisable()
    {
        MissionEvents.QuestSystemInitialized -= QuestSystemInitialized;
        // The widget is destroyed on disable and the reference cleared.
        if (m_widget != null)
        {
            Destroy(m_widget.gameObject);
            m_widget = null;
        }
    }

    #endregion // Unity methods

    #region Members

    void QuestSystemInitialized()
    {
       Init();
    }

    private void Init()
    {
        GetCurrentQuest();
    }

    /// <summary>
    /// Shows the current quest once the quests are in, unless a widget is already shown.
    /// </summary>
    private void GetCurrentQuest()
    {
        if (m_widget == null && QuestSystemEvrario.GetNumQuests() > 0)
        {
            CreateWidget(m_overrideParentTransform == null ? transform : m_overrideParentTransform);
        }
    }

    /// <summary>
    /// Past the last quest the list starts again.
    /// </summary>
    private void CreateWidget(Transform parent)
    {
        int numQuests = QuestSystemEvrario.GetNumQuests();
        int index = ShouldQuestsBeRandom() ? Random.Range(0, numQuests) : GetCurrentMissionIndex() % numQuests;
        LanneVik.Quest quest = QuestSystemEvrario.GetQuest(index);
        QuestSystemEvrario.SetCurrentQuest(quest);
        m_widget = MissionWidget.CreateMissionWidget(parent);
        m_widget.Config(quest);
    }

    #region missions

    public void HandleSwapMissions()
    {
        // The analytic goes out before the swap starts.
        SendSwapMissionAnalytic();
        SwapMission();
    }

    public void HandleCurrentMissionCompletedAnimationFinished()
    {
        SwapMission();
    }

    bool ShouldQuestsBeRandom()
    {
        LanneVik.GameSettings gameSettings = Evrario.GameSettingsManager.Instance.GetGameSettings();

        // False when the settings or their quest settings are missing.
        return (gameSettings != null && gameSettings.questSettings != null && gameSettings.questSettings.shouldQuestsBeRandom);
    }

    int GetCurrentMissionIndex()
    {
        // Saved index defaults to 0.
        int currentQuestIndex = SaveDataManager.GetInt("current_quest_index", 0);
        return currentQuestIndex;
    }

    int IncreaseCurrentMissionIndex()
    {
        int currentQuestIndex = GetCurrentMissionIndex() + 1;
        SaveDataManager.SetInt("current_quest_index", currentQuestIndex);
        return currentQuestIndex;
    }

    private void SwapMission()
    {
        IncreaseCurrentMissionIndex();
        QuestSystemEvrario.ResetCurrentQuestProgress();

        // A disabled handler has no widget; the next one is made when it is enabled again.
        if (m_widget == null)
        {
            return;
        }

        // With m_waitForOutro the next widget is made only after the outro ends; the old widget
        // destroys itself right after that callback. Without an override the handler's own
        // transform is the parent.
        if (m_waitForOutro)
        {
            m_widget.DoOutroAnimation(()=>
            {
                Transform parent = m_overrideParentTransform == null ? transform : m_overrideParentTransform;
                CreateWidget(parent);
            });
        }
        else
        {
            m_widget.DoOutroAnimation();
            Transform parent = m_overrideParentTransform == null ? transform : m_overrideParentTransform;
            CreateWidget(parent);
        }
    }

    private void SendSwapMissionAnalytic()
    {

    }

    #endregion // missions

    #endregion // Members

}

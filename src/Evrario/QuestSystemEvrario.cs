using Core.Debug;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core.Utils;

using EvrarioRequests;
using LanneVik;
using StatusEffects;

namespace Evrario
{
    /// <summary>
    /// Fetches quests and keeps them in the QuestOrder's order, from the cached response and again
    /// from the live one, which also writes out the cache. Counts the current quest's progress from
    /// the game's events and gives its reward once when the goal is reached.
    /// </summary>
    public static class QuestSystemEvrario
    {
        private const string RINGS_SMASHED = "rings_smashed";
        private const string LEVELS_COMPLETED = "levels_completed";
        private const string POINTS_SCORED = "points_scored";
        private const string CURRENT_QUEST_PROGRESS = "current_quest_progress";
        private const string CURRENT_QUEST_ID = "current_quest_id";

        private static List<LanneVik.Quest> s_quests = new List<LanneVik.Quest>();
        private static LanneVik.Quest s_currentQuest;

		#region INTERFACE

        public static void Initialize()
        {
            GameEvents.RingSmashed -= HandleRingSmashed;
            GameEvents.RingSmashed += HandleRingSmashed;
            GameEvents.LevelComplete -= HandleLevelComplete;
            GameEvents.LevelComplete += HandleLevelComplete;
            GameEvents.AddToScore -= HandleAddToScore;
            GameEvents.AddToScore += HandleAddToScore;

			Quests.QuestsOptions options = new Quests.QuestsOptions();
	        
			CacheSearchCriteria questCriteria = new CacheSearchCriteria();
			questCriteria.type = typeof(LanneVik.Quest);
			// Quests are looked up in the cache but left out of the server response, while
			// QuestOrder entries use default criteria.
			questCriteria.includeInServerResponse = false;
			CacheSearchCriteria[] criterion = new CacheSearchCriteria[1] { new CacheSearchCriteria() };
			criterion[0].type = typeof(QuestOrder);

			Quests.GetQuests(options, questCriteria, criterion, GetQuestsErrorCallback, GetQuestsSuccessCallback, GetQuestsCacheCallback);
        }

        public static int GetNumQuests()
        {
            return s_quests.Count;
        }

        public static LanneVik.Quest GetQuest(int index)
        {
            return s_quests[index];
        }

        /// <summary>
        /// The quest on the mission card is the one that the game's events count. The saved count
        /// belongs to the quest that made it, so another quest starts at 0.
        /// </summary>
        public static void SetCurrentQuest(LanneVik.Quest quest)
        {
            s_currentQuest = quest;
            if (SaveDataManager.GetString(CURRENT_QUEST_ID, null) != quest.objectID)
            {
                SaveDataManager.SetString(CURRENT_QUEST_ID, quest.objectID);
                ResetCurrentQuestProgress();
            }
        }

        public static int GetCurrentQuestProgress()
        {
            return SaveDataManager.GetInt(CURRENT_QUEST_PROGRESS, 0);
        }

        /// <summary>
        /// The next quest starts at 0.
        /// </summary>
        public static void ResetCurrentQuestProgress()
        {
            SaveDataManager.SetInt(CURRENT_QUEST_PROGRESS, 0);
        }

        private static void GetQuestsErrorCallback(Hashtable error)
        {

        }

        private static void GetQuestsCacheCallback(ResponseObjectHandler objHandler)
        {
            QuestOrder order = objHandler.GetHelperObject<QuestOrder>();
            // The order object lists the quest keys, and quests are parsed in that order.
            string[] keys = order.questLevelIDs;
            s_quests.Clear();
            for (int i = 0; i < keys.Length; ++i)
            {
                LanneVik.Quest quest = objHandler.GetHit<LanneVik.Quest>(keys[i]);
                ParseServerQuestIntoQuestSystem(quest);
            }
            MissionEvents.SendQuestSystemInitializedEvent();
        }

        private static void GetQuestsSuccessCallback(ResponseObjectHandler objHandler)
        {
            GetQuestsCacheCallback(objHandler);
            MonoSingleton<Server>.Instance.WriteOutCache(false);
        }
#endregion
#region UTIL
        private static void HandleRingSmashed(Ring ring, bool awardPoints)
        {
            if (awardPoints)
            {
                AddProgress(RINGS_SMASHED, 1);
            }
        }

        private static void HandleLevelComplete()
        {
            AddProgress(LEVELS_COMPLETED, 1);
        }

        private static void HandleAddToScore(int amount)
        {
            AddProgress(POINTS_SCORED, amount);
        }

        /// <summary>
        /// A completed quest counts no further, so its reward and the new-mission badge are given once.
        /// </summary>
        private static void AddProgress(string counts, int amount)
        {
            int progress = GetCurrentQuestProgress();
            if (s_currentQuest == null || s_currentQuest.counts != counts || progress >= s_currentQuest.goal)
            {
                return;
            }
            progress += amount;
            SaveDataManager.SetInt(CURRENT_QUEST_PROGRESS, progress);
            if (progress >= s_currentQuest.goal)
            {
                // The XP manager gives the reward, so it must exist to hear it.
                MonoSingleton<Core.XP.XPManager>.Instance.Touch();
                MissionEvents.SendMissionRewardedEventEvent(s_currentQuest.reward);
                SaveDataManager.SetInt("NEW_COMPLETED_MISSIONS_COUNT", SaveDataManager.GetInt("NEW_COMPLETED_MISSIONS_COUNT", 0) + 1);
                SaveDataManager.SetBool("NEW_COMPLETED_MISSIONS", true);
            }
        }

        private static void ParseServerQuestIntoQuestSystem(LanneVik.Quest serverQuest)
        {
            s_quests.Add(serverQuest);
        }
#endregion
    }
}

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
    /// from the live one, which also writes out the cache.
    /// </summary>
    public static class QuestSystemEvrario
    {
        private static List<LanneVik.Quest> s_quests = new List<LanneVik.Quest>();

		#region INTERFACE

        public static void Initialize()
        {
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
        private static void ParseServerQuestIntoQuestSystem(LanneVik.Quest serverQuest)
        {
            s_quests.Add(serverQuest);
        }
#endregion
    }
}

using Core.Debug;
using System.Collections;
using UnityEngine;
using Core.Utils;

using EvrarioRequests;
using LanneVik;
using StatusEffects;

namespace Evrario
{
    /// <summary>
    /// Fetches quests, reading them from the cached response; the live response only writes out the
    /// cache.
    /// </summary>
    public static class QuestSystemEvrario
    {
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

        private static void GetQuestsErrorCallback(Hashtable error)
        {

        }

        private static void GetQuestsCacheCallback(ResponseObjectHandler objHandler)
        {
            QuestOrder order = objHandler.GetHelperObject<QuestOrder>();
            // The order object lists the quest keys, and quests are parsed in that order.
            string[] keys = order.questLevelIDs;
            for (int i = 0; i < keys.Length; ++i)
            {
                LanneVik.Quest quest = objHandler.GetHit<LanneVik.Quest>(keys[i]);
                ParseServerQuestIntoQuestSystem(quest);
            }
        }

        private static void GetQuestsSuccessCallback(ResponseObjectHandler objHandler)
        {
            MonoSingleton<Server>.Instance.WriteOutCache(false);
        }
#endregion
#region UTIL
        private static void ParseServerQuestIntoQuestSystem(LanneVik.Quest serverQuest)
        {
        }
#endregion
    }
}

/*
 * Keeps a local ledger of bank currency and inventory changes until the server confirms them. Each
 * change becomes a numbered Mutation, saved as JSON in PlayerPrefs and filed under its object key
 * in a bank or inventory tree; the amounts are summed into cached values per key. A bank credit
 * may merge into the previous record instead. A debit, enough new records or a timeout allows a
 * send of every pending record in index order. The answer names the last index it applied; records
 * up to it are deleted, and the bank and inventory are replaced from the answer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Core.Utils;
using Core.Debug;
using Evrario.Utils;
using Evrario;
using EvrarioRequests;
using LanneVik;

namespace Evrario
{
    public class MutationHistoryManager : MonoSingleton<MutationHistoryManager>
    {
        public enum ObjectType
        {
            BANK,
            INVENTORY
        };

        /// <summary>
        /// Stored as JSON under one PlayerPrefs key per mutationIndex and sent to the server as is;
        /// JsonUtility writes the enum as its number.
        /// </summary>
        [Serializable]
        public class Mutation
        {
            public int mutationIndex;
            public int amount;
            public string type;
            public string description;
            public MutationHistoryManager.ObjectType objectType;
            public string objectKey;
        }

        /// <summary>
        /// Pending records per object key; created only by LoadMutationTreeFromDisk, so Init must
        /// run before any lookup. Keys remain with empty lists after their records are cleared.
        /// </summary>
        private Dictionary<string, List<Mutation>> m_bankMutationTree;
        /// <summary>
        /// A key absent here has cap 0, which AddMutation treats as no cap.
        /// </summary>
        private Dictionary<string, int> m_bankCapTree = new Dictionary<string, int>();
        private Dictionary<string, List<Mutation>> m_inventoryMutationTree;
        private Dictionary<string, int> m_inventoryCapTree = new Dictionary<string, int>();
        /// <summary>
        /// Cached sums of pending amounts per key, refreshed by CalculateMutation.
        /// </summary>
        private Dictionary<string, int> m_bankMutationValue = new Dictionary<string, int>();
        private Dictionary<string, int> m_inventoryMutationValue = new Dictionary<string, int>();

        private const string MUTATION_INDEX = "transhist_transaction_id";
        private const string LAST_MUTATION_INDEX = "last_transhist_transaction_id";
        /// <summary>
        /// Prefix of the PlayerPrefs entry for each record: index 7 is saved under this prefix
        /// followed by 7.
        /// </summary>
        private const string TRANSACTION = "transhist_transaction_";
        /// <summary>
        /// The record a following bank credit may merge into; it counts only while
        /// m_lastMutationIsValid is true. It is never restored from disk, so the first change after
        /// a restart starts a new record.
        /// </summary>
        private Mutation m_lastMutation;
        private bool m_lastMutationIsValid;

        /// <summary>
        /// Highest index the server has confirmed; records at or below it are removed from disk.
        /// </summary>
        private int m_lastMutationIndexSent;

        /// <summary>
        /// Index for the next new record; any index above m_lastMutationIndexSent and below this
        /// one may still be on disk.
        /// </summary>
        private int m_currentMutationIndex = 1;

        /// <summary>
        /// Epoch milliseconds of the last send attempt with pending data. It stays 0 until one
        /// happens, so until then TimeOut is true and every change allows a send.
        /// </summary>
        private long m_timeStamp;
        private bool m_canSendToServer;
        /// <summary>
        /// Counts each new record since the last allowed send, whatever its sign; merged amounts do
        /// not count.
        /// </summary>
        private int m_positiveMutationCount;

        private int m_timeOutMax;
        private int m_mutationCountMax;

        private const int DEFAULT_TIMEOUT = 10 * 1000;
        private const int DEFAULT_POSITIVE_MUTATIONS_COUNT = 10;
        private const string TYPE_TRANSACTION = "transaction";

        protected override void Init()
        {
            LanneVik.GameSettings gameSettings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();
            // Both limits are raised to at least their defaults: a setting of 5000 ms gives 10000
            // ms, and a count of 3 gives 10.
            m_timeOutMax = Mathf.Max(gameSettings.mutationHistorySettings.defaultTimeOut, DEFAULT_TIMEOUT);
            m_mutationCountMax = Mathf.Max(gameSettings.mutationHistorySettings.defaultPositiveMutationsCount, DEFAULT_POSITIVE_MUTATIONS_COUNT);
            // Loading first lets the forced send post what an earlier run left unconfirmed.
            LoadMutationTreeFromDisk();
            RequestSendToServer(true);
        }

        public int GetBankMutation(string currencyId)
        {
            // Returns the cached sum when there is one; otherwise it computes the sum and caches
            // it.
            Dictionary<string, int> bankMutationValueDic = m_bankMutationValue;
            if (bankMutationValueDic.ContainsKey(currencyId))
            {
                return bankMutationValueDic[currencyId];
            }
            
            return CalculateMutation(currencyId, MutationHistoryManager.ObjectType.BANK);
        }

        public int GetInventoryMutation(string inventoryCode)
        {
            Dictionary<string, int> inventoryMutationValueDic = m_inventoryMutationValue;
            if (inventoryMutationValueDic.ContainsKey(inventoryCode))
            {
                return inventoryMutationValueDic[inventoryCode];
            }

            return CalculateMutation(inventoryCode, MutationHistoryManager.ObjectType.INVENTORY);
        }

        public int CalculateBankMutation(string currencyId)
        {
            return CalculateMutation(currencyId, MutationHistoryManager.ObjectType.BANK);
        }

        public int CalculateInventoryMutation(string inventoryCode)
        {
            return CalculateMutation(inventoryCode, MutationHistoryManager.ObjectType.INVENTORY);
        }

        /// <summary>
        /// Sums only pending records, since confirmed ones are removed: amounts +5 and -2 give 3,
        /// and an unknown key gives 0, which is cached too.
        /// </summary>
        private int CalculateMutation(string objectKey, MutationHistoryManager.ObjectType type)
        {
            Dictionary<string, List<Mutation>> mutationTree = (type == MutationHistoryManager.ObjectType.BANK) ? m_bankMutationTree : m_inventoryMutationTree;
            Dictionary<string, int> mutationValue = (type == MutationHistoryManager.ObjectType.BANK) ? m_bankMutationValue : m_inventoryMutationValue;
            int balance = 0;
            if (mutationTree.ContainsKey(objectKey))
            {
                List<Mutation> mutationArray = mutationTree[objectKey];
                for (int i = 0; i < mutationArray.Count; ++i)
                {
                    balance += mutationArray[i].amount;                  
                }
            }
            if (mutationValue.ContainsKey(objectKey))
            {
                mutationValue[objectKey] = balance;
            }
            else
            {
                mutationValue.Add(objectKey, balance);
            }

            return balance;
        }

        private int GetMutationCap(string objectKey, MutationHistoryManager.ObjectType type)
        {
            Dictionary<string, int> mutationCapTree = (type == MutationHistoryManager.ObjectType.BANK) ? m_bankCapTree : m_inventoryCapTree;
            if (mutationCapTree.ContainsKey(objectKey))
            {
                return mutationCapTree[objectKey];
            }
            return 0;
        }

        private void SetMutationCap(string objectKey, MutationHistoryManager.ObjectType type, int newCap)
        {
            Dictionary<string, int> mutationCapTree = (type == MutationHistoryManager.ObjectType.BANK) ? m_bankCapTree : m_inventoryCapTree;
            if (mutationCapTree.ContainsKey(objectKey))
            {
                mutationCapTree[objectKey] = newCap;
            }
            else
            {
                mutationCapTree.Add(objectKey, newCap);
            }
        }

        /// <summary>
        /// Sums the pending inventory amounts as CalculateMutation does, but neither reads nor
        /// updates the cached value.
        /// </summary>
        public int GetInventoryItemBalance(string code)
        {
            int balance = 0;
            if (m_inventoryMutationTree.ContainsKey(code))
            {
                List<Mutation> mutationArray = m_inventoryMutationTree[code];
                foreach (Mutation mutationObject in mutationArray)
                {
                    balance += mutationObject.amount;
                }
            }

            return balance;
        }

        public bool DoBankTransaction(string currencyId, int amount, string description = "none")
        {
            // A zero amount makes no record and returns false.
            if (amount == 0)
                return false;

            return AddMutation(MutationHistoryManager.ObjectType.BANK, MutationHistoryManager.TYPE_TRANSACTION, currencyId, amount, description);
        }

        public bool DoInventoryTransaction(string inventoryCode, int amount)
        {
            if (amount == 0)
                return false;

            return AddMutation(MutationHistoryManager.ObjectType.INVENTORY, MutationHistoryManager.TYPE_TRANSACTION, inventoryCode, amount);
        }

        /// <summary>
        /// Returns true if amount was added without hitting the cap
        /// NOTE: NO LONGER PUTS CACHE DATA INTO BANK and Base_Inventory.
        /// USE BANK.DoBankTransaction or InventoryManager.DoInventoryTransaction
        /// Server information when needed to do autosecure
        /// </summary>
        /// <returns></returns>
        public bool AddMutation(MutationHistoryManager.ObjectType type, string mutationType, string objectkey, int amount, string description = null)
        {
            bool addedWithoutHittingCap = true;
            // Online, the change is always recorded and then sent if a send is allowed; offline,
            // an allowed send waits for Update.
            if (!Server.Instance.NetworkLoss)
            {
                AddMutationInternal(type, mutationType, objectkey, amount, description);
                RequestSendToServer();
            }
            else
            {
                int newBalance = CalculateMutation(objectkey, type) + amount;
                int cap = GetMutationCap(objectkey, type);
				
                // Offline, a change is recorded when the key has no cap or the new balance would
                // exceed the cap. With cap 100 and a pending sum of 90, adding 20 gives 110 and is
                // recorded, while adding 5 gives 95 and is refused.
                if (cap == 0 || newBalance > cap)
                {
                    AddMutationInternal(type, mutationType, objectkey, amount, description);
                }
                else
                {
                    addedWithoutHittingCap = false;
                }
            }

            if (addedWithoutHittingCap)
            {
	            // Refreshes the cached sum so GetBankMutation and GetInventoryMutation see the new
	            // amount.
	            CalculateMutation(objectkey, type);
            }

            return addedWithoutHittingCap;
        }

        private void SetLastMutation(Mutation mutation)
        {
            m_lastMutationIsValid = true;
            m_lastMutation = mutation;
        }

        private bool IsRequiredNewTransaction(MutationHistoryManager.ObjectType type, string mutationType, string objectkey, int amount)
        {
            // Only a non-negative bank amount merges, and only into a valid last record with the
            // same object type, key and mutation type; inventory changes and debits always start a
            // new record.
            return type != MutationHistoryManager.ObjectType.BANK || amount < 0 ||
                   !m_lastMutationIsValid ||
                   m_lastMutation.objectType != type ||
                   m_lastMutation.objectKey != objectkey ||
                   m_lastMutation.type != mutationType;
        }

        private void AddMutationInternal(MutationHistoryManager.ObjectType type, string mutationType, string objectkey, int amount, string description)
        {
            // Add history object
            bool isNewTrasaction = IsRequiredNewTransaction(type, mutationType, objectkey, amount);
            if (isNewTrasaction)
            {
                Mutation mutationObj = new Mutation();
                mutationObj.mutationIndex = m_currentMutationIndex;
                mutationObj.amount = amount;
                mutationObj.type = mutationType;
                mutationObj.objectType = type;
                mutationObj.objectKey = objectkey;
                // A null description becomes none for bank records and stays null for inventory
                // records.
                mutationObj.description = (description != null) ? description : ((type == MutationHistoryManager.ObjectType.BANK) ? "none" : description);

                // The record is filed and saved under the current index before the index moves on,
                // so a reload scans up to it.
                AddMutationToTree(mutationObj);

                SaveTransactionToDisk(mutationObj);

                BumpMutationIndex();

                SetLastMutation(mutationObj);

                ++m_positiveMutationCount;
            }
            else
            {
                // The last record is the same object held in the tree, so the tree sum grows too,
                // and saving again overwrites its entry. For example, gold +5 described first and
                // then gold +3 described second leave one record of 8 described first;second.
                m_lastMutation.amount += amount;
                if (type == MutationHistoryManager.ObjectType.BANK)
                {
                    m_lastMutation.description += ";" + description;
                }
                SaveTransactionToDisk(m_lastMutation);
            }

            CheckIfNeedsSendToServer(amount);
        }

        private void CheckIfNeedsSendToServer(int amount)
        {
            // A debit, reaching the record count limit, or passing the timeout since the last send
            // allows the next send and restarts the count.
            if (amount < 0 || m_positiveMutationCount >= m_mutationCountMax || TimeOut())
            {
                m_canSendToServer = true;

                m_positiveMutationCount = 0;

                m_lastMutationIsValid = false;
            }
        }

        private void BumpMutationIndex()
        {
            ++m_currentMutationIndex;
            // Persisted on each bump, so every record saved in this run lies inside the range
            // LoadMutationTreeFromDisk scans.
            PlayerPrefs.SetInt(MUTATION_INDEX, m_currentMutationIndex);
        }

        private void LoadMutationTreeFromDisk()
        {
            m_currentMutationIndex = PlayerPrefs.GetInt(MUTATION_INDEX, 1);
            m_lastMutationIndexSent = PlayerPrefs.GetInt(LAST_MUTATION_INDEX, 0);
            m_bankMutationTree = new Dictionary<string, List<Mutation>>();
            m_inventoryMutationTree = new Dictionary<string, List<Mutation>>();
            // Scans from just after the last confirmed index up to the next unused one: with 4
            // confirmed and 9 next, indices 5 to 8 are read; missing entries are skipped.
            for (int i = m_lastMutationIndexSent + 1; i < m_currentMutationIndex; i++)
            {
                if (TransactionExistOnDisk(i))
                {
                    Mutation mutation = LoadTransactionFromDisk(i);
                    AddMutationToTree(mutation);
                }
            }
        }

        private void ClearQueue(int untilMutationIndex)
        {
            // The confirmed index is saved before records are removed, so a reload never scans the
            // cleared range.
            m_lastMutationIndexSent = untilMutationIndex;
            PlayerPrefs.SetInt(LAST_MUTATION_INDEX, m_lastMutationIndexSent);

            // Remove all mutations that have been sent to server from the mutation history tree
            ClearQueue(MutationHistoryManager.ObjectType.BANK, untilMutationIndex);
            ClearQueue(MutationHistoryManager.ObjectType.INVENTORY, untilMutationIndex);
        }

        private void ClearQueue(MutationHistoryManager.ObjectType type, int untilMutationIndex)
        {
            Dictionary<string, List<Mutation>> mutationTree = (type == MutationHistoryManager.ObjectType.BANK) ? m_bankMutationTree : m_inventoryMutationTree;

            foreach (KeyValuePair<string, List<Mutation>> kvp in mutationTree)
            {
                List<Mutation> mutationArray = kvp.Value;
                // Walks backward so a removal does not shift entries still to visit; only the
                // lists change, so the enumeration of the dictionary stays valid.
                for (int i = mutationArray.Count - 1; i >= 0; i--)
                {
                    Mutation mutationObject = mutationArray[i];
                    if (mutationObject.mutationIndex <= untilMutationIndex)
                    {
                        DeleteTransactionFromDisk(mutationObject);
                        mutationArray.Remove(mutationObject);
                    }
                }

                // Recomputes each key's cached sum once its confirmed records are gone.
                CalculateMutation(kvp.Key, type);
            }
        }

        private void AddMutationToTree(Mutation mutation)
        {
            // A record with an empty mutation type is left out of the trees, so it is neither
            // summed nor sent.
            if (!string.IsNullOrEmpty(mutation.type))
            {
                Dictionary<string, List<Mutation>> targetTree = (mutation.objectType == MutationHistoryManager.ObjectType.BANK) ? m_bankMutationTree : m_inventoryMutationTree;
                string key = mutation.objectKey;
                // Create key Array if it does not exist
                if (!targetTree.ContainsKey(key))
                {
                    targetTree.Add(key, new List<Mutation>() {mutation});
                }
                else
                {
                    targetTree[key].Add(mutation);
                }
            }
        }

        private void SaveTransactionToDisk(Mutation transaction)
        {
            string transactionString = JsonUtility.ToJson(transaction);
            PlayerPrefs.SetString(TRANSACTION + transaction.mutationIndex, transactionString);
        }

        private void DeleteTransactionFromDisk(Mutation transaction)
        {
            PlayerPrefs.DeleteKey(TRANSACTION + transaction.mutationIndex);
        }

        private bool TransactionExistOnDisk(int transactionId)
        {
            return PlayerPrefs.HasKey(TRANSACTION + transactionId);
        }

        private Mutation LoadTransactionFromDisk(int transactionId)
        {
            string transactionString = PlayerPrefs.GetString(TRANSACTION + transactionId);
            return JsonUtility.FromJson<Mutation>(transactionString);
        }

        /// <summary>
        /// Orders ascending by index; after the equality test, the &lt;= acts as &lt;.
        /// </summary>
        private static int CompareMutations(Mutation x, Mutation y)
        {
            if (x.mutationIndex == y.mutationIndex)
            {
                return 0;
            }
                
            if (x.mutationIndex <= y.mutationIndex)
                return -1;
            return 1;
        }

        /// <summary>
        /// Sends mutation history to server is cool down is done. 
        /// SEND PARTIAL DATA SEND ONLINE BANK + BASE INVENTORY IF EITHER OR IS ON THE SERVER REQUEST
        /// Forces send for mustation history, but doesn't need either bank or inventory on the partial online data call
        /// </summary>
        public void RequestSendToServer(bool forceSend = false)
        {
			if(!PlayerHandler.Instance.HasAuthPlayer())
				return;
			
            if (m_canSendToServer || forceSend)
            {
                // The flag is cleared before sending, and a failed send does not set it again; a
                // later mutation or force send is needed. As when a send is allowed, merging stops,
                // so nothing is added to an entry that is already sent.
                m_canSendToServer = false;
                m_lastMutationIsValid = false;
                // Something is pending when an index above the last confirmed one has been handed
                // out: with 4 confirmed and 6 next, index 5 is.
                if (m_currentMutationIndex > m_lastMutationIndexSent + 1)
                {
                    // Stamped before the list is built, so the timeout counts from this attempt
                    // even if nothing turns out to be sent.
                    m_timeStamp = Date.GetEpochTimeMills();

                    List<Mutation> mutationList = new List<Mutation>();
                    ComposeAllServerMutationsList(ref mutationList, m_bankMutationTree);
                    ComposeAllServerMutationsList(ref mutationList, m_inventoryMutationTree);
                    if (mutationList.Count > 0)
                    {
                        // The trees group records by key, so sorting restores the order in which
                        // the changes were made.
                        mutationList.Sort(CompareMutations);

                        // Asks for the bank and base inventory in the answer; the success callback
                        // applies both.
                        string[] onlineObjects = new string [] {"bank", "base_inventory"};
						
						EvrarioRequests.PartialOnlineData.PartialOnlineDataOptions options = new EvrarioRequests.PartialOnlineData.PartialOnlineDataOptions(mutationList, onlineObjects);
						
						options.cacheTimeOut = 0;  // either there is network, or doesn't count
						
						EvrarioRequests.PartialOnlineData.SendPartialOnlineData(options,
							SendPartialOnlineDataErrorCallback,
							SendPartialOnlineDataSuccessCallback);
                    }
                }
            }
        }

        /// <summary>
        /// A send allowed while the network was lost goes out once it is back.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            if (m_canSendToServer && !Server.Instance.NetworkLoss)
            {
                RequestSendToServer();
            }
        }

        private bool TimeOut()
        {
            long currentTime = Date.GetEpochTimeMills();
            // True once more than m_timeOutMax milliseconds have passed since m_timeStamp.
            return (currentTime - m_timeStamp) > m_timeOutMax;
        }

        private void ComposeAllServerMutationsList(
            ref List<Mutation> mutationList,
            Dictionary<string, List<Mutation>> mutationTree)
        {
            
            // Appends the tree's records themselves, so the list and the tree share the same
            // objects.
            foreach (KeyValuePair<string, List<Mutation>> kvp in mutationTree)
            {
                List<Mutation> mutationArray = kvp.Value;
                for (int i = 0; i < mutationArray.Count; ++i)
                {
                    mutationList.Add(mutationArray[i]);
                }
            }
        }

        private void SendPartialOnlineDataErrorCallback(System.Collections.Hashtable error)
        {
        }

        private void SendPartialOnlineDataSuccessCallback(ResponseObjectHandler objHandler)
        {
            MonoSingleton<Server>.Instance.WriteOutCache(false);

            // Only the first hit in the answer's order is read; its currentMutationIndex is the
            // last index the server applied.
            string key = objHandler.GetOrder()[0];           
			MutationHistoryData mutationHistoryData = objHandler.GetHit<MutationHistoryData>(key);
            int checkIndex = mutationHistoryData.currentMutationIndex;
            ClearQueue(checkIndex);
            // The answer carries the bank and inventory with those mutations applied.
            MonoSingleton<Evrario.Market.BankManager>.Instance.SetBank(objHandler.GetHelperObject<Bank>());
            MonoSingleton<Evrario.Market.InventoryItemManager>.Instance.SetInventory(objHandler.GetHelperObject<Inventory>(), true);
            // Sends again only if changes made while this request was out set the send flag, since
            // the flag was cleared before sending.
            RequestSendToServer();
        }
    }
}

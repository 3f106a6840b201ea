/*
 * Tracks the player's experience and level, saves both through SaveDataManager, and chooses
 * inventory items for the player to unlock as rewards. Init loads the saved values and hooks
 * GiveXP to mission rewards. GiveXP only adds experience, so a caller must then call CheckLevelUp,
 * which resets experience to zero and raises the level once the next level's threshold is met.
 * Level thresholds come from a cached copy of the XP settings, which is refreshed whenever game
 * settings update. The reward and exclusion helpers read the settings afresh on each call. A
 * reward is chosen in two weighted draws: first a category from the current level's category
 * percentages, then an unowned item weighted by prizeChance.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.Utils;
using Core.Events;
using Core.Account;
using LanneVik;
using XPSystemSettings = LanneVik.GameSettings.XPSystemSettings;
using XPLevelSettings = LanneVik.GameSettings.XPLevelSettings;

namespace Core.XP
{
	public class XPManager : MonoSingleton<XPManager> 
	{
		/// <summary>
		/// Holds experience within the current level, not a lifetime total, because CheckLevelUp
		/// resets it to zero.
		/// </summary>
		private int m_xp;
		/// <summary>
		/// Kept in memory only and never saved. GiveXPThisSession adds to it without touching m_xp.
		/// </summary>
		private int m_xpAwardedThisSession;
		
		private int m_level;
		
		/// <summary>
		/// Cached settings read by the level lookups; refreshed in Init and whenever game settings
		/// update.
		/// </summary>
		private XPSystemSettings m_XPSettings;

		protected override void Start()
		{
			base.Start();
			
			Evrario.Utils.EvrarioEvents.GameSettingsUpdated += HandleRecievedGameSettings;
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			
			Evrario.Utils.EvrarioEvents.GameSettingsUpdated -= HandleRecievedGameSettings;
			// MissionRewarded is subscribed in Init, so it is removed here along with the settings
			// handler.
			MissionEvents.MissionRewarded -= GiveXP;
		}
		
		void HandleRecievedGameSettings()
		{
			GameSettings gameSettings = Evrario.GameSettingsManager.Instance.GetGameSettings();
			m_XPSettings = gameSettings.xpSystemSettings;
		}
		
		protected override void Init()
		{
			HandleRecievedGameSettings();
			MissionEvents.MissionRewarded += GiveXP;
			
			// Load fills in defaults for missing keys (experience 0, level 1), and the Save that
			// follows writes them back so both keys then exist.
			Load();
			Save();
		}
		
		public int GetXP()
		{
			return m_xp;
		}
		
		public int GetLevel()
		{
			return m_level;
		}
		
		public int GetXPAwardedThisSession()
		{
			return m_xpAwardedThisSession;
		}
		
		public int GiveXPThisSession(int xpToGive)
		{
			m_xpAwardedThisSession += xpToGive;
			
			return m_xpAwardedThisSession;
		}
		
		public void ClearXPThisSession()
		{
			m_xpAwardedThisSession = 0;
		}
		
		public void GiveXP(int xpToGive)
		{
			// The threshold is not checked here; callers use CheckLevelUp to raise the level. When
			// giveXpForever is off and every reward item is unlocked, the award is dropped. The
			// event carries the new total, not the amount added.
			if(CanGiveXP())
			{
				m_xp += xpToGive;
				XPSystemEvents.SendXPEarnedEvent(m_xp);
			
				Save();
			}
		}
		
		public bool WillLevelUp(int xpToGive)
		{
			// GetSettingsForLevel falls back to the last configured entry, so beyond the
			// configured levels the final threshold still applies. Example: m_xp 80, threshold
			// 100, award 20 gives 100 >= 100, so the result is true.
			XPLevelSettings levelSettings = GetSettingsForLevel(m_level+1);
			if(levelSettings != null)
			{
				if(m_xp+xpToGive >= levelSettings.xpToComplete)
				{
					return true;
				}
			}

			return false;
		}
		
		public void LeftOverXP(int xpToGive)
		{
			// Unlike GiveXP, this adds experience without the CanGiveXP check and sends no XP
			// earned event.
			m_xp += xpToGive;
			
			Save();
		}
		
		private void Save()
		{
			SaveDataManager.SetInt(BucketXP.EXPERIENCE, m_xp);
			SaveDataManager.SetInt(BucketXP.LEVEL, m_level);
		}
		
		private void Load()
		{
			m_xp = SaveDataManager.GetInt(BucketXP.EXPERIENCE, 0);
			m_level = SaveDataManager.GetInt(BucketXP.LEVEL, 1);
		}
		
		private bool LevelCheck(int xpValue)
		{
			// Compares against the next level's threshold. For levels beyond the configured ones,
			// GetSettingsForLevel returns the last entry, so its threshold keeps applying.
			int targetLevel = m_level;
			
			//Check if we've unlocked a new item
			XPLevelSettings levelSettings = GetSettingsForLevel(targetLevel+1);
			if(levelSettings != null)
			{
				if(xpValue >= levelSettings.xpToComplete)
				{
					return true;
				}
			}else{
				levelSettings = GetSettingsForLastLevel();
				if(xpValue >= levelSettings.xpToComplete)
				{
					return true;
				}
			}
			
			return false;
		}
		
		public int GetXPRequiredToLevelUp()
		{
			int xpToLevelUp = 0;
			XPLevelSettings levelSettings = GetSettingsForLevel(m_level+1);
			if(levelSettings != null)
			{
				// Example: threshold 100 and m_xp 80 give 20. The result is negative once m_xp
				// passes the threshold, and it is 0 when no level settings are loaded.
				xpToLevelUp = levelSettings.xpToComplete-m_xp;
			}
			return xpToLevelUp;
		}
		
		private XPLevelSettings GetSettingsForLevel(int level)
		{
			XPLevelSettings levelSettings = null;
			if(m_XPSettings.xpLevelSettings != null)
			{
				// The scan has no break, so if two entries share a levelNumber the later one wins.
				for(int i = 0; i < m_XPSettings.xpLevelSettings.Length; i++)
				{
					if(m_XPSettings.xpLevelSettings[i].levelNumber == level)
					{
						levelSettings = m_XPSettings.xpLevelSettings[i];
					}
				}
			}
			if(levelSettings == null)
			{
				// An unknown level resolves to the last array element, whatever its levelNumber.
				// The result is null only when the settings array is null.
				levelSettings = GetSettingsForLastLevel();
			}
			
			return levelSettings;
		}
		
		public XPLevelSettings GetSettingsForCurrentLevel()
		{
			XPLevelSettings levelSettings = null;
			if(m_XPSettings.xpLevelSettings != null)
			{
				for(int i = 0; i < m_XPSettings.xpLevelSettings.Length; i++)
				{
					if(m_XPSettings.xpLevelSettings[i].levelNumber == m_level)
					{
						levelSettings = m_XPSettings.xpLevelSettings[i];
					}
				}
			}
			if(levelSettings == null)
			{
				levelSettings = GetSettingsForLastLevel();
			}
			
			return levelSettings;
		}
		
		private XPLevelSettings GetSettingsForLastLevel()
		{
			if(m_XPSettings.xpLevelSettings != null)
			{
				// Picks by array position, so the final entry counts as the last level regardless
				// of its levelNumber.
				return m_XPSettings.xpLevelSettings[m_XPSettings.xpLevelSettings.Length-1];
			}
			return null;
		}
		
		public int GetNextLevelXPForLevel()
		{
			XPLevelSettings levelSettings = GetSettingsForLevel(m_level+1);
			if(levelSettings == null)
			{
				levelSettings = GetSettingsForLastLevel();
			}
			
			// Returns the next level's threshold; beyond the configured range it is the last
			// entry's threshold.
			return levelSettings.xpToComplete;
		}

		public bool CheckLevelUp(int xpValue)
		{
			bool levelUp = LevelCheck(xpValue);
			
			//Level up the player because we have a new item to unlock.
			if(levelUp)
			{
				// Surplus experience is discarded, and at most one level is gained per call.
				// LeftOverXP can add the surplus back.
				m_xp = 0;
				m_level++;
				
				Save();
				
				XPSystemEvents.SendLevelUpEvent();
			}
			
			return levelUp;
		}
		
		public InventoryItem CalculateItemToUnlock(string clientIDToNotAward = "", bool wasReroll = false)
		{
			GameSettings gameSettings = Evrario.GameSettingsManager.Instance.GetGameSettings();
			XPSystemSettings xpSettings = gameSettings.xpSystemSettings;

			//Wasn't a re-roll and we're giving an item to unlock at the level.
			if(wasReroll == false && xpSettings.xpLevelSettings != null)
			{
				int level = XPManager.Instance.GetLevel();
				XPLevelSettings levelSettings = GetSettingsForLevel(level);
				
				string inventoryClientID = levelSettings.unlockClientIDOverride;
				//Level has a client ID override set.
				if(!string.IsNullOrEmpty(inventoryClientID))
				{
					InventoryItem overrideItem = Evrario.Market.InventoryItemManager.Instance.GetInventoryItemWithClientID(inventoryClientID);
					// An override item that is not found or already owned falls through to the
					// normal draw.
					if(overrideItem != null && HasUnlockedThisItem(overrideItem) == false)
					{
						return overrideItem;
					}
				}
			}
			
			string category = GetCategoryForUnlock(clientIDToNotAward);
			if(string.IsNullOrEmpty(category) == false)
			{
				List<InventoryItem> items = GetAllInventoryItemsForReward(category);
				// Iterates backwards so that removing an item does not shift entries not yet
				// visited.
				for(int i = items.Count-1; i >= 0; i--)
				{
					InventoryItemAccessor inventoryItemAccessor = InventoryItemThemeManager.Instance.GetItemInformation(items[i]);
					// Default items count as already unlocked, so they are dropped along with the
					// caller's excluded clientID.
					if(items[i].clientID == clientIDToNotAward || inventoryItemAccessor.isDefault)
					{
						items.Remove(items[i]);
					}
				}
				// Can still return null when every remaining item is owned or has zero
				// prizeChance.
				return GetItemToUnlockFromList(items);
			}else{
				// Null or empty category means no locked reward remains at this level, or all
				// weights are zero.
				return null;
			}
		}
		
		private InventoryItem GetItemToUnlockFromList(List<InventoryItem> items)
		{
			List<InventoryItem> itemsToAddChanceTo = new List<InventoryItem>();
			// Weighted draw: each unowned item takes the interval [previous, previous +
			// prizeChance). Example: chances 1 and 3 give a total of 4; a roll of 2.5 misses [0,1)
			// and lands in [1,4), so the second item is picked.
			float totalWeightage = 0;
			
			foreach(InventoryItem item in items)
			{
				if(HasUnlockedThisItem(item) == false)
				{
					totalWeightage+= item.prizeChance;
					itemsToAddChanceTo.Add(item);
				}
			}
			
			InventoryItem itemToUnlock = null;
			
			// With no unowned items the total is 0, no interval exists and the result is null.
			float randomPosition = UnityEngine.Random.Range(0, totalWeightage);
			float previousWeight = 0;
			
			for(int i = 0; i < itemsToAddChanceTo.Count; i++)
			{
				InventoryItem item = itemsToAddChanceTo[i];
				float nextWeight = item.prizeChance + previousWeight;
				
				if(previousWeight <= randomPosition && randomPosition < nextWeight)
				{
					itemToUnlock = item;
					break;
				}
				previousWeight = nextWeight;
			}
			
			return itemToUnlock;
		}
		
		public bool CanGiveXP()
		{
			GameSettings gameSettings = Evrario.GameSettingsManager.Instance.GetGameSettings();
			XPSystemSettings xpSettings = gameSettings.xpSystemSettings;
			
			// XP keeps flowing while giveXpForever is set or while any reward item is still
			// locked.
			if(xpSettings.giveXpForever  || HasUnlockedAllItems() == false)
			{
				return true;
			}
			
			return false;
		}
		
		public bool HasUnlockedAllItems()
		{
			GameSettings gameSettings = Evrario.GameSettingsManager.Instance.GetGameSettings();
			XPSystemSettings xpSettings = gameSettings.xpSystemSettings;
			
			// Scans the categories of every level, not only the current one. Null settings count
			// as everything being unlocked.
			if(xpSettings != null && xpSettings.xpLevelSettings != null)
			{
				for(int i =0; i < xpSettings.xpLevelSettings.Length; i++)
				{
					if(xpSettings.xpLevelSettings[i]!=null && xpSettings.xpLevelSettings[i].categoryChance != null)
					{
						for(int j = 0; j < xpSettings.xpLevelSettings[i].categoryChance.Length; j++)
						{
							//Get all items in category
							string category = xpSettings.xpLevelSettings[i].categoryChance[j].category;
							List<InventoryItem> categoryItems = GetAllInventoryItemsForReward(category);
							
							for(int k = 0; k < categoryItems.Count; k++)
							{
								if(HasUnlockedThisItem(categoryItems[k]) == false)
								{
									// Stops at the first locked item found.
									return false;
								}
							}
						}
					}
				}
			}
			return true;
		}
		
		public int NumberOfItemsLeftToUnlock()
		{
			int numberOfItemsLeft = 0;
			
			int level = XPManager.Instance.GetLevel();
			XPLevelSettings levelSettings = GetSettingsForLevel(level);
			// Only the current level's categories count, and a category listed twice at that level
			// is counted twice.
			for(int j = 0; j < levelSettings.categoryChance.Length; j++)
			{
				//Get all items in category
				string category = levelSettings.categoryChance[j].category;
				
				List<InventoryItem> categoryItems = GetAllInventoryItemsForReward(category);
				numberOfItemsLeft += categoryItems.FindAll(item => HasUnlockedThisItem(item) == false).Count;
			}
			
			return numberOfItemsLeft;
		}
		
		private string GetCategoryForUnlock(string clientIDNotToUnlock = "")
		{
			List<string> categories = new List<string>();
			
			int level = XPManager.Instance.GetLevel();
			XPLevelSettings levelSettings = GetSettingsForLevel(level);
			if(levelSettings != null)
			{
				for(int j = 0; j < levelSettings.categoryChance.Length; j++)
				{
					//Get all items in category
					string category = levelSettings.categoryChance[j].category;
					List<InventoryItem> categoryItems = GetAllInventoryItemsForReward(category);
					
					for(int k = 0; k < categoryItems.Count; k++)
					{
						//Make sure this one hasn't been unlocked and isnt currently on the UI.
						if(HasUnlockedThisItem(categoryItems[k]) == false
							&& categoryItems[k].clientID != clientIDNotToUnlock
							&& !categories.Contains(levelSettings.categoryChance[j].category))
						{
							//Add category to list to randomiz.
							categories.Add(levelSettings.categoryChance[j].category);
						}
					}
				}
				
				if(categories.Count>0)
				{
					int totalWeights = 0;
					//Caculate total weights
					for(int j = 0; j < categories.Count; j++)
					{
						totalWeights += GetPercentForCategory(categories[j]);
					}
					
					
					//Randomise random category
					int percentage = UnityEngine.Random.Range(0, totalWeights); 
					// Random.Range on ints excludes the maximum, so the roll is 0..total-1 and the
					// increment shifts it to 1..total. Example: A 30 and B 70 give a total of 100;
					// rolls 1-30 pick A and rolls 31-100 pick B.
					percentage++;
					
					int currentWeights = 0;
					
					string chosenCategory = string.Empty;
					if(categories.Count>0)
					{
						for(int j = 0; j < categories.Count; j++)
						{
							currentWeights += GetPercentForCategory(categories[j]);
							
							if(percentage <= currentWeights)
							{
								chosenCategory = categories[j];
								break;
							}
						}
					}
					// If every weight is 0, the roll is 1 and no category matches, so an empty
					// string is returned. CalculateItemToUnlock treats that the same as null.
					return chosenCategory;
				}
			}
			// Null when no category at the level still has a locked item.
			return null;
		}
		
		public bool HasUnlockedThisItem(InventoryItem item)
		{
			InventoryItemAccessor accessor = InventoryItemThemeManager.Instance.GetItemInformation(item);
			// Owned, or the default (equipped) item of its category.
			return (accessor != null && accessor.isDefault) || Evrario.Market.InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item);
		}
		
		public bool HasUnlockedThisItem(string clientID)
		{
			InventoryItem item = Evrario.Market.InventoryItemManager.Instance.GetInventoryItemWithClientID(clientID);
			// An unknown clientID counts as not unlocked.
			return item != null && HasUnlockedThisItem(item);
		}
		
		private int GetPercentForCategory(string cat)
		{
			int level = XPManager.Instance.GetLevel();
			
			XPLevelSettings levelSettings = GetSettingsForLevel(level);
			
			if(levelSettings != null)
			{
				for(int i = 0; i < levelSettings.categoryChance.Length; i++)
				{
					// The first matching entry wins; a category missing from the current level
					// weighs 0.
					if(levelSettings.categoryChance[i].category == cat)
					{
						return levelSettings.categoryChance[i].percentage;
					}
					
				}
			}
			return 0;
		}
		
		private void ResetXPAndLevelData()
		{
			m_xp = 0;
			// Level goes to 0 here, whereas Load defaults a missing level to 1.
			m_level = 0;
			
			Save();
		}
		
		public void CheckLevelUpSinceReturning()
		{
			if(CanGiveXP())
			{
				// Re-tests stored experience against the next threshold and raises at most one
				// level per call.
				CheckLevelUp(m_xp);
			}
		}
		
		public void SetXPToLevelCap()
		{
			int level = XPManager.Instance.GetLevel();
			XPLevelSettings levelSettings = GetSettingsForLevel(level);
			
			// Uses the current level's threshold, not the next level's threshold that LevelCheck
			// compares against.
			m_xp = levelSettings.xpToComplete;
			
			Save();
		}
		
		public bool HasUserHitLevelCap()
		{
			return CanGiveXP() == false;
		}
		
		/// <summary>
		///  Returns all items in a category, excluding items whose group is excluded from the customisation screen.
		/// </summary>
		/// <param name="category">Category.</param>
		public List<InventoryItem> GetAllInventoryItemsForCustomisation(string category)
		{
			return GetAllInventoryItemsOfCategory(category, IsGroupIDExcludedFromCustomisation);
		}
		
		/// <summary>
		/// Returns all items of a category, excluding inventory items that are excluded from being sequenced by the XP system (prizes and xp system items are excluded)
		/// </summary>
		/// <returns>The all inventory items for reward.</returns>
		/// <param name="category">Category.</param>
		public List<InventoryItem> GetAllInventoryItemsForReward(string category)
		{
			// The unlock draw and the all-unlocked checks both scan this list. A group excluded
			// here can never be awarded and never holds CanGiveXP open.
			return GetAllInventoryItemsOfCategory(category, IsGroupIDExcludedFromRewards);
		}
	
		private List<InventoryItem> GetAllInventoryItemsOfCategory(string category, System.Func<string, bool> exclusionOperation)
		{
			List<InventoryItem> items = Evrario.Market.InventoryItemManager.Instance.GetInventoryItemsOfCategory(category);
			
			// FindAll builds a new list, so CalculateItemToUnlock can remove entries from it
			// without changing the inventory manager's list.
			return items.FindAll(item => exclusionOperation(item.group) == false);
		}
		
		private bool IsGroupIDExcludedFromCustomisation(string groupID)
		{
			GameSettings gameSettings = Evrario.GameSettingsManager.Instance.GetGameSettings();
			// When settings or the list are missing, no group is excluded.
			if(gameSettings != null && gameSettings.xpSystemSettings != null && gameSettings.xpSystemSettings.groupIDsToExcludeFromCustomisationScreen != null)
			{
				for(int i =0; i < gameSettings.xpSystemSettings.groupIDsToExcludeFromCustomisationScreen.Length; i++)
				{
					if(groupID == gameSettings.xpSystemSettings.groupIDsToExcludeFromCustomisationScreen[i])
					{
						return true;
					}
				}
			}
			return false;	
		}
		
		private bool IsGroupIDExcludedFromRewards(string groupID)
		{
			GameSettings gameSettings = Evrario.GameSettingsManager.Instance.GetGameSettings();
			if(gameSettings != null && gameSettings.xpSystemSettings != null && gameSettings.xpSystemSettings.groupIDsToExcludeFromRewardSequence != null)
			{
				for(int i =0; i < gameSettings.xpSystemSettings.groupIDsToExcludeFromRewardSequence.Length; i++)
				{
					if(groupID == gameSettings.xpSystemSettings.groupIDsToExcludeFromRewardSequence[i])
					{
						return true;
					}
				}
			}
			return false;	
		}
		
		private string GetGiveAwayID()
		{
			GameSettings gameSettings = Evrario.GameSettingsManager.Instance.GetGameSettings();
			XPSystemSettings xpSettings = gameSettings.xpSystemSettings;
			
			return xpSettings.xpGiveAways.giveAwayID;
		}
		
		private string GetRateUsGiveAwayItem()
		{
			GameSettings gameSettings = Evrario.GameSettingsManager.Instance.GetGameSettings();
			XPSystemSettings xpSettings = gameSettings.xpSystemSettings;
			
			return xpSettings.xpGiveAways.rateUs;
		}
		
		public List<InventoryItem> GetGiveAwayItems(string category)
		{
			// Giveaways are the category's items in the giveaway group.
			string giveAwayID = GetGiveAwayID();
			// Matches on group only; the reward and customisation exclusions are not applied.
			return Evrario.Market.InventoryItemManager.Instance.GetInventoryItemsOfCategory(category).FindAll(item => item.group == giveAwayID);
		}
		
		public List<InventoryItem> GetUnownedGiveAwayItems(string category)
		{
			return GetGiveAwayItems(category).FindAll(item => HasUnlockedThisItem(item) == false);
		}
		
		public List<InventoryItem> GetAvailableAndUnlockedItemsForCustomisation(string category)
		{
			List<InventoryItem> items = GetAllInventoryItemsForCustomisation (category);
			List<InventoryItem> giveAwayItems = GetGiveAwayItems (category);
			
			foreach(InventoryItem itemCheck in giveAwayItems)
			{
				// The Contains check stops an unlocked giveaway that is already a customisation
				// item from appearing twice.
				if(HasUnlockedThisItem(itemCheck) && !items.Contains(itemCheck))
				{
					items.Add(itemCheck);
				}
			}

			return items;
		}
		
		public bool DoesUserHaveRateUsGiveAway()
		{
			// False when the configured clientID matches no item.
			return XPManager.Instance.HasUnlockedThisItem(GetRateUsGiveAwayItem());
		}
		
		public InventoryItem GetRateUsGiveAway()
		{
			return Evrario.Market.InventoryItemManager.Instance.GetInventoryItemWithClientID(GetRateUsGiveAwayItem());
		}
		
		public int GetNumOfItemsInRarityLeftToUnlock(string[] rarity)
		{
			int numberOfItemsLeft = 0;
			for(int i = 0; i < rarity.Length; i++)
			{
				// A rarity listed twice counts its locked items twice.
				numberOfItemsLeft += Evrario.Market.InventoryItemManager.Instance.GetInventoryItemsOfRarity(rarity[i]).FindAll(item => HasUnlockedThisItem(item) == false).Count;
			}
			
			return numberOfItemsLeft;
		}
		
		public InventoryItem GetItemBasedOnRarity(string[] rarity)
		{
			List<InventoryItem> items = new List<InventoryItem>();
			for(int i = 0; i < rarity.Length; i++)
			{
				items.AddRange(Evrario.Market.InventoryItemManager.Instance.GetInventoryItemsOfRarity(rarity[i]));
			}
			// Owned items are filtered out inside GetItemToUnlockFromList. A repeated rarity adds
			// its items twice, which doubles their chance.
			return GetItemToUnlockFromList(items);
		}
	}
}

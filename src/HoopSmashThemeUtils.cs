/*
 * Equips ball themes through the inventory managers, records which balls were equipped when a game
 * started, and runs a free-trial skin flow. Init loads the used-ball list from saved JSON,
 * re-equips any pending trial skin, then subscribes to the start event that OnDestroy
 * unsubscribes. Equipping resolves a client ID to an inventory item and then broadcasts the newly
 * equipped ball. Trial state lives in two save keys: the trial skin ID and the skin to restore
 * afterwards.
 */
using UnityEngine;
using Core.Utils;
using Evrario.Market;
using System.Collections.Generic;
using LanneVik;

public class HoopSmashThemeUtils : MonoSingleton<HoopSmashThemeUtils>
{	
	public const string BALL_CATEGORY_ID = "balls";
	public const string DEFAULT_BALL_THEME = "PeelSphere";
	
	private UsedThemes m_usedThemes;
	private class UsedThemes
	{
		/// <summary>
		/// Client IDs of balls that were equipped when a game started, without duplicates,
		/// persisted as JSON under USED_THEMES.
		/// </summary>
		public List<string> m_usedThemesList;
	}
	
	protected override void Init()
	{
		LoadUsedThemes();
		SetDefaults();
		GameEvents.StartPressed += GameStartedThemeCheck;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		GameEvents.StartPressed -= GameStartedThemeCheck;
	}

	private void LoadUsedThemes()
	{
		m_usedThemes = new UsedThemes();
		// The list is created before any overwrite so it stays empty, not null, when nothing has
		// been saved.
		m_usedThemes.m_usedThemesList = new List<string>();
		
		string themesString = SaveDataManager.GetString("USED_THEMES", string.Empty);
		if(!string.IsNullOrEmpty(themesString))
		{
			// FromJsonOverwrite fills the existing object in place instead of creating a new one.
			JsonUtility.FromJsonOverwrite(themesString, m_usedThemes);
		}
	}

	private void SaveUsedThemes()
	{
		string themesString = JsonUtility.ToJson(m_usedThemes);
		SaveDataManager.SetString("USED_THEMES", themesString);
	}
	
	public bool IsItemEquipped(InventoryItemAccessor data)
	{
		InventoryItem item = MonoSingleton<InventoryItemManager>.Instance.GetInventoryItemWithClientID(data.clientID);
		return MonoSingleton<InventoryItemThemeManager>.Instance.IsItemEquipped(item);
	}
	
	public bool IsItemUnlocked(InventoryItemAccessor item)
	{
		InventoryItem inventoryItem = MonoSingleton<InventoryItemManager>.Instance.GetInventoryItemWithClientID(item.clientID);
		return MonoSingleton<InventoryItemManager>.Instance.GetPlayerOwnsInventoryItem(inventoryItem);
	}
	
	public void EquipItem(InventoryItemAccessor item)
	{
		InventoryItem inventoryItem = MonoSingleton<InventoryItemManager>.Instance.GetInventoryItemWithClientID(item.clientID);
		MonoSingleton<InventoryItemThemeManager>.Instance.EquipItem(inventoryItem, null);
		
		// Reads the equipped ball back after equipping, so listeners get the manager's current
		// state; this is null if the equipped item is not a BallThemeAccessor.
		UIEvents.SendItemEquipped(GetCurrentlyEquippedBall());
	}
	
	public void GameStartedThemeCheck()
	{
		BallThemeAccessor equippedBall = GetCurrentlyEquippedBall();
		// Adds the ball only once and saves only when the list actually changes.
		if(equippedBall != null && !m_usedThemes.m_usedThemesList.Contains(equippedBall.clientID))
		{
			m_usedThemes.m_usedThemesList.Add(equippedBall.clientID);
			SaveUsedThemes();
		}
	}
	
	public void EquipItem(string clientID)
	{
		EquipItem(MonoSingleton<InventoryItemThemeManager>.Instance.GetItemInformation(clientID));
	}
	
	public void UnlockTheme()
	{
	}
	
	private void SetDefaults()
	{
		// If the ball category is missing, the current ball is only broadcast; otherwise a trial
		// skin left in save data is equipped again.
		if(!MonoSingleton<InventoryItemThemeManager>.Instance.DoesCatagoryExist(BALL_CATEGORY_ID))
		{
			UIEvents.SendItemEquipped(GetCurrentlyEquippedBall());
		}
		else 
		{
			string freeTrialSkin = SaveDataManager.GetString("FREE_TRIAL_SKIN", string.Empty);
			if(!string.IsNullOrEmpty(freeTrialSkin))
			{
				EquipTryTrialSkin(freeTrialSkin);
			}
		}
	}
	
	public void EquipTryTrialSkin(string clientID)
	{
		SaveDataManager.SetString("FREE_TRIAL_SKIN", clientID);
		
		//get previous skin and save it
		BallThemeAccessor oldBall = GetCurrentlyEquippedBall();
		// Remembered so TryUnequipFreeTrialSkin can restore it when the trial ends.
		SaveDataManager.SetString("PREVIOUS_SKIN_BEFORE_TRIAL", oldBall.clientID);
		
		EquipItem(clientID);
	}
	
	public void TryUnequipFreeTrialSkin()
	{
		string freeTrialSkin = SaveDataManager.GetString("FREE_TRIAL_SKIN", string.Empty);
		if(!string.IsNullOrEmpty(freeTrialSkin))
		{
			// Falls back to "Character" if no previous skin was saved; clearing FREE_TRIAL_SKIN
			// afterwards makes later calls do nothing.
			string previousSkin = SaveDataManager.GetString("PREVIOUS_SKIN_BEFORE_TRIAL", "Character");
			EquipItem(previousSkin);
			
			SaveDataManager.SetString("FREE_TRIAL_SKIN", string.Empty);
		}
	}
	
	public BallThemeAccessor GetCurrentlyEquippedBall()
	{
		return MonoSingleton<InventoryItemThemeManager>.Instance.GetCurrentlyEquippeditemFromCatagory(BALL_CATEGORY_ID) as BallThemeAccessor;
	}
}

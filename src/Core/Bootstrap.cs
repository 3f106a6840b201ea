using System;
using System.Collections.Generic;
using Core.Utils;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// Boots the game in Awake: the init steps run in m_initList order, the shared steps first and
    /// then what the project appends in AmmendInitList, so every step has run before any Start.
    /// </summary>
    public abstract class Bootstrap : MonoBehaviour
    {
        protected List<Action> m_initList = new List<Action>();

        protected virtual void Awake()
        {
            Init();
        }

        protected virtual void Start()
        {
        }

        protected virtual void Init()
        {
            // Save data comes first: every later step may read or write it.
            m_initList.Add(InitSaveDataManager);
            m_initList.Add(InitUseStats);
            m_initList.Add(InitServer);
            m_initList.Add(InitGameSettings);
            m_initList.Add(InitPlayerHandler);
            m_initList.Add(InitProductManager);
            m_initList.Add(InitAdsCanShowInterstitial);
            m_initList.Add(SetupBannerAdsEnabled);
            m_initList.Add(InitCrossPromotionInterstitialsAndBanners);
            m_initList.Add(CheckProjectEnableSlowDeviceCheck);

            AmmendInitList();

            for (int i = 0; i < m_initList.Count; i++)
            {
                m_initList[i]();
            }
        }

        private void InitUseStats()
        {
            // Counts this boot.
            MonoSingleton<UseStatsManager>.Instance.Touch();
        }

        protected abstract void InitSaveDataManager();

        protected abstract void InitServer();

        protected abstract void InitGameSettings();

        protected abstract void InitPlayerHandler();

        protected abstract void InitProductManager();

        protected abstract void InitAdsCanShowInterstitial();

        protected abstract void SetupBannerAdsEnabled();

        protected abstract void InitCrossPromotionInterstitialsAndBanners();

        protected virtual void CheckProjectEnableSlowDeviceCheck()
        {
        }

        protected abstract void AmmendInitList();
    }
}

/*
 * Shows one ball product in the customise grid and lets the player equip it. Config stores the
 * product/accessor pair and the screen's press callback. Refresh then derives a locked, unlocked
 * or equipped state and switches the matching images and badges on. Pressing an unlocked cell
 * makes its item the default ball, announces it and calls back to the screen, which refreshes
 * every cell. Config must run before Refresh or any press, because both read the stored cell data.
 */
using System;
using Core.Audio;
using Core.Localisation;
using Core.Utils;
using UI;
using UnityEngine;
using UnityEngine.UI;
using static LanneVik.ProductExtensions;

public class HoopSmashCustomiseCell : BaseBehaviour
{
    #region -- ENUM ---

    public enum CellState
    {
        LOCKED,
        UNLOCKED,
        EQUIPPED
    }

    public class CellData
    { 
        public LanneVik.Product product;
        public InventoryItemAccessor itemAccessor;

        public CellData(LanneVik.Product prod, InventoryItemAccessor accessor)
        {
            product = prod;
            itemAccessor = accessor;
        }
    };

    #endregion

    #region --- VARIABLES ---

    [SerializeField]
    private Image m_displayImage;

    [SerializeField]
    private Image m_lockedImage;

    [SerializeField]
    private GameObject m_equipped;

    [SerializeField]
    private GameObject m_freeIcon;

    [SerializeField]
    private GameObject m_disabledState;

    private Action<CellData> m_pressedCallback;
    private CellData m_cellData;
    private CellState m_cellState;

    #endregion

    #region --PUBLIC METHODS ---

    public void Config(Action<CellData> pressedCallback, CellData data)
    {
        m_cellData = data;
        m_pressedCallback = pressedCallback;
        // Names the GameObject after the item's client ID so each cell can be told apart in the
        // hierarchy.
        name = data.itemAccessor.clientID;
        Refresh();
    }

    public void Refresh()
    {
        XRConfigState();
        ConfigVisuals();
    }

    public CellData GetCellData()
    {
        return m_cellData;
    }

    /// <summary>
    /// Returns if the cell is equipped or not
    /// </summary>
    /// <returns></returns>
    public bool IsCellEquipped()
    {
        if (m_cellState == CellState.EQUIPPED)
        {
            return true;
        }

        return false;
    }

    #endregion

    #region --- PRIVATE/PROTECTED METHODS ---

    /// <summary>
    /// Configs the cell state based on the current state of the item
    /// </summary>
    private void ConfigState()
    {
        // Unlocked and equipped gives EQUIPPED, unlocked alone gives UNLOCKED, and anything not
        // unlocked gives LOCKED whatever the equipped flag says.
        bool isUnlocked = MonoSingleton<HoopSmashThemeUtils>.Instance.IsItemUnlocked(m_cellData.itemAccessor);
        bool isEquipped = MonoSingleton<HoopSmashThemeUtils>.Instance.IsItemEquipped(m_cellData.itemAccessor);

        if (isUnlocked)
        {
            m_cellState = isEquipped ? CellState.EQUIPPED : CellState.UNLOCKED;
        }
        else
        {
            m_cellState = CellState.LOCKED;
        }
    }

    /// <summary>
    /// Configures the cell state at runtime based on the current state of the item
    /// </summary>
    private void XRConfigState()
    {
        // The theme manager decides the state here; the theme utils lookups are not consulted.
        m_cellState = MonoSingleton<InventoryItemThemeManager>.Instance.IsDefaultCellState(m_cellData);

        // A product with no PlayerPrefs key under its name gets a reward-video requirement of 1.
        // Once the key exists the requirement is 0, which hides the free badge on a locked cell.
        if (!PlayerPrefs.HasKey(m_cellData.product.name))
        {
            m_cellData.product.extraData.rewardVideoRequirement = 1;
        }
        else
        {
            m_cellData.product.extraData.rewardVideoRequirement = 0;
        }
    }

    /// <summary>
    /// Configs the visuals/artwork of the cell based on settings
    /// </summary>
    public void ConfigVisuals()
    {
        m_displayImage.sprite = m_cellData.itemAccessor.displayImage;
        // Both images use the same sprite; which of them is visible is what tells locked from
        // unlocked.
        m_lockedImage.sprite = m_cellData.itemAccessor.displayImage;

        switch (m_cellState)
        {
            case CellState.LOCKED:
                SetLocked();
                break;
            case CellState.UNLOCKED:
                SetUnlocked();
                break;
            case CellState.EQUIPPED:
                SetEquipped();
                break;
            default:
                break;
        }
    }

    private void SetLocked()
    {
        m_disabledState.SetActive(false);
        m_displayImage.gameObject.SetActive(false);
        m_lockedImage.gameObject.SetActive(true);
        m_equipped.SetActive(false);
        // The free badge shows only for locked cells whose reward-video requirement, set in
        // XRConfigState, is at least 1.
        m_freeIcon.SetActive(m_cellData.product.extraData.rewardVideoRequirement >= 1 ? true : false);
    }

    private void SetUnlocked()
    {
        m_disabledState.SetActive(false);
        m_displayImage.gameObject.SetActive(true);
        m_lockedImage.gameObject.SetActive(false);
        m_equipped.SetActive(false);
        m_freeIcon.SetActive(false);
    }

    private void SetEquipped()
    {
        m_disabledState.SetActive(false);
        m_displayImage.gameObject.SetActive(true);
        m_lockedImage.gameObject.SetActive(false);
        m_equipped.SetActive(true);
        m_freeIcon.SetActive(false);
    }

    public void OnCellPressed()
    {
        if(m_cellState == CellState.UNLOCKED)
        {
            // Clears the default flag on every ball first, so only this item stays marked as
            // default.
            InventoryItemThemeManager.Instance.RemoveAllDefaultBall();

            m_cellData.itemAccessor.isDefault = true;

            UIEvents.SendItemEquipped(InventoryItemThemeManager.Instance.GetBallInventoryItemAccessor(m_cellData));
        }

        // The screen's callback refreshes all cells, this one included. That re-derives
        // m_cellState and runs SetLocked, which turns the disabled overlay off.
        m_pressedCallback(m_cellData);

        //Disabled State
        if (m_cellState == CellState.LOCKED)
        {
            m_disabledState.SetActive(true);
        }

        MonoSingleton<AudioManager>.Instance.Play(AudioClips.BUTTON_POSITIVE);
    }

    #endregion
}

/*
 * Builds the ball customisation screen. Start loads ball products into cell data, creates one cell
 * per entry in a grid sized to fit, then shows the equipped ball in the 3D model and the unlock
 * panel. The order matters: the grid reads the cell data, and the top section searches the created
 * cells. Refresh is handed to every cell and to the unlock panel, so any press re-evaluates all
 * cells and then shows the pressed item at the top.
 */
using Core.Utils;
using Core.Audio;
using Evrario;
using LanneVik;
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class HoopSmashCustomiseScreen : UI.Screen
{
    #region - VARIABLES -

    [SerializeField]
    private CustomiseScreen3DModel m_3dModel;

    [SerializeField]
    private HoopSmashCustomiseCell m_customiseCell;

    [SerializeField]
    private GridLayoutGroup m_grid;

    [SerializeField]
    private ScrollViewHelpers m_scrollViewHelpers;

    [SerializeField]
    private UnlockRequirement m_unlockRequirement;

    private List<HoopSmashCustomiseCell> m_cells;
    private List<HoopSmashCustomiseCell.CellData> m_cellData;



    #endregion

    #region - Unity Functions - 

    protected override void Start()
    {
        m_cellData = new List<HoopSmashCustomiseCell.CellData>();
        m_cells = new List<HoopSmashCustomiseCell>();

        m_scrollViewHelpers.Config(ScrollFinished);

        GetData();

        CreateGrid();

        ConfigTopSection();
    }

    #endregion


    #region - Private/Protected Methods -

    private void ConfigTopSection(HoopSmashCustomiseCell.CellData data = null)
    {
        // With no data, the first equipped cell is shown and the list scrolls to it. If no cell is
        // equipped, the top section is left unconfigured.
        if (data == null)
        {
            for (int i = 0; i < m_cells.Count; i++)
            {
                if (m_cells[i].IsCellEquipped())
                {
                    m_3dModel.Config(m_cells[i].GetCellData().itemAccessor);
                    m_unlockRequirement.Config(m_cells[i].GetCellData(), Refresh);

                    // Snaps to the first row before scrolling, so the scroll to the equipped cell
                    // starts from the top.
                    SnapToTop();
                    m_scrollViewHelpers.ScrollToSiblingIndex(m_cells[i].transform.GetSiblingIndex(), m_cells.Count);
                    break;
                }
            }
        }
        else
        {
            m_3dModel.Config(data.itemAccessor);
            m_unlockRequirement.Config(data, Refresh);
        }
    }

    private void SnapToTop()
    {
        m_scrollViewHelpers.SnapToSiblingIndex(0, m_cells.Count);
    }

    private void ScrollFinished()
    {

    }

    /// <summary>
    ///  Gets the shop products and builds the cell data,
    ///  currently only for balls
    /// </summary>
    private void GetData()
    {

        List<Product> temptProducts = MonoSingleton<Evrario.Market.ProductManager>.Instance.GetAllShopProducts("balls");

        //Make sure we set the order of the products by order value
        temptProducts.Sort((x, y) => x.order.CompareTo(y.order));

        // Example of sorting followed by this move: orders A=1, PeelSphere=3, B=2 sort to A, B,
        // PeelSphere, and the loop then moves PeelSphere to the front, giving PeelSphere, A, B.
        for (int i = 0; i < temptProducts.Count; i++)
        {
            if (temptProducts[i].name == "PeelSphere")
            {
                Product tempProduct = temptProducts[i];
                temptProducts.RemoveAt(i);
                temptProducts.Insert(0, tempProduct);
                break;
            }
        }
        
        foreach (Product product in temptProducts)
        {
            // A product can list several inventory codes, so it can yield several cells. Codes
            // whose accessor is missing or outside the "balls" category are skipped.
            foreach (string inventoryString in product.GetInventoryItemCodes())
            {
                InventoryItem item = MonoSingleton<Evrario.Market.InventoryItemManager>.Instance.GetInventoryItem(inventoryString);
                InventoryItemAccessor accessor = MonoSingleton<InventoryItemThemeManager>.Instance.GetItemInformation(item.clientID);

                if (accessor && accessor.category == "balls")
                {
                    m_cellData.Add(new HoopSmashCustomiseCell.CellData(product, accessor));
                }
            }
        }
    }

    private void CreateGrid()
    {
        Transform gridTransform = m_grid.transform;
        float cellHeight = m_grid.cellSize.y;
        float spacing = m_grid.spacing.y;

        float totalHeight = 0.0f;

        for (int i = 0; i < m_cellData.Count; i++)
        {
            HoopSmashCustomiseCell cell = Instantiate(m_customiseCell, gridTransform);
            cell.Config(Refresh, m_cellData[i]);

            totalHeight += cellHeight;

            m_cells.Add(cell);
        }

        //See how many lines there are of cells
        int numberOfLines = Mathf.CeilToInt((float)m_cellData.Count / (float)m_grid.constraintCount);

        //Make sure we size the actual grids height correctly
        float gridHeight = ((numberOfLines + 1) * cellHeight) + ((numberOfLines - 1) * spacing);

        RectTransform scrollRect = m_grid.transform.parent.transform as RectTransform;
        RectTransform thisRect = m_grid.GetComponent<RectTransform>();

        // The height allows one row more than the cells fill. For example, 7 cells at 3 per row
        // make 3 lines, so the height is 4 cell heights plus 2 spacings. The parent's sizeDelta
        // height is subtracted before the result is applied.
        thisRect.sizeDelta = new Vector2(thisRect.sizeDelta.x, gridHeight - scrollRect.sizeDelta.y);
    }

    private void Refresh(HoopSmashCustomiseCell.CellData data)
    {
        // Every cell is refreshed, not only the pressed one, because equipping one ball also
        // changes the ball that was equipped before.
        for (int i = 0; i < m_cells.Count; i++)
        {
            m_cells[i].Refresh();
        }

        ConfigTopSection(data);
    }

    #endregion

    #region - Event Functions - 

    public void OnBackButtonPressed()
    {
        HoopSmashScreenManager.PopScreen();

        MonoSingleton<AudioManager>.Instance.Play(AudioClips.BUTTON_NEGATIVE);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Tells listeners the screen has closed, after the base teardown.
        GameEvents.SendCustomiseScreenClosed();
    }

    #endregion

}

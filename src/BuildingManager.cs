/*
 * Runs building placement. Each frame the mouse is snapped to a grid point through CellManager and
 * the hovered cell is highlighted. While isBuildingMode is on, a preview follows that point and is
 * coloured green or red by cell state and haventMoney. A left click calls TryBuild, which
 * instantiates currentBuilding, gives it its references and index, pays house trust, records it in
 * allBuildings and marks the cell occupied. A right click cancels and refunds the deposit.
 * allBuildings is shared: Building removes its own entry, and EnemyController picks targets from
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using TMPro;

public class BuildingManager : MonoBehaviour
{
    [SerializeField] private Canvas canvasForLife;
    [SerializeField] private Canvas canvasForDied;
    [SerializeField] private Manager manager;
    [SerializeField] private PlayerController playerController;
    [SerializeField] private CellManager cellManager;
    [SerializeField] private GameObject canvasForShop;

    /// <summary>
    /// Entry recorded at placement; EnemyController measures distance to position. level and
    /// position are set here only when the entry is created.
    /// </summary>
    [System.Serializable]
    public struct BuildingS
    {
        public Building building;
        public int level;
        public Vector3 position;

        public BuildingS(Building buildingscr, int levelI, Vector3 positionI)
        {
            building = buildingscr;
            level = levelI;
            position = positionI;
        }

    }
    public List<BuildingS> allBuildings = new List<BuildingS>();
    public SpriteRenderer currentPreview;
    public GameObject currentBuilding;

    public bool isBuildingMode;
    public bool canBuild;

    /// <summary>
    /// haventMoney blocks left clicks and turns the preview red. moneyInZalog is refunded on
    /// right-click cancel but zeroed without refund once a building is placed.
    /// </summary>
    public bool haventMoney;
    public int moneyInZalog;

    private bool canHighlight = true;
    private int highlightCount;
    private int numberBuilding;


    [SerializeField] private float increaseTrust1 = 10;
    [SerializeField] private float increaseTrust23 = 12.5f;
    [SerializeField] private float increaseTrust4 = 15f;



    void Start()
    {

    }

    void Update()
    {
        #region FindCell

        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0;

        Vector2Int gridMousePosition = cellManager.WorldToGridPosition(mousePosition);
        Vector3 placePosition = cellManager.GridToWorldPosition(gridMousePosition);

        CellScript nearestCell = cellManager.RaycastToCell(Input.mousePosition);


        if (nearestCell != null)
        {
            // A cell is highlighted only when it sits exactly on the snapped grid point and is not
            // already highlighted; each new highlight adds to highlightCount.
            if (nearestCell.gameObject.transform.position.Equals(placePosition))
            {
                if (nearestCell.basicColor == true)
                {
                    highlightCount += 1;
                    nearestCell.Highlight();
                }
            }
        }
        else if (nearestCell == null)
        {
            canHighlight = true;
            cellManager.AllUnhighlight();
        }
        #endregion

        // When a second cell gets highlighted, all highlights are cleared and the count reset.
        // Because the hovered cell's basicColor is true again, it is highlighted on the next
        // frame, so only the current cell stays lit.
        if (highlightCount > 1)
        {
            cellManager.AllUnhighlight();
            highlightCount = 0;
        }
        // Highlighting above still runs; only the preview and clicks are skipped while the pointer
        // is over UI or the shop is open.
        if (!isBuildingMode || EventSystem.current.IsPointerOverGameObject() || canvasForShop.activeInHierarchy)
        {
            return;
        }

        currentPreview.gameObject.transform.position = placePosition;

        if (nearestCell != null)
        {
            if (nearestCell.occupied == false && nearestCell.buildable == true)
            {
                canBuild = true;
            }
            else
            {
                canBuild = false;
            }
        }
        else if (nearestCell == null)
        {
            canBuild = false;
        }

        if (canBuild && !haventMoney)
        {
            currentPreview.color = Color.green;
        }
        else if (!canBuild || haventMoney)
        {
            currentPreview.color = Color.red;
        }

        // TryBuild checks the cell again itself, so a click on a red preview over an occupied cell
        // does nothing.
        if (Input.GetMouseButtonDown(0) && isBuildingMode && !haventMoney)
        {
            TryBuild(gridMousePosition);
        }
        if (Input.GetMouseButtonDown(1) && isBuildingMode)
        {
            CancelBuildingMode();
            ReturnMoney();
        }
    }

    private void ReturnMoney()
    {
        if (moneyInZalog != 0)
        {
            playerController.moneyNow += moneyInZalog;
            moneyInZalog = 0;
        }
    }


    private void CancelBuildingMode()
    {
        isBuildingMode = false;
        currentPreview.gameObject.SetActive(false);
        currentBuilding = null;
    }

    public void StartBuildingMode(GameObject building)
    {
        isBuildingMode = true;
        currentPreview.gameObject.SetActive(true);
        currentBuilding = building;
    }

    /// <summary>
    /// The cell is raycast again at click time rather than reusing the Update result.
    /// numberBuilding grows only on success, so indexBuilding equals the number of earlier
    /// placements.
    /// </summary>
    private void TryBuild(Vector2Int gridPosition)
    {
        CellScript nearestCell = cellManager.RaycastToCell(Input.mousePosition);

        if (nearestCell != null && nearestCell.occupied == false && nearestCell.buildable == true)
        {
            Vector3 placePosition = cellManager.GridToWorldPosition(gridPosition);
            GameObject newBuilding = Instantiate(currentBuilding, placePosition, Quaternion.identity);

            Building building = newBuilding.GetComponent<Building>();

            building.manager = this.manager;
            building.playerController = this.playerController;
            building.indexBuilding = numberBuilding;
            // Placement trust is paid only when the trust flag and a house flag are both set; the
            // first matching house flag wins.
            if (building.trust)
            {
                if (building.house1)
                {
                    BuyBuildingForTrust(increaseTrust1);
                }
                else if (building.house23)
                {
                    BuyBuildingForTrust(increaseTrust23);
                }
                else if (building.house4)
                {
                    BuyBuildingForTrust(increaseTrust4);
                }
            }

            allBuildings.Add(new BuildingS(building, building.level, newBuilding.transform.position));

            if (moneyInZalog != 0)
            {
                moneyInZalog = 0;
            }
            numberBuilding += 1;

            // Building.Delete reverses these two writes when the building is removed.
            nearestCell.visualRenderer.enabled = false;
            nearestCell.occupied = true;
            cellManager.AllUnhighlight();
            CancelBuildingMode();
        }
    }

    private void BuyBuildingForTrust(float increaseTrust)
    {
        playerController.trustNow += increaseTrust;
    }

    /// <summary>
    /// A time scale of 0 halts time-scaled movement and WaitForSeconds coroutines, such as Building
    /// healing and production.
    /// </summary>
    public void EndGame()
    {
        Time.timeScale = 0;
        canvasForDied.gameObject.SetActive(true);
        canvasForLife.gameObject.SetActive(false);
        canvasForShop.gameObject.SetActive(false);
    }
}

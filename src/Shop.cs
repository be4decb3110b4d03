/*
 * Opens and closes the shop canvas, pausing time while it is open, and starts placement of a
 * bought building. Each Buy method puts BuildingManager into building mode with a prefab and sets
 * the preview sprite. It then either moves the price from PlayerController.moneyNow into
 * buildingManager.moneyInZalog, or sets buildingManager.haventMoney when the player cannot pay.
 * Building mode starts in both cases, so BuildingManager learns the outcome only through those two
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    [SerializeField] private GameObject CanvasForLife;
    [SerializeField] private GameObject CanvasForShop;
    [SerializeField] private BuildingManager buildingManager;
    [SerializeField] private PlayerController playerController;

    /// <summary>
    /// Default prices in coins. All three wall pieces share priceForWall.
    /// </summary>
    [Header("Prices")]
    [SerializeField] private int priceForForge = 75;
    [SerializeField] private int priceForBank = 100;
    [SerializeField] private int priceForQuarry = 60;
    [SerializeField] private int priceForSawmill = 60;
    [SerializeField] private int priceForHouse1 = 50;
    [SerializeField] private int priceForHouse2 = 55;
    [SerializeField] private int priceForHouse3 = 55;
    [SerializeField] private int priceForHouse4 = 60;
    [SerializeField] private int priceForWall = 15;






    /// <summary>
    /// Prefabs passed to BuildingManager.StartBuildingMode, one per Buy method.
    /// </summary>
    [Header("Buildings")]
    [SerializeField] private GameObject house1;
    [SerializeField] private GameObject house2;
    [SerializeField] private GameObject house3;
    [SerializeField] private GameObject house4;
    [SerializeField] private GameObject bank;
    [SerializeField] private GameObject forge;
    [SerializeField] private GameObject quarry;
    [SerializeField] private GameObject sawmill;
    [SerializeField] private GameObject wallR;
    [SerializeField] private GameObject wallL;
    [SerializeField] private GameObject wallF;

    /// <summary>
    /// Sprites assigned to buildingManager.currentPreview after a Buy method starts building mode.
    /// </summary>
    [Header("Previews")]
    [SerializeField] private Sprite prevHouse1;
    [SerializeField] private Sprite prevHouse2;
    [SerializeField] private Sprite prevHouse3;
    [SerializeField] private Sprite prevHouse4;
    [SerializeField] private Sprite prevBank;
    [SerializeField] private Sprite prevForge;
    [SerializeField] private Sprite prevQuarry;
    [SerializeField] private Sprite prevSawmill;
    [SerializeField] private Sprite prevWallR;
    [SerializeField] private Sprite prevWallF;



    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// timeScale 0 freezes scaled-time gameplay while the shop is open, including coroutine waits
    /// such as SpawnEnemy's wave timers.
    /// </summary>
    public void OpenShop()
    {
        CanvasForLife.SetActive(false);
        CanvasForShop.SetActive(true);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Sets timeScale to 1 no matter what it was before the shop opened.
    /// </summary>
    public void CloseShop()
    {
        CanvasForLife.SetActive(true);
        CanvasForShop.SetActive(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// The forge costs 75 by default. With 80 coins the player keeps 5 and moneyInZalog grows by
    /// 75; with 70 coins nothing is charged and haventMoney is set.
    /// </summary>
    public void BuyForge()
    {
        buildingManager.StartBuildingMode(forge);
        buildingManager.currentPreview.sprite = prevForge;
        // The check uses >=, so holding exactly the price is enough and leaves 0.
        if (playerController.moneyNow >= priceForForge)
        {
            buildingManager.haventMoney = false;
            buildingManager.moneyInZalog += priceForForge;
            playerController.moneyNow -= priceForForge;
        }
        else
        {
            buildingManager.haventMoney = true;
        }
    }

    /// <summary>
    /// Same flow for the bank at 100 coins. moneyInZalog accumulates across purchases instead of
    /// being replaced.
    /// </summary>
    public void BuyBank()
    {
        buildingManager.StartBuildingMode(bank);
        buildingManager.currentPreview.sprite = prevBank;
        if (playerController.moneyNow >= priceForBank)
        {
            buildingManager.haventMoney = false;
            buildingManager.moneyInZalog += priceForBank;
            playerController.moneyNow -= priceForBank;
        }
        else
        {
            buildingManager.haventMoney = true;
        }
    }
    /// <summary>
    /// Quarry at 60 coins, following the same pay-or-flag flow as the forge.
    /// </summary>
    public void BuyQuarry()
    {
        buildingManager.StartBuildingMode(quarry);
        buildingManager.currentPreview.sprite = prevQuarry;
        if (playerController.moneyNow >= priceForQuarry)
        {
            buildingManager.haventMoney = false;
            buildingManager.moneyInZalog += priceForQuarry;
            playerController.moneyNow -= priceForQuarry;
        }
        else
        {
            buildingManager.haventMoney = true;
        }
    }
    /// <summary>
    /// Sawmill at 60 coins, same flow.
    /// </summary>
    public void BuySawmill()
    {
        buildingManager.StartBuildingMode(sawmill);
        buildingManager.currentPreview.sprite = prevSawmill;
        if (playerController.moneyNow >= priceForSawmill)
        {
            buildingManager.haventMoney = false;
            buildingManager.moneyInZalog += priceForSawmill;
            playerController.moneyNow -= priceForSawmill;
        }
        else
        {
            buildingManager.haventMoney = true;
        }
    }
    /// <summary>
    /// House 1 at 50 coins. For example, 150 starting coins leave 100.
    /// </summary>
    public void BuyHouse1()
    {
        buildingManager.StartBuildingMode(house1);
        buildingManager.currentPreview.sprite = prevHouse1;
        if (playerController.moneyNow >= priceForHouse1)
        {
            buildingManager.haventMoney = false;
            buildingManager.moneyInZalog += priceForHouse1;
            playerController.moneyNow -= priceForHouse1;
        }
        else
        {
            buildingManager.haventMoney = true;
        }
    }
    /// <summary>
    /// House 2 at 55 coins, same flow.
    /// </summary>
    public void BuyHouse2()
    {
        buildingManager.StartBuildingMode(house2);
        buildingManager.currentPreview.sprite = prevHouse2;
        if (playerController.moneyNow >= priceForHouse2)
        {
            buildingManager.haventMoney = false;
            buildingManager.moneyInZalog += priceForHouse2;
            playerController.moneyNow -= priceForHouse2;
        }
        else
        {
            buildingManager.haventMoney = true;
        }
    }
    /// <summary>
    /// House 3 at 55 coins, same flow.
    /// </summary>
    public void BuyHouse3()
    {
        buildingManager.StartBuildingMode(house3);
        buildingManager.currentPreview.sprite = prevHouse3;
        if (playerController.moneyNow >= priceForHouse3)
        {
            buildingManager.haventMoney = false;
            buildingManager.moneyInZalog += priceForHouse3;
            playerController.moneyNow -= priceForHouse3;
        }
        else
        {
            buildingManager.haventMoney = true;
        }
    }
    /// <summary>
    /// House 4 at 60 coins, the most expensive house.
    /// </summary>
    public void BuyHouse4()
    {
        buildingManager.StartBuildingMode(house4);
        buildingManager.currentPreview.sprite = prevHouse4;
        if (playerController.moneyNow >= priceForHouse4)
        {
            buildingManager.haventMoney = false;
            buildingManager.moneyInZalog += priceForHouse4;
            playerController.moneyNow -= priceForHouse4;
        }
        else
        {
            buildingManager.haventMoney = true;
        }
    }

    /// <summary>
    /// wallR prefab at priceForWall, which is 15 by default.
    /// </summary>
    public void BuyWallR()
    {
        buildingManager.StartBuildingMode(wallR);
        buildingManager.currentPreview.sprite = prevWallR;
        if (playerController.moneyNow >= priceForWall)
        {
            buildingManager.haventMoney = false;
            buildingManager.moneyInZalog += priceForWall;
            playerController.moneyNow -= priceForWall;
        }
        else
        {
            buildingManager.haventMoney = true;
        }
    }

    /// <summary>
    /// wallL prefab at the same priceForWall.
    /// </summary>
    public void BuyWallL()
    {
        buildingManager.StartBuildingMode(wallL);
        buildingManager.currentPreview.sprite = prevWallR;
        if (playerController.moneyNow >= priceForWall)
        {
            buildingManager.haventMoney = false;
            buildingManager.moneyInZalog += priceForWall;
            playerController.moneyNow -= priceForWall;
        }
        else
        {
            buildingManager.haventMoney = true;
        }
    }

    /// <summary>
    /// wallF prefab at priceForWall as well, so one of each of the three wall pieces costs 45 by
    /// default.
    /// </summary>
    public void BuyWallF()
    {
        buildingManager.StartBuildingMode(wallF);
        buildingManager.currentPreview.sprite = prevWallF;
        if (playerController.moneyNow >= priceForWall)
        {
            buildingManager.haventMoney = false;
            buildingManager.moneyInZalog += priceForWall;
            playerController.moneyNow -= priceForWall;
        }
        else
        {
            buildingManager.haventMoney = true;
        }
    }

}

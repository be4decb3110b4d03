/*
 * Models one placed building with a level, hit points, timed self-healing, resource output and up
 * to two paid upgrades. Update shows hit points each frame, starts Healing when damage reaches a
 * threshold, and at zero hit points removes its entry from BuildingManager.allBuildings and
 * destroys itself. Profit is the production entry point: producers add profit at once, while
 * converters spend `decrease` of an input and get their output from DecreaseValues after
 * timeToFarm. BuyLevel checks prices against PlayerController, then calls From1LevelTo2Level or
 * From2LevelTo3Level. Delete takes back trust and frees the grid cell. manager and
 * playerController must be set before use, which BuildingManager.TryBuild does at placement.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class Building : MonoBehaviour
{
    /// <summary>
    /// BuyLevel reads level to choose which price set applies, and Delete reads it to decide
    /// whether the upgrade trust bonus is taken back.
    /// </summary>
    public int level = 1;
    /// <summary>
    /// Set by BuildingManager at placement to the count of buildings placed before it.
    /// </summary>
    public int indexBuilding;

    /// <summary>
    /// hpStart is the ceiling that healing is measured against and grows with each upgrade;
    /// EnemyController.Kick lowers hpNow.
    /// </summary>
    [SerializeField] private int hpStart = 15;
    public int hpNow;

    /// <summary>
    /// profit is the amount paid per production; decrease is the input a converter consumes per
    /// cycle.
    /// </summary>
    public int profit = 1;
    public int decrease = 2;

    /// <summary>
    /// Seconds between heal ticks and the hit points restored per tick; upgrades shorten the first
    /// and may raise the second.
    /// </summary>
    public float timeToHealing = 60f;
    public int increaseHealing = 1;

    [SerializeField] private TextMeshProUGUI textForProfit;
    [SerializeField] private TextMeshProUGUI textForHp;


    #region Level2
    /// <summary>
    /// Money is always compared with its price, but every other resource is checked only when its
    /// price is non-zero; on purchase all seven prices are subtracted, and a zero price subtracts
    /// nothing.
    /// </summary>
    [Header("Level2")]

    [SerializeField] private int priceForlevelMoney2 = 30;
    [SerializeField] private int priceForlevelWood2 = 0;
    [SerializeField] private int priceForlevelTree2 = 0;
    [SerializeField] private int priceForlevelStone2 = 0;
    [SerializeField] private int priceForlevelProcStone2 = 0;
    [SerializeField] private int priceForlevelIron2 = 0;
    [SerializeField] private int priceForlevelProcIron2 = 0;

    /// <summary>
    /// With the default values the heal interval goes from 60 s to 55 s at level 2, and the heal
    /// amount stays at 1.
    /// </summary>
    public float increaseTimeToHealing2 = 5f;
    public int increaseCountHealing2 = 0;
    public int increaseHp2 = 5;

    /// <summary>
    /// BuyLevel hides the level 2 price panel and shows either the level 3 price panel or the max
    /// level marker, depending on canLevel3.
    /// </summary>
    [SerializeField] private GameObject priceForLevel2;
    [SerializeField] private GameObject priceForLevel3;
    [SerializeField] private GameObject maxLevel;

    [SerializeField] private Sprite spriteForLevel2;


    [SerializeField] private int increaseProfit2;
    [SerializeField] private int decreaseDecrease2;

    /// <summary>
    /// Subtracted from timeToFarm, so a converter's output arrives sooner after each upgrade.
    /// </summary>
    [SerializeField] private float decreaseTimeToFarm2;

    /// <summary>
    /// Trust bonus added at the level 1 to 2 upgrade and chosen by house flag; Delete subtracts the
    /// same amount for an upgraded house.
    /// </summary>
    [SerializeField] private float increaseTrustAfterUgrade1 = 6f;
    [SerializeField] private float increaseTrustAfterUgrade23 = 7f;
    [SerializeField] private float increaseTrustAfterUgrade4 = 8.5f;
    #endregion

    #region Level3

    /// <summary>
    /// When canLevel3 is false, level 2 is the cap: BuyLevel ignores level 2 buildings, the upgrade
    /// shows maxLevel, and Start skips writing the profit text.
    /// </summary>
    [Header("Level3")]

    [SerializeField] private bool canLevel3 = true;
    [SerializeField] private int priceForlevelMoney3 = 50;
    [SerializeField] private int priceForlevelWood3 = 0;
    [SerializeField] private int priceForlevelTree3 = 0;
    [SerializeField] private int priceForlevelStone3 = 0;
    [SerializeField] private int priceForlevelProcStone3 = 0;
    [SerializeField] private int priceForlevelIron3 = 0;
    [SerializeField] private int priceForlevelProcIron3 = 0;

    /// <summary>
    /// With the default values the heal interval goes 60 → 55 → 47.5 s and the heal amount goes 1 →
    /// 1 → 2 over the two upgrades.
    /// </summary>
    public float increaseTimeToHealing3 = 7.5f;
    public int increaseCountHealing3 = 1;

    public int increaseHp3 = 5;

    [SerializeField] private Sprite spriteForLevel3;


    [SerializeField] private int increaseProfit3;
    [SerializeField] private int decreaseDecrease3;

    [SerializeField] private float decreaseTimeToFarm3;

    

    #endregion

    /// <summary>
    /// Cleared inside Healing before its first yield, so only one heal cycle runs at a time even
    /// though Update checks every frame.
    /// </summary>
    private bool canHealing = true;
    public Manager manager;
    public PlayerController playerController;

    /// <summary>
    /// Profit and DecreaseValues test these flags in a fixed order (iron, money, wood, trust,
    /// stone, tree, procIron, procStone), so the first flag that is set decides the behaviour.
    /// </summary>
    public bool iron;
    public bool stone;

    public bool procStone;
    public bool procIron;
    public bool money;
    public bool wood;
    public bool tree;
    public bool trust;

    /// <summary>
    /// Select the trust paid by BuildingManager at placement and at the first upgrade, and the
    /// trust removed by Delete.
    /// </summary>
    public bool house1;
    public bool house23;
    public bool house4;

    public RectTransform profitUi;
    public Canvas canvasForUpgrade;


    public Animator animator;

    /// <summary>
    /// Seconds that DecreaseValues waits before paying a converter's output.
    /// </summary>
    public float timeToFarm = 1f;

    [SerializeField] private SpriteRenderer visual;
    /// <summary>
    /// After timeToClose seconds WaitToClose hides the upgrade canvas; openUpgrade records whether
    /// it is shown.
    /// </summary>
    [SerializeField] private float timeToClose = 20f;
    private bool openUpgrade;



    private void Start()
    {
        hpNow = hpStart;

        if (animator != null)
        {
            animator.ResetTrigger("Click");
        }

        // From1LevelTo2Level also writes textForProfit only when canLevel3 is set.
        if (!canLevel3)
            return;
        textForProfit.text = profit.ToString();
    }

    private void Update()
    {
        textForHp.text = hpNow.ToString();

        // The list entry is removed before Destroy, so EnemyController's nearest-building search
        // stops picking this building.
        if (hpNow <= 0)
        {
            FindAnyObjectByType<BuildingManager>().allBuildings.RemoveAll(entry => entry.building == this);
            Destroy(gameObject);
        }


        // Healing starts only at 2 or more below hpStart: with hpStart 15 it begins at 13 and not
        // at 14.
        if (canHealing)
        {
            if (hpNow <= hpStart - 2)
            {
                StartCoroutine(Healing());
            }
        }




    }

    /// <summary>
    /// The heal is applied at once and the wait comes afterwards, so the first tick is immediate
    /// and later ticks are spaced timeToHealing apart.
    /// </summary>
    private IEnumerator Healing()
    {
        canHealing = false;

        hpNow += increaseHealing;

        yield return new WaitForSeconds(timeToHealing);

        canHealing = true;

    }
    /// <summary>
    /// Any shortfall returns before anything is spent. Level 2 buildings upgrade only when
    /// canLevel3 is set, and a level 3 building is left unchanged.
    /// </summary>
    public void BuyLevel()
    {
        if (level == 1)
        {
            if (playerController.moneyNow >= priceForlevelMoney2)
            {
                if (priceForlevelWood2 != 0)
                {
                    if (playerController.woodNow < priceForlevelWood2)
                    {
                        return;
                    }
                }
                if (priceForlevelTree2 != 0)
                {
                    if (playerController.treeNow < priceForlevelTree2)
                    {
                        return;
                    }
                }
                if (priceForlevelStone2 != 0)
                {
                    if (playerController.stoneNow < priceForlevelStone2)
                    {
                        return;
                    }
                }
                if (priceForlevelIron2 != 0)
                {
                    if (playerController.ironNow < priceForlevelIron2)
                    {
                        return;
                    }
                }
                if (priceForlevelProcStone2 != 0)
                {
                    if (playerController.procStoneNow < priceForlevelProcStone2)
                    {
                        return;
                    }
                }
                if (priceForlevelProcIron2 != 0)
                {
                    if (playerController.procIronNow < priceForlevelProcIron2)
                    {
                        return;
                    }
                }
                // Subtraction happens only after every check has passed, so a failed purchase
                // never charges part of the price.
                playerController.moneyNow -= priceForlevelMoney2;
                playerController.treeNow -= priceForlevelTree2;
                playerController.woodNow -= priceForlevelWood2;
                playerController.stoneNow -= priceForlevelStone2;
                playerController.ironNow -= priceForlevelIron2;
                playerController.procIronNow -= priceForlevelProcIron2;
                playerController.procStoneNow -= priceForlevelProcStone2;
                if (!canLevel3)
                {
                    priceForLevel2.SetActive(false);
                    maxLevel.SetActive(true);
                }
                else
                {
                    priceForLevel2.SetActive(false);
                    priceForLevel3.SetActive(true);
                }
               
                // Stats change only after payment and the panel swap.
                From1LevelTo2Level();

            }
        }
        else if (level == 2)
        {
            
            if (canLevel3)
            {
                if (playerController.moneyNow >= priceForlevelMoney3)
                {
                    if (priceForlevelWood3 != 0)
                    {
                        if (playerController.woodNow < priceForlevelWood3)
                        {
                            return;
                        }
                    }
                    if (priceForlevelTree3 != 0)
                    {
                        if (playerController.treeNow < priceForlevelTree3)
                        {
                            return;
                        }
                    }
                    if (priceForlevelStone3 != 0)
                    {
                        if (playerController.stoneNow < priceForlevelStone3)
                        {
                            return;
                        }
                    }
                    if (priceForlevelIron3 != 0)
                    {
                        if (playerController.ironNow < priceForlevelIron3)
                        {
                            return;
                        }
                    }
                    if (priceForlevelProcStone3 != 0)
                    {
                        if (playerController.procStoneNow < priceForlevelProcStone3)
                        {
                            return;
                        }
                    }
                    if (priceForlevelProcIron3 != 0)
                    {
                        if (playerController.procIronNow < priceForlevelProcIron3)
                        {
                            return;
                        }
                    }
                    playerController.moneyNow -= priceForlevelMoney3;
                    playerController.treeNow -= priceForlevelTree3;
                    playerController.woodNow -= priceForlevelWood3;
                    playerController.stoneNow -= priceForlevelStone3;
                    playerController.ironNow -= priceForlevelIron3;
                    playerController.procIronNow -= priceForlevelProcIron3;
                    playerController.procStoneNow -= priceForlevelProcStone3;
                    
                    priceForLevel3.SetActive(false);
                    maxLevel.SetActive(true);

                    From2LevelTo3Level();
                }
            }

        }
    }

    /// <summary>
    /// Raises current and maximum hit points by the same amount, so damage already taken is kept:
    /// 10/15 with +5 becomes 15/20.
    /// </summary>
    public void From1LevelTo2Level()
    {
       
        level = 2;

        visual.sprite = spriteForLevel2;

        hpNow += increaseHp2;
        hpStart += increaseHp2;
        timeToHealing -= increaseTimeToHealing2;
        increaseHealing += increaseCountHealing2;
        profit += increaseProfit2;
        if (canLevel3)
        {
            textForProfit.text = profit.ToString();
        }
        // Only one house flag pays out. Delete takes this same bonus back for a level 2 or 3 house.
        if (house1)
        {
            playerController.trustNow += increaseTrustAfterUgrade1;
        }
        else if (house23)
        {
            playerController.trustNow += increaseTrustAfterUgrade23;
        }
        else if (house4)
        {
            playerController.trustNow += increaseTrustAfterUgrade4;
        }

        // A lower decrease makes a converter consume less input per cycle, and a lower timeToFarm
        // makes its output arrive sooner.
        decrease -= decreaseDecrease2;
        timeToFarm -= decreaseTimeToFarm2;
    }

    /// <summary>
    /// Same stat steps as the first upgrade but with no trust bonus; textForProfit is written
    /// without a check because BuyLevel reaches this method only when canLevel3 is set.
    /// </summary>
    public void From2LevelTo3Level()
    {
        level = 3;

        visual.sprite = spriteForLevel3;


        hpNow += increaseHp3;
        hpStart += increaseHp3;
        timeToHealing -= increaseTimeToHealing3;
        increaseHealing += increaseCountHealing3;
        profit += increaseProfit3;
        textForProfit.text = profit.ToString();

        decrease -= decreaseDecrease3;
        timeToFarm -= decreaseTimeToFarm3;
    }

    /// <summary>
    /// Removes a fixed trust amount per house type, plus the upgrade bonus at level 2 or higher.
    /// Because the flags are tested with separate ifs, each flag that is set costs trust. With the
    /// default values a level 2 house23 building loses 6.25 + 7 = 13.25.
    /// </summary>
    public void Delete()
    {
        if (house1)
        {
            if (level == 1)
            {
                playerController.trustNow -= 5;
            }
            else if (level >= 2)
            {
                playerController.trustNow -= 5;
                playerController.trustNow -= increaseTrustAfterUgrade1;
            }
                
        }
        if (house23)
        {
            if (level == 1)
            {
                playerController.trustNow -= 6.25f;
            }
            else if (level >= 2)
            {
                playerController.trustNow -= 6.25f;
                playerController.trustNow -= increaseTrustAfterUgrade23;
            }
                
        }
        if (house4)
        {
            if (level == 1)
            {
                playerController.trustNow -= 7.5f;
            }
            else if (level >= 2)
            {
                playerController.trustNow -= 7.5f;
                playerController.trustNow -= increaseTrustAfterUgrade4;
            }
                
        }
        // When Manager returns a cell for this position, the cell is marked free and its sprite
        // shown again, so BuildingManager.TryBuild accepts it.
        CellScript nearestCell = manager.RaycastToCell(transform.position);

        if (nearestCell != null)
        {
            nearestCell.occupied = false;
            nearestCell.visualRenderer.enabled = true;
        }
        // Removed from the list before Destroy, as in Update.
        FindAnyObjectByType<BuildingManager>().allBuildings.RemoveAll(entry => entry.building == this);
        Destroy(this.gameObject);

    }

    /// <summary>
    /// The coroutine is started by name so that StopCoroutine with the same name can cancel the
    /// pending auto-close when the player closes the canvas by hand.
    /// </summary>
    public void MouseRightClick()
    {
        openUpgrade = !openUpgrade;

        if (openUpgrade)
        {
            canvasForUpgrade.gameObject.SetActive(true);
            StartCoroutine("WaitToClose");
        }
        else 
        {
            canvasForUpgrade.gameObject.SetActive(false);
            StopCoroutine("WaitToClose");
        }
      
    }

    /// <summary>
    /// Resetting openUpgrade lets the next right click open the canvas again instead of closing it.
    /// </summary>
    private IEnumerator WaitToClose()
    {
        yield return new WaitForSeconds(timeToClose);
        canvasForUpgrade.gameObject.SetActive(false);
        openUpgrade = false;
    }
    /// <summary>
    /// A converter without enough input returns without spending. Example: tree with decrease 2 and
    /// treeNow 5 leaves treeNow 3, and woodNow rises by profit after timeToFarm.
    /// </summary>
    public void Profit()
    {
        if (iron)
        {
            playerController.ironNow += profit;
            return;
        }
        else if (money)
        {
            playerController.moneyNow += profit;
            if (animator != null)
            {
                // A random offset for the popup keeps repeated money popups from stacking on the
                // same spot.
                float randomX = Random.Range(0, 15f);
                float randomY = Random.Range(-5f, 5f);
                profitUi.anchoredPosition = new Vector2(randomX, randomY);
                animator.ResetTrigger("Click");
                animator.SetTrigger("Click");
            }
            return;
        }
        else if (wood)
        {
            playerController.woodNow += profit;
            return;
        }
        // Trust buildings produce nothing here; their trust comes from placement and upgrades in
        // BuildingManager and From1LevelTo2Level.
        if (trust)
        {
            return;
        }
        if (stone)
        {
            playerController.stoneNow += profit;
        }
        else if (tree)
        {
            if (playerController.treeNow >= decrease)
            {
                playerController.treeNow -= decrease;
            }   
            else
            {
                return;
            }
            StartCoroutine(DecreaseValues());
        }
        else if (procIron)
        {
            if (playerController.ironNow >= decrease)
            {
                playerController.ironNow -= decrease;
            }      
            else
            {
                return;
            }
            StartCoroutine(DecreaseValues());
        }
        else if (procStone)
        {
            if (playerController.stoneNow >= decrease)
            {
                playerController.stoneNow -= decrease;
            }
            else
            {
                return;
            }
            StartCoroutine(DecreaseValues());
        }
    }

    /// <summary>
    /// profit is read after the wait, so an upgrade made during the wait changes the amount paid.
    /// </summary>
    private IEnumerator DecreaseValues()
    {
        yield return new WaitForSeconds(timeToFarm);

        if (iron)
        {
            playerController.ironNow += profit;
            yield break;
        }
        else if (money)
        {
            playerController.moneyNow += profit;
            yield break;
        }
        else if (wood)
        {
            playerController.woodNow += profit;
            yield break;
        }
        else if (trust)
        {
            playerController.trustNow += profit; 
            yield break;
        }
        else if (stone)
        {
            playerController.stoneNow += profit;
        }
        else if (tree)
        {
            // A tree converter pays its output as wood, not as trees.
            playerController.woodNow += profit;
            if (animator != null)
            {
                float randomX = Random.Range(-8, 22f);
                float randomY = Random.Range(0f, 4f);
                profitUi.anchoredPosition = new Vector2(randomX, randomY);
                animator.ResetTrigger("Click");
                animator.SetTrigger("Click");
            }
        }
        else if (procIron)
        {
            // Processed output is credited to the proc counters, while Profit spent the raw
            // ironNow or stoneNow.
            playerController.procIronNow += profit;
            if (animator != null)
            {
                float randomX = Random.Range(-7, 22f);
                float randomY = Random.Range(-8f, 4f);
                profitUi.anchoredPosition = new Vector2(randomX, randomY);
                animator.ResetTrigger("Click");
                animator.SetTrigger("Click");
            }
        }
        else if (procStone)
        {
            playerController.procStoneNow += profit;
            if (animator != null)
            {
                float randomX = Random.Range(-7, 17f);
                float randomY = Random.Range(-4f, 4f);
                profitUi.anchoredPosition = new Vector2(randomX, randomY);
                animator.ResetTrigger("Click");
                animator.SetTrigger("Click");
            }
        }
    }


}

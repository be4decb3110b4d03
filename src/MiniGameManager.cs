/*
 * Runs a click-the-circle mini-game for gathering a tree, stone or iron deposit. A StartGame
 * method hides the main canvas, shows the matching canvas and tool, disables player control,
 * points the shared "Now" fields at that resource's panel, spawn area and score text, and spawns
 * the first circle. While gameActive is true, Update refreshes the score text and tool cursor and
 * ends the game when scoreNow reaches maxScore. ExitGameAfterWin pays out and schedules a respawn;
 * ExitGame only restores the normal view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using TMPro;
using UnityEngine.Serialization;

public class MiniGameManager : MonoBehaviour
{
    [SerializeField] private int maxScore = 10; // Количество точек для завершения мини-игры
    [SerializeField] private int rewardForTree = 2; // Награда после мини-игры (дерево)
    [SerializeField] private int rewardForIron = 2; // Награда после мини-игры (руда)
    [SerializeField] private int rewardForStone = 2; // Награда после мини-игры (камень)
    [SerializeField] private float timeRespawnTree = 45; // Время респавна ресурса (дерево)
    [SerializeField] private float timeRespawnStone = 60; // Время респавна ресурса (камень)
    [SerializeField] private float timeRespawnIron = 75; // Время респавна ресурса (руда)
    [SerializeField] private SpawnBioms spawnBioms; // Класс для спавна биомов
    [SerializeField]private RectTransform pickaxeForStone; // Изображение кирки на канвасе
    [SerializeField]private RectTransform axe; // Изображение топора на канвасе
    [SerializeField]private RectTransform pickaxeForIron; // Изображение кирки на канвасе
    [SerializeField]private PlayerController playerController;
    [SerializeField]private GameObject prefabCircleForIron; //префаб кружка
    [SerializeField]private GameObject prefabCircleForTreeAndStone; //префаб кружка
    /// <summary>
    /// Holds the prefab chosen by the current StartGame call, not a spawned instance; instances go
    /// to currentCircle.
    /// </summary>
    private GameObject circle;//хранение кружка при спавне
    [SerializeField]private Canvas canvasForTree;
    [SerializeField]private Canvas canvasForStone;
    [SerializeField]private Canvas canvasForIron;
    [SerializeField]private Canvas canvasForLife;
    [SerializeField]private TextMeshProUGUI textScoreTree;
    [SerializeField]private TextMeshProUGUI textScoreStone;
    [SerializeField] private TextMeshProUGUI textScoreIron;
    private TextMeshProUGUI textScoreNow;
    [SerializeField]private RectTransform areaSpawnForTree;
    [SerializeField]private RectTransform areaSpawnForStone;
    [SerializeField]private RectTransform areaSpawnForiron;
    /// <summary>
    /// Together with gamePanelNow, chosen per resource by the StartGame methods and read by
    /// SpawnNewCircle to size and parent each new circle.
    /// </summary>
    private RectTransform areaSpawnNow;
    [SerializeField]private GameObject gamePanelForTree;
    [SerializeField]private GameObject gamePanelForStone;
    [SerializeField]private GameObject gamePanelForIron;
    private GameObject gamePanelNow;
    public int scoreNow;
    public bool gameActive;
    private GameObject currentBiom;
    /// <summary>
    /// 1 selects tree, 2 stone, 3 iron in Update and both exit paths; any other value moves no tool
    /// and grants no reward or respawn.
    /// </summary>
    private int numberBiom;
    private GameObject currentCircle;
    [SerializeField] private GameObject prefTree;
    [SerializeField] private GameObject prefStone;
    [SerializeField] private GameObject prefIron;


    void Start()
    {
        
    }
    
    void Update()
    {
        // Nothing runs between games, including the win check, so a finished game cannot pay out
        // twice.
        if (!gameActive) return;
        // Example: with scoreNow 3 and maxScore 10 the text reads "3/10".
        textScoreNow.text = scoreNow.ToString() + "/" + maxScore;
        if (numberBiom == 1)
        {
            // Преобразуем позицию мыши в локальные координаты UI канваса
            Vector3 mousePos = Input.mousePosition;
            Vector2 canvasPos;
            // Converts the screen-space mouse position into the tree canvas's local space so the
            // axe image follows the cursor; the canvas camera is passed so camera-based canvases
            // convert correctly.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasForTree.transform as RectTransform, mousePos, canvasForTree.worldCamera, out canvasPos);
            axe.anchoredPosition = canvasPos;
        }
        else if(numberBiom == 2)
        {
            // Преобразуем позицию мыши в локальные координаты UI канваса
            Vector3 mousePos = Input.mousePosition;
            Vector2 canvasPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasForStone.transform as RectTransform, mousePos, canvasForStone.worldCamera, out canvasPos);
            pickaxeForStone.anchoredPosition = canvasPos;
        }
        else if(numberBiom == 3)
        {
            // Преобразуем позицию мыши в локальные координаты UI канваса
            Vector3 mousePos = Input.mousePosition;
            Vector2 canvasPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasForIron.transform as RectTransform, mousePos, canvasForIron.worldCamera, out canvasPos);
            pickaxeForIron.anchoredPosition = canvasPos;
        }

        // Проверяем, набрал ли игрок достаточно очков для завершения мини-игры
        if (scoreNow >= maxScore)
        {
            // Checked after the text refresh; >= also catches a score that jumps past maxScore.
            ExitGameAfterWin();
        }
    }

    /// <summary>
    /// The number argument, not which StartGame method is called, decides the tool Update moves and
    /// the reward and respawn; this path lines up only when number is 1.
    /// </summary>
    public void StartGameTree(GameObject biom, int number)//начало мини-игры, нужно для открытия нужных канвасов
    {
        axe.gameObject.SetActive(true);
        pickaxeForStone.gameObject.SetActive(false);
        pickaxeForIron.gameObject.SetActive(false);
        numberBiom = number;
        currentBiom = biom;
        canvasForLife.gameObject.SetActive(false);
        canvasForTree.gameObject.SetActive(true);
        canvasForStone.gameObject.SetActive(false);
        canvasForIron.gameObject.SetActive(false);
        // Disabling the PlayerController component stops its Update while the mini-game uses the
        // mouse.
        playerController.enabled = false;
        circle = prefabCircleForTreeAndStone;
        areaSpawnNow = areaSpawnForTree;
        gamePanelNow = gamePanelForTree;
        textScoreNow = textScoreTree;
        gameActive = true;
        // Must follow setting gameActive, because SpawnNewCircle returns at once while the game is
        // inactive.
        SpawnNewCircle();
    }
    public void StartGameStone(GameObject biom, int number)//начало мини-игры, нужно для открытия нужных канвасов
    {
        axe.gameObject.SetActive(false);
        pickaxeForStone.gameObject.SetActive(true);
        pickaxeForIron.gameObject.SetActive(false);
        numberBiom = number;
        currentBiom = biom;
        canvasForLife.gameObject.SetActive(false);
        canvasForTree.gameObject.SetActive(false);
        canvasForStone.gameObject.SetActive(true);
        canvasForIron.gameObject.SetActive(false);
        playerController.enabled = false;
        circle = prefabCircleForTreeAndStone;
        gamePanelNow = gamePanelForStone;
        textScoreNow = textScoreStone;
        areaSpawnNow = areaSpawnForStone;
        gameActive = true;
        SpawnNewCircle();
    }
    public void StartGameIron(GameObject biom, int number)//начало мини-игры, нужно для открытия нужных канвасов
    {
        axe.gameObject.SetActive(false);
        pickaxeForStone.gameObject.SetActive(false);
        pickaxeForIron.gameObject.SetActive(true);
        numberBiom = number;
        currentBiom = biom;
        canvasForLife.gameObject.SetActive(false);
        canvasForTree.gameObject.SetActive(false);
        canvasForStone.gameObject.SetActive(false);
        canvasForIron.gameObject.SetActive(true);
        playerController.enabled = false;
        circle = prefabCircleForIron;
        gamePanelNow = gamePanelForIron;
        textScoreNow = textScoreIron;
        areaSpawnNow = areaSpawnForiron;
        gameActive = true;
        SpawnNewCircle();
    }

    private void SpawnNewCircle()
    {
        if (!gameActive) return;
        // Удаляем предыдущий кружок
        if(currentCircle != null)
            Destroy(currentCircle);

        // Создаем новый кружок
        currentCircle = Instantiate(circle, gamePanelNow.transform);
        // Gives the circle a back-reference to this manager; both circle prefabs need a Circle
        // component or this line throws.
        currentCircle.GetComponent<Circle>().gameManager = this;

        // Устанавливаем рандомное место появления кружка внутри первой панели
        RectTransform circleRectTransform = currentCircle.GetComponent<RectTransform>();
        // Picks a random point in a rectangle the size of the spawn area, centred on the panel's
        // origin; e.g. a 400x300 area gives x in -200..200 and y in -150..150.
        Vector2 randomPosition = new Vector2(Random.Range(-areaSpawnNow.rect.width / 2, areaSpawnNow.rect.width / 2),
                                            Random.Range(-areaSpawnNow.rect.height / 2, areaSpawnNow.rect.height / 2));
        circleRectTransform.localPosition = randomPosition;
    }

    /// <summary>
    /// Destroys the circle passed in, then SpawnNewCircle also destroys currentCircle; once the
    /// game has ended no replacement is spawned.
    /// </summary>
    public void CircleExpired(GameObject circle)
    {
        // Уничтожаем кружок и создаем новый
        Destroy(circle);
        SpawnNewCircle();
    }

    /// <summary>
    /// Called from Update when the score target is met; clearing gameActive first keeps Update from
    /// calling it again.
    /// </summary>
    public void ExitGameAfterWin()
    {
        gameActive = false;
        playerController.enabled = true;
        // The deposit position is read by value before Destroy(currentBiom) below, and the
        // coroutine runs on this manager, so the respawn wait outlives the deposit.
        if(numberBiom == 1)
            StartCoroutine(spawnBioms.WaitTimeAndSpawn(currentBiom.transform.position, prefTree, timeRespawnTree, 1));
        else if(numberBiom == 2)
            StartCoroutine(spawnBioms.WaitTimeAndSpawn(currentBiom.transform.position, prefStone, timeRespawnStone, 2));
        else if(numberBiom == 3)
            StartCoroutine(spawnBioms.WaitTimeAndSpawn(currentBiom.transform.position, prefIron, timeRespawnIron, 3));
        axe.gameObject.SetActive(false);
        pickaxeForStone.gameObject.SetActive(false);
        pickaxeForIron.gameObject.SetActive(false);
        if (numberBiom == 1)
        {
            playerController.treeNow += rewardForTree;
        }
        else if(numberBiom == 2)
        {
            playerController.stoneNow += rewardForStone;
        }
        else if(numberBiom == 3)
        {
            playerController.ironNow += rewardForIron;
        }

        canvasForLife.gameObject.SetActive(true);
        canvasForTree.gameObject.SetActive(false);
        canvasForStone.gameObject.SetActive(false);
        canvasForIron.gameObject.SetActive(false);
        // The StartGame methods do not reset scoreNow, so the next game starts from the zero set
        // here.
        scoreNow = 0;
        Destroy(currentCircle);
        // Unity defers destroying the deposit until the end of the frame.
        Destroy(currentBiom);
    }
    /// <summary>
    /// Leaves without finishing: restores the view and player control and removes the circle, but
    /// grants no reward, schedules no respawn and leaves the deposit in place.
    /// </summary>
    public void ExitGame()
    {
        gameActive = false;
        playerController.enabled = true;
        axe.gameObject.SetActive(false);
        pickaxeForStone.gameObject.SetActive(false);
        pickaxeForIron.gameObject.SetActive(false);
        canvasForLife.gameObject.SetActive(true);
        canvasForTree.gameObject.SetActive(false);
        canvasForStone.gameObject.SetActive(false);
        canvasForIron.gameObject.SetActive(false);
        scoreNow = 0;
        Destroy(currentCircle);
    }
}

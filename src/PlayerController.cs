/*
 * Handles the player's per-frame input and holds the resource counters that other scripts change.
 * Middle-mouse drag pans the main camera and the wheel zooms it, then LateUpdate clamps its
 * position to the map. In attack mode the sword follows the cursor, and a left click starts the
 * Attack coroutine, which damages each enemy that Sword has put in the enemys list. Outside attack
 * mode, clicks go to MiniGameManager for trees, stone and iron, or to the Building under the
 * cursor. Each frame the counters are copied to the UI, and Escape toggles pause through
 * Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private GameObject sword;
    [SerializeField] private Animator animatorForSword;
    [SerializeField] private float timeToKick = 1;
    [SerializeField] private float timeAnim = 0.5f;
    /// <summary>
    /// Sword's trigger callbacks add and remove entries, so the list holds the enemies currently
    /// touching the sword collider.
    /// </summary>
    public List<EnemyController> enemys = new List<EnemyController>();
    public bool startAttackMode;
    private bool nowAttackMode;
    /// <summary>
    /// Stays false for the whole Attack coroutine, so clicks during the swing and the cooldown are
    /// ignored.
    /// </summary>
    private bool canAttack = true;
    /// <summary>
    /// Set once in Start from damageForStart, then subtracted from each hit enemy's hpNow.
    /// </summary>
    private int damageNow;
    [SerializeField] private int damageForStart;

    [SerializeField] private MiniGameManager miniGameManager;



    [SerializeField] private Manager manager;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private AudioSource fon;
    [SerializeField] private AudioSource sound;
    [SerializeField] private float timeClick = 0.0625f;

    [SerializeField] private Canvas canvasForLive;
    [SerializeField] private Canvas canvasForPause;

    [SerializeField] private TextMeshProUGUI textMoney;
    [SerializeField] private TextMeshProUGUI textWood;
    [SerializeField] private TextMeshProUGUI textForTree;
    [SerializeField] private TextMeshProUGUI textIron;
    [SerializeField] private TextMeshProUGUI textForProcIron;
    [SerializeField] private TextMeshProUGUI textForStone;
    [SerializeField] private TextMeshProUGUI textForProcStone;
    [SerializeField] private Slider sliderForTrust;
    [SerializeField] private BuildingManager buildingManager;
    [SerializeField] private float speedChangeSlider = 1;


    /// <summary>
    /// Shop, Tree and Stone change these public counters and SaveManager reads them. Update mirrors
    /// them to the text fields every frame.
    /// </summary>
    [Header("Values")]
    public int moneyNow;
    public int woodNow;
    public int treeNow;
    public int ironNow;
    public int procIronNow;
    public int stoneNow;
    public int procStoneNow;
    /// <summary>
    /// Target value for the trust slider, which eases toward it in Update instead of jumping there.
    /// </summary>
    public float trustNow;
    private bool openPause;
    /// <summary>
    /// True while the pause canvas is shown. Escape reads it to decide which way to toggle.
    /// </summary>
    public bool pause;

    [Header("MoveCamera")]
    [SerializeField] private Camera cameraForMap;
    [SerializeField] private float speedMove;
    [SerializeField] private float zoomSpeed = 5f;
    [SerializeField] private float minZoom = 6f;
    [SerializeField] private float maxZoom = 10f;

    /// <summary>
    /// Mouse screen position from the previous drag frame. It is reset every frame while dragging,
    /// so each pan step uses only that frame's delta.
    /// </summary>
    Vector3 dragOrigin;
    bool isDraging;

    IEnumerator Attack()
    {
        // Cleared before the first yield, since StartCoroutine runs synchronously up to it; a
        // second click cannot start another swing.
        canAttack = false;
        // Resetting first means at most one pending trigger exists for each attack.
        animatorForSword.ResetTrigger("Click");
        animatorForSword.SetTrigger("Click");
        // Damage lands timeAnim seconds into the swing. These waits use scaled time, so they hold
        // while Time.timeScale is 0.
        yield return new WaitForSeconds(timeAnim);
        // Every enemy in the list at that moment loses damageNow hp and has Hit called.
        foreach (var enemy in enemys)
        {
            enemy.hpNow -= damageNow;
            enemy.Hit();
        }
        // With the defaults, attacks can repeat every 0.5 + 1 = 1.5 seconds.
        yield return new WaitForSeconds(timeToKick);
        
        canAttack = true;


    }
    void Start()
    {
        damageNow = damageForStart;
    }

    /// <summary>
    /// Called by SpawnEnemy when a wave begins. Shows the sword and switches left click in Update
    /// from gathering to attacking.
    /// </summary>
    public void StartAttackMode()
    {
        sword.SetActive(true);
        nowAttackMode = true;
    }

    /// <summary>
    /// Called by SpawnEnemy when a wave ends. Hides the sword and returns left click to resources
    /// and buildings.
    /// </summary>
    public void EndAttackMode()
    {
        sword.SetActive(false);
        nowAttackMode = false;
    }
    /// <summary>
    /// Runs after every Update, so the clamp covers this frame's panning. It limits the camera's
    /// centre, not its visible edges, to x -190..184 and y -87..89.
    /// </summary>
    private void LateUpdate()
    {
        //Вычисляем границы для тайлмапа
        Vector3 pos = Camera.main.transform.position;
        pos.x = Mathf.Clamp(pos.x, -190, 184);
        pos.y = Mathf.Clamp(pos.y, -87, 89);



        //Присваиваем новую позицию
        Camera.main.transform.position = pos;
    }
    

     void Update()
    {
        // Mouse button 2, the middle button, starts and ends a map drag.
        if (Input.GetMouseButtonDown(2))
        {
            dragOrigin = Input.mousePosition;
            isDraging = true;
        }
        if (Input.GetMouseButtonUp(2))
        {
            isDraging = false;
        }
        if (isDraging)
        {
            // Converting the pixel delta to viewport units makes panning independent of screen
            // size. For a full-screen camera, a drag across the whole width gives about 1, which
            // moves the camera speedMove world units.
            Vector3 difference = Camera.main.ScreenToViewportPoint(Input.mousePosition - dragOrigin);
            Vector3 move = new Vector3(difference.x * speedMove, difference.y * speedMove, 0);
            // Moving opposite to the mouse keeps the map under the cursor.
            Camera.main.transform.Translate(-move, Space.World);
            dragOrigin = Input.mousePosition;
        }


        if (nowAttackMode)
        {
            // Zeroing z keeps the sword on the 2D plane instead of at the camera's depth.
            Vector3 mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mp.z = 0f;
            sword.transform.position = mp;
            if (Input.GetMouseButtonDown(0) && canAttack)
            {
                StartCoroutine(Attack());
            }
        }
        
        else
        {
            // The raycast runs before the click checks because both the left-click and right-click
            // branches use it.
            Building building = manager.RaycastToBuilding(Input.mousePosition);
            // Clicks are ignored in building mode and while the pointer is over UI.
            if (!buildingManager.isBuildingMode && Input.GetMouseButtonDown(0) &&
                             !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                Tree tree = manager.RaycastToTree(Input.mousePosition);
                Stone stone = manager.RaycastToStone(Input.mousePosition);
                Iron iron = manager.RaycastToIron(Input.mousePosition);
                // Resources take priority over buildings, in the order tree, stone, iron. The
                // codes 1, 2 and 3 are the same ones SpawnBioms.WaitTimeAndSpawn uses for these
                // kinds.
                if (tree != null)
                {
                    miniGameManager.StartGameTree(tree.gameObject, 1);

                }
                else if (stone != null)
                {
                    miniGameManager.StartGameStone(stone.gameObject, 2);

                }
                else if (iron != null)
                {
                    miniGameManager.StartGameIron(iron.gameObject, 3);

                }
                else if (building != null)
                {
                    building.Profit();
                }
            }
            if (!buildingManager.isBuildingMode && Input.GetMouseButtonDown(1) &&
                             !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && building != null)
            {
                Debug.Log("1");
                // Right click reaches buildings only, never resources.
                building.MouseRightClick();
            }
        }


            
        
            
        textMoney.text = moneyNow.ToString();
        textForTree.text = treeNow.ToString();
        textWood.text = woodNow.ToString();
        textIron.text = ironNow.ToString();
        textForProcIron.text = procIronNow.ToString();
        textForStone.text = stoneNow.ToString();
        textForProcStone.text = procStoneNow.ToString();

        // Each frame closes the fraction speedChangeSlider * deltaTime of the remaining gap, for
        // example 1 * 0.016 ≈ 1.6% at 60 fps. deltaTime is 0 while paused, so the slider stops.
        sliderForTrust.value = Mathf.Lerp(sliderForTrust.value, trustNow, speedChangeSlider * Time.deltaTime);



        float scroll = Input.GetAxis("Mouse ScrollWheel");

        // Wheel input over UI is left to ScrollView instead of zooming the map.
        if (scroll != 0 && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            // Изменяем размер области, которую видит камера
            Camera.main.orthographicSize -= scroll * zoomSpeed;
            // Wheel up gives a positive scroll and a smaller orthographic size, which zooms in.
            // For example, 0.1 * 5 shrinks the size by 0.5, and the clamp then keeps it within
            // 6..10.
            Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, minZoom, maxZoom);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {

            // Update keeps running at timeScale 0, which lets a second Escape read pause and
            // resume.
            openPause = !pause;
            canvasForLive.gameObject.SetActive(!openPause);
            canvasForPause.gameObject.SetActive(openPause);

            if (openPause)
            {
                // Disabling the BuildingManager component stops its Update calls for the duration
                // of the pause.
                buildingManager.enabled = false;
                Time.timeScale = 0f;
                pause = true;
                sound.Pause();
                fon.Pause();
            }
            else
            {
                buildingManager.enabled = true;
                Time.timeScale = 1f;
                pause = false;
                sound.UnPause();
                fon.UnPause();
            }
        }
    }


    public void Restart()
    {
        // Time.timeScale is global and survives a scene load, so it is reset before scene index 0
        // is reloaded.
        Time.timeScale = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }


}

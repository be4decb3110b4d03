/*
 * Runs timed enemy waves. After timeToStart seconds the first wave begins: the player enters
 * attack mode, and Update spawns one enemy per frame at a random spawn point until the wave's
 * count is reached. Each wave end raises enemy health and count, leaves attack mode, and schedules
 * the next wave timeBetweenWaves seconds later. A "soon" text appears 5 seconds before each wave
 * and is hidden when the wave starts.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SpawnEnemy : MonoBehaviour
{
    [SerializeField] private BuildingManager buildingManager;
    [SerializeField] private PlayerController playerController;

    [SerializeField] private GameObject enemyPref;
    [SerializeField] private TextMeshProUGUI textForSoon;

    [SerializeField] private float timeBetweenWaves = 60f;
    [SerializeField] private float timeToStart = 180f;
    

    private int numberWave = 0;
    [SerializeField] private int countEnemyStartWave;
    [SerializeField] private int increaseCount = 2;
    [SerializeField] private int increaseHp = 10;
    /// <summary>
    /// Set to the wave size when a wave starts. This class never lowers it during a wave, so the
    /// wave ends only when other code brings it to 0 or below.
    /// </summary>
    public int countEnemyNow = 0;
    private int numberToSpawn = 0;
    private bool canStart = false;
    private bool canDefeat = false;
    private bool canSpawnNew = false;
    /// <summary>
    /// These flags order the cycle: canStart after the opening delay, canNewWave between waves,
    /// canSpawnNew while enemies remain to spawn, and canDefeat while a wave is live.
    /// </summary>
    private bool canNewWave = true;
    /// <summary>
    /// Given to each spawned enemy as hpMax: 100 in wave 1, 110 in wave 2 with increaseHp 10.
    /// </summary>
    private float healthEnemy = 100f;

    public List<GameObject> spawnPoints = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        // Both timers use scaled time, so pausing delays the first wave and its warning text.
        StartCoroutine(WaitBeforeStart());
        StartCoroutine(WaitTimeAndSoonBeforeStart());
    }

    // Update is called once per frame
    void Update()
    {
        // The order of the checks matters. A wave with countEnemyStartWave 0 sets countEnemyNow to
        // 0 and canDefeat, so the next check ends it in the same frame.
        if (canStart && canNewWave)
        {
            NewWave();
        }

        if (countEnemyNow <= 0 && canStart && canDefeat)
        {
            WaveEnd();
        }
        // Spawns one enemy per frame, so a wave of 5 appears over 5 frames.
        if (canSpawnNew)
        {
            if (numberToSpawn < countEnemyStartWave)
            {
                
                SpawnNewEnemy();
                numberToSpawn++;
            }
            else
            {
                canSpawnNew = false;
            }
        }
        
    }

    private void SpawnNewEnemy()
    {
        // Integer Random.Range excludes 40, so indexes run from 0 to 39 and spawnPoints needs at
        // least 40 entries.
        int i = Random.Range(0, 40);
        Vector3 pos = spawnPoints[i].transform.position;
        
        
        
        EnemyController enemyController = Instantiate(enemyPref, pos, Quaternion.identity).GetComponent<EnemyController>();
        enemyController.buildingManager = buildingManager;
        enemyController.spawnEnemy = this;
        // Each enemy's maximum hp comes from the current wave's healthEnemy.
        enemyController.hpMax = healthEnemy;
    }

    IEnumerator WaitBeforeStart()
    {
        yield return new WaitForSeconds(timeToStart);
        canStart = true;
    }

    void NewWave()
    {
        
        countEnemyNow = countEnemyStartWave;
        
        canDefeat = true;
        canNewWave = false;
        canSpawnNew = true;
        playerController.StartAttackMode();
        textForSoon.gameObject.SetActive(false);
        

    }
    void WaveEnd()
    {
        
        canDefeat = false;
        numberToSpawn = 0;
        countEnemyNow = 0;
        // For example, starting from 4 enemies at 100 hp, wave 2 has 6 enemies at 110 hp and wave
        // 3 has 8 at 120.
        healthEnemy += increaseHp;
        countEnemyStartWave += increaseCount;
        playerController.EndAttackMode();
        // Both coroutines start together. With the default 60 s, the text shows at 55 s and the
        // next wave is allowed at 60 s.
        StartCoroutine(WaitTimeToNewWave());
        StartCoroutine(WaitTimeAndSoon());
    }

    IEnumerator WaitTimeAndSoon()
    {
        yield return new WaitForSeconds(timeBetweenWaves-5);
        textForSoon.gameObject.SetActive(true);
    }
    IEnumerator WaitTimeAndSoonBeforeStart()
    {
        // With the default 180 s start, the warning text appears at 175 s.
        yield return new WaitForSeconds(timeToStart - 5);
        textForSoon.gameObject.SetActive(true);
    }

    IEnumerator WaitTimeToNewWave()
    {
        yield return new WaitForSeconds(timeBetweenWaves);
        canNewWave = true;
    }
}

/*
 * Collects the grid's non-buildable cells at start, and spawns resource prefabs after a delay,
 * wiring each new Tree, Stone or Iron to the shared PlayerController and CellManager.
 * WaitTimeAndSpawn is a coroutine, so it has to be run through StartCoroutine. Its number argument
 * selects which component gets wired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnBioms : MonoBehaviour
{
    /// <summary>
    /// Serializable so the inspector can fill an array of prefab and chance pairs.
    /// </summary>
    [System.Serializable]
    public struct Bioms
    {
        public GameObject biom;
        public float chance;
    }
    private List<CellScript> cellScripts = new List<CellScript>();
    [SerializeField] private Bioms[] bioms;
    [SerializeField] private CellManager cellManager;
    [SerializeField] private PlayerController playerController;
    

    // Start is called before the first frame update
    void Start()
    {
        // Keeps only cells whose buildable flag is false.
        foreach (var cell in cellManager.allCels)
        {
            if (!cell.buildable)
            {
                cellScripts.Add(cell);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator WaitTimeAndSpawn(Vector3 position, GameObject biom, float time, int number)
    {
        // Scaled-time wait, so it holds while Time.timeScale is 0.
        yield return new WaitForSeconds(time);

        // The fields are set right after Instantiate, before the new object's Start runs. This
        // means Tree, Stone and Iron already have cellManager when they snap to the grid.
        GameObject obj = Instantiate(biom, position, Quaternion.identity);

        // The values 1, 2 and 3 select Tree, Stone and Iron. Any other number spawns the object
        // without wiring, and the prefab must carry the matching component.
        if (number == 1)  // Tree
        {
            Tree tree = obj.GetComponent<Tree>();
            tree.playerController = playerController;
            tree.cellManager = cellManager;
        }
        else if (number == 2)  // Stone
        {
            Stone stone = obj.GetComponent<Stone>();
            stone.playerController = playerController;
            stone.cellManager = cellManager;
        }
        else if (number == 3)  // Iron
        {
            Iron iron = obj.GetComponent<Iron>();
            iron.playerController = playerController;
            iron.cellManager = cellManager;
        }
       
        
    }


}

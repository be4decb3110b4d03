using System.Collections.Generic;
using UnityEngine;

public class Sword : MonoBehaviour
{
    [SerializeField] private PlayerController playerController;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Keeps PlayerController.enemys in step with what the sword overlaps. This needs a 2D trigger
    /// collider here and the "Enemy" tag on enemies. List.Add accepts duplicates, so two enters
    /// without an exit list an enemy twice.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            EnemyController enemyController = other.gameObject.GetComponent<EnemyController>(); //Получение ссылки на скрипт на объекте с табличкой
            playerController.enemys.Add(enemyController);
            

        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            EnemyController enemyController = other.gameObject.GetComponent<EnemyController>(); //Получение ссылки на скрипт на объекте с табличкой
            // Remove drops only the first matching entry.
            playerController.enemys.Remove(enemyController);


        }
    }
}

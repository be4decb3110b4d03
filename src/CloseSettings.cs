/*
 * Empty component; Start and Update do nothing.
 */
using UnityEngine;

public class CloseSettings : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}

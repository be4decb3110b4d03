/*
 * Restores the map and audio state kept on the Pause component each time this object is enabled.
 * The map follows mapIsActive, the two audio objects are switched on when their flags are set, and
 * a pending music change restarts the background track.
 */
using UnityEngine;

public class ActivemapAndSound : MonoBehaviour
{
    [SerializeField] private Pause pauseScript;
    [SerializeField] private GameObject map;

    [SerializeField] private AudioSource fon;

    [SerializeField] private AudioSource sound;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnEnable() //срабатывает каждый раз при включении
    {
        if (!pauseScript.mapIsActive)
        {
            map.SetActive(false);
        }
        else
        {
            map.SetActive(true);
        }
        if (pauseScript.playingFon)
        {
            fon.gameObject.SetActive(true);
        }
        if (pauseScript.playingSound)
        {
            sound.gameObject.SetActive(true);
        }
        if (pauseScript.changeMusic)
        {
            fon.Play();

            // Clearing the flag after Play means the next enable does not restart the track again.
            pauseScript.changeMusic = false;
        }
    }

}

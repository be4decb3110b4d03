/*
 * Drives the pause and settings screens and the audio controls. Each frame UpdateUi copies both
 * slider values into the background music and effects sources and deactivates a source's object
 * when its slider nears zero. Leavepause restores normal time and audio, the settings methods swap
 * canvases and toggle player control, and the toggle methods flip the map flag and the background
 * clip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using TMPro;

public class Pause : MonoBehaviour
{
    [SerializeField] private Canvas canvasForPause;
    [SerializeField] private Canvas canvasForLive;
    [SerializeField] private Canvas canvasForSettings;
    [SerializeField] private BuildingManager buildingManager;
    [SerializeField] private Slider sliderVolume;
    [SerializeField] private Slider sliderSound;
    [SerializeField] private AudioSource fon;
    [SerializeField] private AudioSource sound;
    [SerializeField] private PlayerController playerController;
    [SerializeField] private GameObject map;
    [SerializeField] private GameObject menuForQuestion;
    public bool mapIsActive = true;
    
    /// <summary>
    /// True means the FGM clip is selected; it starts true, so the first ChangeFonMusicMethod call
    /// switches to QGM.
    /// </summary>
    private bool fGM = true;
    private bool questionActive;

    [SerializeField] private AudioClip FGM;
    [SerializeField] private AudioClip QGM;


    /// <summary>
    /// Set whenever the clip changes and never cleared in this class.
    /// </summary>
    public bool changeMusic;
    public bool playingFon = true;
    public bool playingSound = true;
    void Start()
    {
        mapIsActive = true;
    }


    void Update()
    {
        UpdateUi();
    }

    public void ChangeFonMusicMethod()
    {
        fGM = !fGM;
        changeMusic = true;
        if (fGM)
        {
            fon.clip = FGM;
        }
        else
        {
            fon.clip = QGM;
        }
    }
    
    public void ChangeMapIsActive()
    {
        mapIsActive = !mapIsActive;
    }
    

    public void Leavepause()//вернуться в игру
    {
        buildingManager.enabled = true;
        canvasForLive.gameObject.SetActive(true);
        canvasForPause.gameObject.SetActive(false);
        // Restores normal time flow, clears PlayerController's pause flag and resumes both audio
        // sources.
        Time.timeScale = 1;
        playerController.pause = false;
        sound.UnPause();
        fon.UnPause();
    }

    public void OpenAndCloseQuestion()//открыть или закрыть меню с туториалом
    {
        questionActive = !questionActive;
        menuForQuestion.SetActive(questionActive);
    }
    private void UpdateUi() // Обновление громкости фоновой музыки, эффектов и их воспроизведения
    {
        fon.volume = sliderVolume.value;
        sound.volume = sliderSound.value;

        // Example: a slider at 0.02 is below 0.025, so the source's GameObject is deactivated; the
        // activeInHierarchy check keeps this from repeating every frame.
        if (sliderVolume.value < 0.025f && fon.gameObject.activeInHierarchy == true)
        {
            fon.gameObject.SetActive(false);
            playingFon = false;
        }
        else if (fon.gameObject.activeInHierarchy == false && sliderVolume.value >= 0.025f)
        {
            // Only the flag is set here; this method never reactivates the source's GameObject.
            playingFon = true;
        }
        if (sliderSound.value < 0.025f && sound.gameObject.activeInHierarchy == true)
        {
            sound.gameObject.SetActive(false);
            playingSound = false;
        }
        else if (sound.gameObject.activeInHierarchy == false && sliderSound.value >= 0.025f)
        {
            playingSound = true;
        }
    }



    public void LeaveGame() //выйти из игрыы
    {
        Application.Quit();
    }
    public void OpenSettings()// Открыть настройки
    {
        canvasForPause.gameObject.SetActive(false);
        canvasForSettings.gameObject.SetActive(true);
        playerController.enabled = false;
    }
    public void CloseSettings()// Закрыть настройки
    {
        canvasForPause.gameObject.SetActive(true);
        canvasForSettings.gameObject.SetActive(false);
        playerController.enabled = true;
    }
}

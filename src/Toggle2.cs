/*
 * Flips a switch animation and swaps Pause's background music clip on each ChangeToggler call,
 * keeping the switch state across disable and re-enable so the animator shows the same position.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toggle2 : MonoBehaviour
{
    private bool on = true;
    private bool onAfterDisabled = true;
    [SerializeField] private Animator animator;
    [SerializeField] private Pause pause; 
    private bool click;
    
    void Start()
    { 
        // Unscaled time lets the switch animate while Time.timeScale is 0.
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    
    void Update()
    {
       
    }

    public void ChangeToggler()
    {
        on = !on;
        click = true;
        pause.ChangeFonMusicMethod();
        animator.SetBool("On", on);
        animator.SetBool("Click", click);
    }

    private void OnDisable()
    {
        click = false;
        onAfterDisabled = on;
    }

    private void OnEnable()
    {
        on = onAfterDisabled;
            animator.SetBool("On", on);
    }
}

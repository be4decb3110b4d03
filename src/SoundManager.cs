/*
 * Plays sound effects: each public method sends one serialized clip through the AudioSource on
 * this GameObject, fetched in Start, so calls made before Start find audioSource1 unset.
 * PlayOneShot lets clips overlap on that single source.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    [SerializeField] private AudioClip hit; //звуки
    [SerializeField] private AudioClip lose;
    [SerializeField] private AudioClip select;
    [SerializeField] private AudioClip nonselect;
    [SerializeField] private AudioClip death;
    [SerializeField] private AudioClip deathBoss;
    [SerializeField] private AudioClip reload1;
    [SerializeField] private AudioClip reload2;
    [SerializeField] private AudioClip reload3;
    [SerializeField] private AudioClip reload4;
    [SerializeField] private AudioClip kickZombie;
    [SerializeField] private AudioClip kickSkelete;
    /// <summary>
    /// Not serialized; filled from this object's own AudioSource, so the object needs one or every
    /// method throws.
    /// </summary>
    private AudioSource audioSource1;
    [SerializeField] private AudioSource audioSource2;
    
    void Start()
    {
        audioSource1 = GetComponent<AudioSource>();
    }

    
    void Update()
    {
        
    }

    public void Hit()
    {
        audioSource1.PlayOneShot(hit);
    }
    public void Lose()
    {    
        // Deactivating the second source's GameObject silences it before the lose clip plays on
        // the first.
        audioSource2.gameObject.SetActive(false);
        audioSource1.PlayOneShot(lose);
        
    }
    public void Select()
    {
        audioSource1.PlayOneShot(select);
    }
    public void NonSelect()
    {
        audioSource1.PlayOneShot(nonselect);
    }
    public void Dead()
    {
        audioSource1.PlayOneShot(death);
    }
    public void DeadBoss()
    {
        audioSource1.PlayOneShot(deathBoss);
    }
    public void Reload1()
    {
        audioSource1.PlayOneShot(reload1);
    }
    public void Reload2()
    {
        audioSource1.PlayOneShot(reload2);
    }
    public void Reload3()
    {
        audioSource1.PlayOneShot(reload3);
    }
    public void Reload4()
    {
        audioSource1.PlayOneShot(reload4);
    }
    public void KickZombie()
    {
        audioSource1.PlayOneShot(kickZombie);
    }
    public void KickSkelete()
    {
        audioSource1.PlayOneShot(kickSkelete);
    }
}

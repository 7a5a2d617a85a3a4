/*
 * Tracks a rider's lives and ammo, applies damage from weapon triggers and from shots, and reports
 * the remaining lives to its MotoAI.
 */
using UnityEngine;

public class Biker : MonoBehaviour
{
    public MotoAI moto;
    
    /// <summary>
    /// Seconds of protection left after a hit; Update lowers it each frame.
    /// </summary>
    private float timer;

    public float lifes = 1;
    public int ammo = 6;

    // Use this for initialization
    void Start ()
    {
        
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (timer > 0)
            timer -= Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        Weapon w = other.GetComponent<Weapon>();
        if (w == null) return;

        // Ignores weapons that belong to the rider's own motorcycle.
        if (w.GetComponentInParent<MotoAI>() == moto) return;

        if (timer > 0) return;
        if (lifes <= 0) return;

        lifes -= w.damage;

        if (moto != null)
        {
            moto.Hit(lifes, w.hand);
        }

        timer = 0.5f;
    }

    /// <summary>
    /// Shot damage skips the timer check but still restarts the timer, and it passes 1 as the hand
    /// argument.
    /// </summary>
    public void Shoted(float damage)
    {
        if (lifes <= 0) return;

        lifes -= damage;

        if (moto != null)
        {
            moto.Hit(lifes, 1);
        }

        timer = 0.5f;        
    }
}

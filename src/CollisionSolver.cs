/*
 * Makes an AI motorcycle steer away from any other motorcycle it touches, both on first contact
 * and on every physics step the contact lasts; it removes itself from bikes without a MotoAI or
 * driven by the player.
 */
using UnityEngine;

public class CollisionSolver : MonoBehaviour
{
    private MotoAI bike;

    // Use this for initialization
    void Start ()
    {
        bike = GetComponent<MotoAI>();
        if (bike == null)
        {
            Destroy(this);
            return;
        }
        if (!bike.AI)
        {
            Destroy(this);
            return;
        }
    }
    
    // Update is called once per frame
    void Update ()
    {
    
    }

    void OnCollisionEnter(Collision collision)
    {
        MotoAI moto = collision.gameObject.GetComponent<MotoAI>();

        if (moto == null) return;

        bike.StartAvoiding(moto.transform);
    }

    void OnCollisionStay(Collision collision)
    {
        MotoAI moto = collision.gameObject.GetComponent<MotoAI>();

        if (moto == null) return;

        // Called on every contact step, so StartAvoiding receives repeated calls during a single
        // collision.
        bike.StartAvoiding(moto.transform);
    }
}

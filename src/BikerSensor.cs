/*
 * Lets an AI motorcycle pick chase targets from riders who enter its trigger, ignoring its own
 * rider, and falls back to the earliest remaining rider when one leaves.
 */
using System.Collections.Generic;
using UnityEngine;

public class BikerSensor : MonoBehaviour
{
    public MotoAI ai;

    /// <summary>
    /// Riders currently in range, in order of entry; index 0 becomes the new target after an exit.
    /// </summary>
    private List<Transform> targets;

    // Use this for initialization
    void Start ()
    {
        targets = new List<Transform>();
    }
    
    // Update is called once per frame
    void Update ()
    {
    
    }

    void OnTriggerEnter(Collider other)
    {
        // A sensor on a player-driven bike does nothing.
        if (!ai.AI) return;

        Biker biker = other.GetComponent<Biker>();
        if (biker == null) return;

        if (biker.GetComponentInParent<MotoAI>() == ai) return;

        // A rider who enters twice is added twice, and each exit's Remove takes out one copy.
        targets.Add(biker.gameObject.transform);

        ai.SetTarget(biker.gameObject.transform);
    }

    void OnTriggerExit(Collider other)
    {
        if (!ai.AI) return;

        Biker biker = other.GetComponent<Biker>();
        if (biker == null) return;

        if (biker.GetComponentInParent<MotoAI>() == ai) return;

        ai.RemoveTarget(biker.gameObject.transform);

        targets.Remove(biker.gameObject.transform);

        if (targets.Count > 0)
            ai.SetTarget(targets[0]);
    }
}

/*
 * Moves a vehicle forward along z at a fixed speed and destroys it once the player is more than 10
 * units ahead of it.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    private Transform player;
    public float speed = 10f;
    public float length = 4f;
    public float width = 2f;
    
    // Use this for initialization
    void Start ()
    {
        player = GameController.Instance().player.transform;
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (player == null) return;

        Vector3 t = transform.position;
        t.z += speed * Time.deltaTime;
        transform.position = t;

        // For example, a car at z 100 is removed once the player passes z 110.
        if (player.position.z > transform.position.z + 10f)
            Destroy(gameObject);
    }
}

/*
 * Destroys every GameObject whose collision reaches this object.
 */
using UnityEngine;

public class Wall : MonoBehaviour {


    void Start ()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        Destroy(collision.gameObject);
    }
}

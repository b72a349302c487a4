/*
 * Forwards any collision with an object named exactly "ArrowSS" to ManagerSt17.ArrowOkAction.
 */
using UnityEngine;

public class Target : MonoBehaviour {
    public ManagerSt17 MG17;


    void Start ()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.transform.name == "ArrowSS")
        {
            MG17.ArrowOkAction();
        }
    }
}

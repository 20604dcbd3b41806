/*
 * Moves the object every frame by the Horizontal and Vertical input axes in local space; the step
 * is per frame, not per second.
 */
using UnityEngine;

public class ScopeMover : MonoBehaviour
{
    Rigidbody rigidbody;
    void Start()
    {

        rigidbody = GetComponent<Rigidbody>();

    }

    void Update()
    {


        float X = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");

        transform.Translate(X, y, 0);
    }

}

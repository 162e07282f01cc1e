/*
 * Holds a body kinematic from Start until Space makes it dynamic, so that gravity and collisions
 * start to move it. D destroys the object.
 */
using UnityEngine;

public class BlockManager : MonoBehaviour
{
    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // A kinematic body is not moved by gravity or by contacts. Every instance switches on the
        // same Space press.
        rb.isKinematic = true;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            MakeBlocksFall();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            Destroy(gameObject);
        }
    }

    void MakeBlocksFall()
    {
        rb.isKinematic = false;
    }
}

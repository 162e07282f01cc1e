/*
 * Removes the bullet 0.1 seconds after it collides with anything.
 */
using UnityEngine;

public class BulletDestroying : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D col)
    {
        Destroy(gameObject, 0.1f);
    }
}

/*
 * Explodes once, when a collision's estimated impact reaches minimumForceToExplode. The explosion
 * spawns the optional effect, pushes every Rigidbody2D within explosionRadius away from the centre
 * with the same force, and then destroys this object. hasExploded keeps further collisions from
 * exploding again before the destroy takes effect.
 */
using UnityEngine;

public class detonation : MonoBehaviour
{
    [Header("Explosion Settings")]
    public float explosionRadius = 3f;
    public float explosionForce = 500f;
    public GameObject explosionEffect;

    [Header("Activation Threshold")]
    public float minimumForceToExplode = 10f;
    public bool logImpactForce = false;

    private bool hasExploded = false;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (hasExploded)
            return;

        // Simple method: Use relative velocity and other object's mass
        float impactForce = collision.relativeVelocity.magnitude * 
                           collision.rigidbody.mass;

        if (logImpactForce)
            Debug.Log($"Impact force: {impactForce} (Minimum needed: {minimumForceToExplode})");

        if (impactForce >= minimumForceToExplode)
        {
            Explode();
            hasExploded = true;
        }
    }

    private void Explode()
    {
        if (explosionEffect != null)
        {
            Instantiate(explosionEffect, transform.position, Quaternion.identity);
        }

        // There is no layer mask, so this object's own collider is also returned.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(
            transform.position, 
            explosionRadius
        );

        foreach (Collider2D collider in colliders)
        {
            Rigidbody2D rb = collider.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                // The push is the same at any distance inside the radius. A collider sitting
                // exactly at the centre gets a zero direction and no push.
                Vector2 direction = (collider.transform.position - transform.position).normalized;
                rb.AddForce(direction * explosionForce);
            }
        }

        // The destroy happens after the pushes, so this object's own body can be pushed too.
        Destroy(gameObject);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }
}

/*
 * Each frame, casts a ray from the mouse through the main camera against blockLayer and remembers
 * the object hit. Pressing Q destroys that object.
 */
using UnityEngine;

public class BlockDestroyer : MonoBehaviour
{
    public LayerMask blockLayer;
    private GameObject currentTarget;

    void Update()
    {
        // The target is refreshed before the key check, so Q acts on whatever is under the cursor
        // in the same frame.
        UpdateCurrentTarget();

        if (Input.GetKeyDown(KeyCode.Q) && currentTarget != null)
        {
            Destroy(currentTarget);
            currentTarget = null;
        }
    }

    void UpdateCurrentTarget()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity, blockLayer);
        if (hit.collider != null)
        {
            currentTarget = hit.collider.gameObject;
        }
        else
        {
            currentTarget = null;
        }
    }
}

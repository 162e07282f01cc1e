using UnityEngine;

public class BlockDestroyer : MonoBehaviour
{
    public LayerMask blockLayer;
    private GameObject currentTarget;

    void Update()
    {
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

        if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, blockLayer))
        {
            currentTarget = hit.collider.gameObject;
        }
        else
        {
            currentTarget = null;
        }
    }
}

/*
 * Snaps a block to the grid on Start and glues it with fixed joints to every tagged block within
 * glueCheckRadius, then spreads the gluing through those neighbours. SnapToGrid runs first, so the
 * circle search starts from the snapped position. ConnectToNearbyBlocks calls AttachToBlock for
 * each neighbour, and AttachToBlock calls back into the neighbour's ConnectToNearbyBlocks. The
 * isFixed flag stops that recursion from returning to blocks that have already searched.
 */
using UnityEngine;

public class BlockConnector : MonoBehaviour
{
    public float gridSize = 1f;
    public LayerMask blockLayer;
    public string blockTag = "Block";
    public float glueCheckRadius = 0.6f;
    public int breakForc = 0;
    public int breakTorq = 0;
    public int dampRat = 1;
    public int freq = 1000000;

    private bool isFixed = false;

    void Start()
    {
        SnapToGrid();
        ConnectToNearbyBlocks();
    }

    void SnapToGrid()
    {
        Vector3 pos = transform.position;
        // Rounds to the nearest multiple of gridSize, while z is left as it was. With gridSize
        // 0.5, an x of 1.3 gives 1.3/0.5 = 2.6, which rounds to 3 and becomes 1.5.
        pos.x = Mathf.Round(pos.x / gridSize) * gridSize;
        pos.y = Mathf.Round(pos.y / gridSize) * gridSize;
        transform.position = pos;
    }

    void ConnectToNearbyBlocks()
    {
        if (isFixed) return;
        // The flag is set before the search, so a neighbour that recurses back here returns at
        // once. A block that was reached through recursion also skips its own search when its
        // Start runs later.
        isFixed = true;

        Collider2D[] nearby = Physics2D.OverlapCircleAll(transform.position, glueCheckRadius, blockLayer);
        foreach (var col in nearby)
        {
            GameObject neighbor = col.gameObject;
            // The overlap can return this block's own collider, so it is excluded.
            if (neighbor != this.gameObject && neighbor.CompareTag(blockTag))
            {
                AttachToBlock(neighbor);
            }
        }
    }

    void AttachToBlock(GameObject neighbor)
    {
        FixedJoint2D joint = gameObject.AddComponent<FixedJoint2D>();
        joint.connectedBody = neighbor.GetComponent<Rigidbody2D>();
        joint.autoConfigureConnectedAnchor = false;
        joint.anchor = Vector2.zero;
        // The connected anchor is this block's position in the neighbour's local space, so the
        // joint holds their present offset instead of pulling them together.
        joint.connectedAnchor = neighbor.transform.InverseTransformPoint(transform.position);
        joint.enableCollision = false;
        joint.breakForce = breakForc;
        joint.breakTorque = breakTorq;
        joint.dampingRatio = dampRat;
        joint.frequency = freq;
        
        // Propagate gluing if the neighbor wasn't connected yet
        BlockConnector neighborConnector = neighbor.GetComponent<BlockConnector>();
        // The recursion depth follows the length of the chain of touching blocks.
        if (neighborConnector != null && !neighborConnector.isFixed)
        {
            neighborConnector.ConnectToNearbyBlocks();
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, glueCheckRadius);
    }
}

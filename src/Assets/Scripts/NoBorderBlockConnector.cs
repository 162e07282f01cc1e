using UnityEngine;

public class NoBorderBlockConnector : MonoBehaviour
{
    public float gridSize = 1f;
    public LayerMask blockLayer;      // Layer for blocks that can be connected
    public string blockTag = "Block"; // Tag to identify block prefabs
    public float glueCheckRadius = 0.6f; // Radius to check for nearby blocks
    public int breakForc;
    public int breakTorq;
    public int dampRat = 1;
    public int freq = 1000000;
    private bool isFixed = false;

    private void Start()
    {
        ConnectToNearbyBlocks();
    }

    private void ConnectToNearbyBlocks()
    {
        if (isFixed) return; // Fixed blocks don't need to glue, but they can be glued to other blocks
        // Set before the overlap scan so that a neighbour glued from here sees this block as fixed
        // and does not call back into it, which ends the recursion. Later calls, including Start,
        // then return at once.
        isFixed = true; // Mark this block as glued

        // The circle also finds this block's own collider if it is on blockLayer, hence the self
        // check below.
        Collider2D[] detectedBlocks = Physics2D.OverlapCircleAll(transform.position, glueCheckRadius, blockLayer);

        foreach (Collider2D neighbor in detectedBlocks)
        {
            GameObject neighborBlock = neighbor.gameObject;

            // Ensure we're not gluing to ourselves and the object has the correct tag
            if (neighborBlock != gameObject && neighborBlock.CompareTag(blockTag))
            {
                AttachToBlock(neighborBlock);
            }
        }
    }

    private void AttachToBlock(GameObject neighbor)
    {
        FixedJoint2D joint = gameObject.AddComponent<FixedJoint2D>();
        // If the neighbour has no Rigidbody2D, this is null and the joint pins this block to a
        // point in the world.
        joint.connectedBody = neighbor.GetComponent<Rigidbody2D>();

        // Calculate relative position for seamless attachment
        joint.autoConfigureConnectedAnchor = false;
        joint.anchor = Vector2.zero;
        // Keeps the current offset between the two blocks in the neighbour's local space, so they
        // hold their placed spacing instead of being pulled centre to centre.
        joint.connectedAnchor = neighbor.transform.InverseTransformPoint(transform.position);

        // Ensure physics settings for sturdy connection
        joint.enableCollision = false;
        joint.breakForce = breakForc; // Breaking force
        joint.breakTorque = breakTorq; // Breaking torque
        joint.dampingRatio = dampRat;  // Dampening for stability
        joint.frequency = freq;         // High frequency for a rigid bond

        // Notify the other block to glue to this one if it hasn't done so
        NoBorderBlockConnector otherGlueBehavior = neighbor.GetComponent<NoBorderBlockConnector>();
        // The neighbour still attaches its own joint back to this block, so a pair glued this way
        // ends up with one joint on each side.
        if (otherGlueBehavior != null && !otherGlueBehavior.isFixed)
        {
            otherGlueBehavior.ConnectToNearbyBlocks();
        }
    }

    // Draw the glue check radius in the Scene view
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, glueCheckRadius);
    }
}

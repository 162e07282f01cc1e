/*
 * Tracks a block's hit points and destroys the block once they reach zero or below. A collision
 * subtracts a fixed amount chosen by the other object's tag. Drills are counted between collision
 * enter and exit, and Update subtracts DamageFromDrill for each drill in contact, once per frame.
 * Pressing Q flips isDestroyMode, and clicking the block while Q is held destroys it.
 */
using UnityEngine;

public class BlockDamaging : MonoBehaviour
{
    public bool isDestroyMode = true;
    public int blockHp = 100;
    public int DamageFromSpike = 40;
    public int DamageFromMinigunBullet = 5;
    public int DamageFromDrill = 1;
    public int DamageFromFlamethrowerParticle = 1;
    public int DrillTouchingCount = 0;
    void OnCollisionEnter2D(Collision2D col)
    {
        Debug.Log("Блок коснулся чего-то");
        if (col.gameObject.tag == "Spike")
        {
            Debug.Log("Блок коснулся шипа");
            blockHp -= DamageFromSpike;
        }
        else if (col.gameObject.tag == "Drill")
        {
            Debug.Log("Блок коснулся дрели");
            // This is a counter rather than a flag because several drills can touch the block at
            // once. OnCollisionExit2D undoes each increment.
            DrillTouchingCount++;
        }
        else if (col.gameObject.tag == "Bullet")
        {
            Debug.Log("Блок коснулся пули");
            blockHp -= DamageFromMinigunBullet;
        }
        else if (col.gameObject.tag == "FlameThrowerParticle")
        {
            blockHp -= DamageFromFlamethrowerParticle;
        }
        if (blockHp <= 0){
            Destroy(gameObject);
        }
    }
    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "Drill")
        {
            Debug.Log("Блок перестал касаться дрели");
            DrillTouchingCount--;
        }
    }
    void Update()
    {
        // Damage is applied per frame, not per second. With DamageFromDrill at 1 and two drills
        // touching, 100 hp is gone after 50 frames.
        blockHp -= DamageFromDrill * DrillTouchingCount;
        if (blockHp <= 0)
        {
            Destroy(gameObject);
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (isDestroyMode){
                isDestroyMode = false;
            }
            else{
                isDestroyMode = true;
            }
        }
    }

    void OnMouseDown()
    {
        // OnMouseDown needs a collider on this object. Q has to be held at the moment of the
        // click.
        if (Input.GetKey(KeyCode.Q))
        {
            Destroy(gameObject);
        }
    }
}

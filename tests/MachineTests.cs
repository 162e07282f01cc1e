/*
 * Drives the play_ground scene through the Play helpers and checks the machine parts a player
 * builds there. Each test selects a part with a number key, clicks to place it at a world point,
 * then steps frames or presses keys and asserts the resulting state. Some tests create tagged
 * bodies of their own with Hitter instead of placing parts. Named returns live objects in creation
 * order, so indices such as blocks[1] refer to the second part placed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MachineTests : Play
{
    public MachineTests() : base("play_ground")
    {
    }

    /// <summary>
    /// Pressing the part's key selects it, and the click places it at (x, y) in world units.
    /// </summary>
    static void Place(string key, float x, float y)
    {
        Key(key);
        Click(x, y);
    }

    // A body of the test's own that moves into a part, with the tag that the part's script looks for.
    static GameObject Hitter(string tag, Vector3 position, float mass = 1f)
    {
        // The object's name and tag are the same string, so parts that check either one react to
        // it.
        var hitter = new GameObject(tag) { tag = tag };
        hitter.AddComponent<BoxCollider2D>();
        var body = hitter.AddComponent<Rigidbody2D>();
        body.mass = mass;
        // A downward speed of 4 carries the body onto a part placed just below it within a frame
        // or two.
        body.linearVelocity = new Vector2(0f, -4f);
        hitter.transform.position = position;
        return hitter;
    }

    [Fact]
    public void BlockFallingOntoASpikeLosesTheSpikesDamage()
    {
        Place("Alpha1", 0f, 4f);
        var block = Named("Block(Clone)").Single().GetComponent<BlockDamaging>();
        Key("Space");
        Place("Alpha6", 0f, 0f);
        Type("frames 40");
        // With the spike damage at 40, the block is expected to fall from 100 to 60.
        Assert.Equal(100 - 40, block.blockHp);
    }

    [Fact]
    public void EachDamageSourceTakesItsShareAndTheBlockGoesAtZero()
    {
        Place("Alpha1", 0f, 0f);
        var block = Named("Block(Clone)").Single().GetComponent<BlockDamaging>();
        Hitter("Bullet", new Vector3(0f, 0.5f, 0f));
        Hitter("FlameThrowerParticle", new Vector3(0f, 0.5f, 0f));
        Type("frames");
        // A bullet takes 5 and a flame particle takes 1, so the expected value is 100 - 5 - 1 =
        // 94.
        Assert.Equal(100 - 5 - 1, block.blockHp);

        var drill = Hitter("Drill", new Vector3(0f, 0.5f, 0f));
        Type("frames 3");
        Assert.Equal(1, block.DrillTouchingCount);
        // After three frames of contact, a touching drill has taken 3 more, leaving 91.
        Assert.Equal(94 - 3, block.blockHp);
        Object.Destroy(drill);
        Type("frames 3");
        Assert.Equal(0, block.DrillTouchingCount);
        // One more point is lost before the destroyed drill leaves contact, so 90 is expected and
        // the touch count is back to 0.
        Assert.Equal(94 - 4, block.blockHp);

        // Setting the hit points to 40 means a spike hit brings the block to exactly zero, which
        // should remove it.
        block.blockHp = 40;
        Hitter("Spike", new Vector3(0f, 0.5f, 0f));
        Type("frames");
        // A destroyed Unity object compares as false, so this asserts that the block is gone.
        Assert.False(block);
    }

    [Fact]
    public void ClickWithQHeldDestroysTheBlock()
    {
        Place("Alpha1", 0f, 0f);
        var block = Named("Block(Clone)").Single();
        // A plain click on the block must leave it in place.
        Click(0f, 0f);
        Assert.True(block);
        // The mouse moves off the block to (3, 3), or screen point 580 480, before Q is pressed.
        // Only the click made while Q is held should destroy the block.
        Type(Mouse(3f, 3f), "press Q", "frames");
        Click(0f, 0f);
        Type("release Q", "frames");
        Assert.False(block);
    }

    [Fact]
    public void QDestroysTheBlockUnderTheMouseOnly()
    {
        Place("Alpha1", 0f, 0f);
        Click(1f, 0f);
        var blocks = Named("Block(Clone)");
        Type(Mouse(3f, 3f));
        Key("Q");
        Assert.True(blocks[0] && blocks[1]);
        // The call Mouse(1.3, 0.2) gives screen point 478 312. That point lies over the second
        // block at x = 1, and away from the first block at x = 0.
        Type(Mouse(1.3f, 0.2f));
        Key("Q");
        Assert.True(blocks[0]);
        Assert.False(blocks[1]);
    }

    [Fact]
    public void WheelJoinsTheNearestBodyAndIReversesItsMotor()
    {
        Place("Alpha1", -2f, 0f);
        Click(0f, 0f);
        Place("Alpha2", 1f, 0f);
        var joint = Named("Wheel(Clone)").Single().GetComponent<WheelJoint2D>();
        // The wheel at x = 1 lies closer to the block at x = 0 than to the one at x = -2, so it
        // should join the second block.
        Assert.Equal(Named("Block(Clone)")[1].GetComponent<Rigidbody2D>(), joint.connectedBody);
        Assert.True(joint.useMotor);
        Assert.Equal((-500f, 2000f), (joint.motor.motorSpeed, joint.motor.maxMotorTorque));
        Key("I");
        Assert.Equal(500f, joint.motor.motorSpeed);
    }

    [Fact]
    public void WheelWithoutAJointLogsItsError()
    {
        new GameObject("Wheel").AddComponent<WheelControl>();
        Type("frames");
        Assert.Contains("Error: WheelJoint2D отсутствует на объекте!", log.ToString());
    }

    [Fact]
    public void RocketPushesAlongItsUpAndTurnsWithTheArrows()
    {
        // R is pressed before placement. The test then expects thrust to move the rocket toward
        // negative x and the left arrow to turn it past 90 degrees.
        Key("R");
        Place("Alpha3", 0f, 0f);
        var rocket = Named("Rocket(Clone)").Single();
        var particles = rocket.GetComponent<ParticleSystem>();
        var sound = rocket.GetComponent<AudioSource>();
        Assert.Equal(50f, particles.emission.rateOverTime);
        Assert.Equal(0.4f, sound.volume, 3);
        Assert.Equal(1.05f, sound.pitch, 3);
        Assert.True(particles.isPlaying && sound.isPlaying);
        Key("Space", 10);
        Assert.True(rocket.GetComponent<Rigidbody2D>().linearVelocity.x < -0.1f);
        Key("LeftArrow", 10);
        Assert.True(rocket.transform.rotation.eulerAngles.z > 90.5f);
    }

    [Fact]
    public void ThrottleStaysWithinItsLimits()
    {
        Place("Alpha3", 0f, 0f);
        var particles = Named("Rocket(Clone)").Single().GetComponent<ParticleSystem>();
        // Forty frames of Shift or Control push the emission rate past its range, so it should
        // stop at 100 and at 10.
        Key("LeftShift", 40);
        Assert.Equal(100f, particles.emission.rateOverTime);
        Key("LeftControl", 40);
        Assert.Equal(10f, particles.emission.rateOverTime, 3);
    }

    [Fact]
    public void GunFiresFromItsStartEveryFireRateAlongItsRightAndWhileSpaceIsHeld()
    {
        Place("Alpha4", -3f, 0f);
        var gun = Named("MachineGun(Clone)").Single();
        var bullet = Named("Bullet(Clone)").Single();
        // Each bullet should leave along the gun's right at speed 20.
        Assert.Equal(20f, bullet.GetComponent<Rigidbody2D>().linearVelocity.x);
        Assert.True(gun.GetComponent<ParticleSystem>().isPlaying && gun.GetComponent<AudioSource>().isPlaying);
        // The gun fires once on placement, and the next bullet is expected between frames 3 and 6.
        Type("frames 3");
        Assert.Single(Named("Bullet(Clone)"));
        Type("frames 3");
        Assert.Equal(2, Named("Bullet(Clone)").Length);
        Type("call StopFiring", "frames 10");
        Assert.Equal(2, Named("Bullet(Clone)").Length);
        Type("press Space", "frames 2");
        Assert.Equal(3, Named("Bullet(Clone)").Length);
        Type("release Space", "frames 10");
        Assert.Equal(3, Named("Bullet(Clone)").Length);
        Type("call SetFiring true", "frames");
        Assert.Equal(4, Named("Bullet(Clone)").Length);
    }

    [Fact]
    public void BulletGoesATenthOfASecondAfterItsHit()
    {
        Place("Alpha1", 0f, 0f);
        Place("Alpha4", -2f, 0f);
        var block = Named("Block(Clone)").Single().GetComponent<BlockDamaging>();
        var bullet = Named("Bullet(Clone)").Single();
        // Frames are stepped one at a time, up to 20, until the bullet's hit lowers the block's
        // hit points.
        for (int frame = 0; frame < 20 && block.blockHp == 100; frame++)
        {
            Type("frames");
        }
        Type("frames 3");
        Assert.True(bullet);
        Type("frames");
        Assert.False(bullet);
    }

    [Fact]
    public void SelfDestructionRemovesItsObjectAfterItsDelay()
    {
        var smoke = new GameObject("Smoke");
        smoke.AddComponent<selfDestruction>();
        // The smoke object survives 49 frames and should be gone on the 50th.
        Type("frames 49");
        Assert.True(smoke);
        Type("frames");
        Assert.False(smoke);
    }

    [Fact]
    public void BulletSetsTheBombOffAndTheBlastPushesTheBodiesAround()
    {
        Place("Alpha5", 0f, 0f);
        Place("Alpha1", 2f, 0f);
        Click(0f, 2f);
        var bomb = Named("Bomb(Clone)").Single();
        Type("gizmos");
        // The gizmo is expected to be a red wire sphere of radius 3 at the bomb's position.
        Assert.Contains("wire sphere (0.00, 0.00, 0.00) radius 3 RGBA(1.000, 0.000, 0.000, 1.000)", log.ToString());
        Place("Alpha4", -3f, 0f);
        Type("press Space", "frames", "release Space", "frames 10");
        Assert.False(bomb);
        Assert.Single(Named("Explosion(Clone)"));
        var blocks = Named("Block(Clone)");
        Assert.True(blocks[0].GetComponent<Rigidbody2D>().linearVelocity.x > 5f);
        Assert.True(blocks[1].GetComponent<Rigidbody2D>().linearVelocity.y > 5f);
    }

    [Fact]
    public void BombGoesOffOnceAndOnlyOnAHardEnoughHit()
    {
        Place("Alpha5", 0f, 0f);
        var bomb = Named("Bomb(Clone)").Single();
        // A mass of 1 starting at y = 0.9 hits too softly to set the bomb off.
        Hitter("Soft", new Vector3(0f, 0.9f, 0f));
        Type("frames 2");
        Assert.True(bomb);
        // Two hits of mass 3 land together, and only one explosion should follow.
        Hitter("Hard", new Vector3(0f, 0.5f, 0f), 3f);
        Hitter("Hard", new Vector3(0f, 0.5f, 0f), 3f);
        Type("frames");
        Assert.False(bomb);
        Assert.Single(Named("Explosion(Clone)"));
    }
}

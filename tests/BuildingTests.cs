/*
 * Drives each scene through the same typed commands the console host reads, one class per scene,
 * each starting from the scene its constructor names. A test clicks, holds keys or calls buttons,
 * then finds live objects by name. It checks where clones land, their turn and parent, the joints
 * between them, the grid mesh, the camera's size and position, and the lines the host logs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    public MenuTests() : base("menu")
    {
    }

    [Theory]
    [InlineData("loadPlayGround", "play_ground")]
    [InlineData("loadNoBorderPlayGround", "noBorders")]
    [InlineData("loadBattleField", "battleField")]
    [InlineData("loadRocketField", "rocket_field")]
    public void ButtonLoadsItsScene(string button, string scene)
    {
        // The host prints "scene <name>" once a loader finishes, so the log's last line shows
        // which scene the button loaded.
        Type("call " + button);
        Assert.EndsWith("scene " + scene, log.ToString().Trim());
        // Loading clears the old scene, so the menu object must be gone.
        Assert.Empty(Named("Menu"));
    }

    [Fact]
    public void WidgetButtonsShowAndHideTheControlWidget()
    {
        var widget = Named("ControlWidget").Single();
        Type("call OpenControlWidget");
        Assert.True(widget.activeSelf);
        Type("call CloseControlWidget");
        Assert.False(widget.activeSelf);
    }
}

public class GridBuildingTests : Play
{
    public GridBuildingTests() : base("play_ground")
    {
    }

    [Fact]
    public void ChoiceIsPlacedAtTheMouseTurnedUnderTheParent()
    {
        Key("Alpha2");
        Key("R");
        Click(1.2f, 0.1f);
        var wheel = Named("Wheel(Clone)").Single();
        // The wheel keeps its exact click point, while a Block clicked at (0.2, 0.1) snaps to (0,
        // 0) in the snapping test below.
        At(wheel, 1.2f, 0.1f);
        Assert.Equal(90f, wheel.transform.rotation.eulerAngles.z);
        Assert.Equal(Named("Blocks").Single().transform, wheel.transform.parent);
    }

    [Fact]
    public void ClickOutsideEveryFieldPlacesNothing()
    {
        // x = 5 lies past the field's right edge at 4.5.
        Click(5f, 0f);
        Assert.Contains("Cannot place block: outside of all fields.", log.ToString());
        Assert.Empty(Named("Block(Clone)"));
    }

    [Fact]
    public void ChoicePastThePaletteOrPagesPastTheLastKeepTheChoice()
    {
        Key("Alpha3");
        Key("Alpha8");
        Key("RightArrow");
        Key("RightArrow");
        // Two presses of RightArrow leave the page at 1, so the second press went nowhere.
        Assert.Equal(1, Builder<BlockSelect>().pageNumber);
        Key("Alpha1");
        Click(0f, 0f);
        // Alpha8 is past the seven-part palette, and Alpha1 on page 1 still gives a Rocket, so
        // neither replaced the Rocket chosen by Alpha3.
        Assert.Single(Named("Rocket(Clone)"));
        Key("LeftArrow");
        Key("LeftArrow");
        Key("Alpha1");
        Click(1f, 0f);
        Assert.Single(Named("Block(Clone)"));
    }

    [Fact]
    public void PreviewFollowsTheMouseAndIsReplacedOnTurnOrChoice()
    {
        Type(Mouse(2f, 1f), "frames");
        var preview = Named("Block preview(Clone)").Single();
        At(preview, 2f, 1f);
        Key("R");
        // Turning destroys the old preview rather than turning it; Assert.False reads Unity's bool
        // conversion, which is false once an object is destroyed.
        Assert.False(preview);
        Assert.Equal(90f, Named("Block preview(Clone)").Single().transform.rotation.eulerAngles.z);
        Key("Alpha2");
        Assert.Empty(Named("Block preview(Clone)"));
        At(Named("Wheel preview(Clone)").Single(), 2f, 1f);
    }

    [Fact]
    public void GridIsAMeshOfThickLinesThatHTogglesWithItsPointsAsGizmos()
    {
        Type("frames");
        // Ten cells need 10 + 1 lines each way, 22 lines in all. Each thick line is a quad of 4
        // vertices, giving 88.
        Assert.Equal((10 + 1 + 10 + 1) * 4, Builder<MeshFilter>().mesh.vertices.Length);
        var renderer = Builder<MeshRenderer>();
        Assert.Equal(Color.gray, renderer.material.color);
        Key("H");
        Assert.False(renderer.enabled);
        Key("H");
        Assert.True(renderer.enabled);
        Type("gizmos");
        // One sphere per grid point: 11 × 11 = 121.
        Assert.Equal(11 * 11, log.ToString().Split('\n').Count(l => l.StartsWith("sphere")));
    }

    [Fact]
    public void PlacedBlockSnapsAndGluesToItsSideNeighboursOnly()
    {
        // The first block snaps from (0.2, 0.1) to (0, 0). (1, 0) touches it on the right, and (1,
        // 1) sits above the second but only meets the first at a corner.
        Click(0.2f, 0.1f);
        Click(1f, 0f);
        Click(1f, 1f);
        var blocks = Named("Block(Clone)");
        At(blocks[0], 0f, 0f);
        // The first block had no neighbour when placed, so it holds no joint; each later block
        // holds the joint to the one beside it.
        Assert.Empty(blocks[0].GetComponents<FixedJoint2D>());
        var joint = blocks[1].GetComponents<FixedJoint2D>().Single();
        Assert.Equal(blocks[0].GetComponent<Rigidbody2D>(), joint.connectedBody);
        Assert.Equal((0f, 0f, 1f, 1000000f), (joint.breakForce, joint.breakTorque, joint.dampingRatio, joint.frequency));
        Assert.Equal(blocks[1].GetComponent<Rigidbody2D>(), blocks[2].GetComponents<FixedJoint2D>().Single().connectedBody);
    }

    [Fact]
    public void OnlyBlockTaggedNeighboursOnTheBlockLayerGlueAndAnUngluedOneGluesInTurn()
    {
        // Stone is tagged Block but stays on layer 0; Plate is on the block layer but untagged.
        // Both touch the first block, and neither may be glued to.
        var stone = new GameObject("Stone") { tag = "Block" };
        var plate = new GameObject("Plate") { layer = Host.BlockLayer };
        foreach (var part in new[] { stone, plate })
        {
            part.AddComponent<Rigidbody2D>().isKinematic = true;
            part.AddComponent<BoxCollider2D>();
        }
        stone.transform.position = new Vector3(-1f, 0f, 0f);
        plate.transform.position = new Vector3(0f, -1f, 0f);
        var block = Builder<BlockSelect>().blockPrefabs[0];
        // Both clones appear before the same frame, so each finds the other and each ends with one
        // joint to it.
        var first = Object.Instantiate(block, new Vector3(0f, 0f, 0f), Quaternion.identity);
        var second = Object.Instantiate(block, new Vector3(1f, 0f, 0f), Quaternion.identity);
        Type("frames");
        Assert.Equal(second.GetComponent<Rigidbody2D>(), first.GetComponents<FixedJoint2D>().Single().connectedBody);
        Assert.Equal(first.GetComponent<Rigidbody2D>(), second.GetComponents<FixedJoint2D>().Single().connectedBody);
    }

    [Fact]
    public void SpaceLetsTheBlocksFallAndDRemovesThem()
    {
        Click(0f, 0f);
        var block = Named("Block(Clone)").Single();
        Assert.True(block.GetComponent<Rigidbody2D>().isKinematic);
        // Placed blocks stay kinematic until Space lets them fall.
        Key("Space", 10);
        Assert.True(block.transform.position.y < -0.1f);
        Key("D");
        Assert.False(block);
    }
}

public class GridPlaceTests : Play
{
    public GridPlaceTests() : base("battleField")
    {
    }

    [Fact]
    public void BlockIsPlacedAtTheNearestCellAndNeverOutsideTheGrid()
    {
        Click(1.2f, -0.3f);
        At(Named("Block(Clone)").Single(), 1f, 0f);
        // 4.7 rounds to 5 and -5.6 to -6, both past the grid. (-5.4, 4.4) rounds to the corner
        // cell (-5, 4), and the count of 2 shows the two outside clicks placed nothing.
        Click(4.7f, 0f);
        Click(0f, -5.6f);
        Click(-5.4f, 4.4f);
        At(Named("Block(Clone)").Last(), -5f, 4f);
        Assert.Equal(2, Named("Block(Clone)").Length);
    }
}

public class FreeBuildingTests : Play
{
    public FreeBuildingTests() : base("noBorders")
    {
    }

    [Fact]
    public void HeldRTurnsTheChoiceADegreeAFrameAndAClickPlacesIt()
    {
        Type(Mouse(0.5f, 0.25f));
        // With no snapping here, the block keeps its exact click point, turned 3 degrees.
        Key("R", 3);
        Click(0.5f, 0.25f);
        var block = Named("Block(Clone)").Single();
        At(block, 0.5f, 0.25f);
        Assert.Equal(3f, block.transform.rotation.eulerAngles.z);
        Assert.Equal(Named("Blocks").Single().transform, block.transform.parent);
    }

    [Fact]
    public void PreviewFollowsTheMouseAndIsReplacedWhileRIsHeldOrOnAChoice()
    {
        Type(Mouse(-1f, 2f), "frames");
        var preview = Named("Block preview(Clone)").Single();
        At(preview, -1f, 2f);
        Key("R", 2);
        // While R is held, each frame's turn replaces the preview, which stands at 2 degrees after
        // two frames.
        Assert.False(preview);
        Assert.Equal(2f, Named("Block preview(Clone)").Single().transform.rotation.eulerAngles.z);
        Key("Alpha3");
        Assert.Single(Named("Rocket preview(Clone)"));
    }

    [Fact]
    public void PlacedBlockGluesToItsNeighbourWithoutSnapping()
    {
        Click(0.3f, 0.2f);
        Click(1.3f, 0.2f);
        var blocks = Named("Block(Clone)");
        // The second block sits one unit right of the first and unsnapped, yet still gets a joint
        // to it.
        At(blocks[1], 1.3f, 0.2f);
        Assert.Equal(blocks[0].GetComponent<Rigidbody2D>(), blocks[1].GetComponents<FixedJoint2D>().Single().connectedBody);
    }
}

public class CameraTests : Play
{
    public CameraTests() : base("battleField")
    {
    }

    static Camera Camera => Named("Main Camera").Single().GetComponent<Camera>();

    [Fact]
    public void ScrollZoomsTowardsTheMouseAndRightDragPans()
    {
        // Taking the screen as 800 by 600, which these numbers fit: at size 5 (60 pixels a unit)
        // the mouse at (700, 500) is over world (5, 3.33). At size 3 (100 pixels a unit) the
        // camera must sit at (5 - 3, 3.33 - 2) = (2, 4/3) to keep that point under the mouse.
        Type("mouse 700 500", "scroll 1", "frames");
        Assert.Equal(3f, Camera.orthographicSize, 3);
        At(Camera.gameObject, 2f, 4f / 3f);
        // A right-button drag 60 pixels left at 100 pixels a unit pans the camera 0.6 right, to x
        // = 2.6.
        Type("press Mouse1", "frames", "mouse 640 500", "frames", "release Mouse1", "frames");
        At(Camera.gameObject, 2.6f, 4f / 3f);
    }

    [Fact]
    public void ZoomAndViewStayWithinTheirLimits()
    {
        Type("mouse 400 300", "press Mouse1", "frames", "mouse 0 0", "frames", "release Mouse1", "frames");
        // The pan stops where the view's edges reach 10, its half-width being 5 × 4/3 and its
        // half-height 5 at size 5.
        At(Camera.gameObject, 10f - 5f * 4f / 3f, 10f - 5f);
        // Zoom is held between size 2 and size 20.
        Type("scroll 100", "frames");
        Assert.Equal(2f, Camera.orthographicSize);
        Type("scroll -100", "frames");
        Assert.Equal(20f, Camera.orthographicSize);
        // At size 20 the view outgrows the limits, and after one more frame the camera is expected
        // back at the origin.
        Type("frames");
        At(Camera.gameObject, 0f, 0f);
    }
}

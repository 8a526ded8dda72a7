/*
 * xUnit tests that each get a fresh Scene, since xUnit makes a new class instance per test and
 * Scene empties the static collider and key lists. Each test sets Input, steps frames and reads
 * back speeds, animator flags, rotations, camera positions or the terrain text, with expected
 * numbers worked from the scene's settings: 0.02 s steps, gravity 9.81, a floor topped at y 0 and
 * 36 pixels per world unit.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is global, so every test stays in this one class and they run one at a time.
public class JobTests
{
    /// <summary>
    /// 9.81 × 0.02 = 0.1962.
    /// </summary>
    static readonly float Fall = -Physics2D.gravity.y * Time.fixedDeltaTime; // vertical speed that gravity takes in one step
    readonly Scene scene = new Scene();

    static void Hold(params KeyCode[] keys)
    {
        Input.keys.Clear();
        Input.keys.UnionWith(keys);
    }

    /// <summary>
    /// Transposes the map text: column x lists its cells from row 0, the top, downwards.
    /// </summary>
    static string[] Columns(string map)
    {
        string[] rows = map.Split('\n');
        return Enumerable.Range(0, rows[0].Length).Select(x => string.Concat(rows.Select(row => row[x]))).ToArray();
    }

    [Fact]
    public void WalkAcceleratesFasterOnTheGroundThanInTheAirAndStopsWhenReleased()
    {
        Hold(KeyCode.D);
        scene.Step(1);
        // On the ground one step adds 50 × 0.02 = 1, so 10 more reach the cap of 5; once released,
        // 70 × 0.02 = 1.4 a step takes 5 through 3.6, 2.2 and 0.8 to 0 in four steps.
        Assert.Equal(1, scene.walkSpeed, 3);
        scene.Step(10);
        Assert.Equal(scene.player.speed, scene.walkSpeed);
        Hold();
        scene.Step(4);
        Assert.Equal(0, scene.walkSpeed);
        // At y 10 the player is in the air, where 20 × 0.02 = 0.4 a step.
        scene.player.transform.position = new Vector3(0, 10);
        Hold(KeyCode.A);
        scene.Step(1);
        Assert.Equal(-0.4f, scene.walkSpeed, 3);
    }

    [Fact]
    public void JumpRisesAtJumpHeightDropsToItsRootWhenReleasedAndLands()
    {
        Hold(KeyCode.Space);
        scene.Step(1);
        // The jump sets 9, then the same frame's physics step takes off 0.1962, leaving 8.8038.
        Assert.Equal(scene.player.jumpHeight - Fall, scene.body.velocity.y, 3);
        scene.Step(5);
        float rising = scene.body.velocity.y;
        Hold();
        scene.Step(1);
        // Released while rising, the speed drops to its square root before gravity's step: a speed
        // of 4 would become 2 − 0.1962.
        Assert.Equal(MathF.Sqrt(rising) - Fall, scene.body.velocity.y, 3);
        scene.Step(100);
        Assert.True(scene.player.grounded);
        Assert.Equal(1, scene.player.transform.position.y, 3);
        Hold(KeyCode.Space);
        // After 43 steps the speed is near 9 − 43 × 0.1962 ≈ 0.56; below 1 the root would be
        // larger, and only gravity's step is expected.
        scene.Step(43);
        rising = scene.body.velocity.y;
        Hold();
        scene.Step(1);
        Assert.Equal(rising - Fall, scene.body.velocity.y, 3);
    }

    [Fact]
    public void ReleasingTheJumpPastItsTopKeepsFallingAndLands()
    {
        Hold(KeyCode.Space);
        // 60 × 0.1962 ≈ 11.8 exceeds the jump's 9, so the player is already falling when the key
        // is let go.
        scene.Step(60);
        Hold();
        scene.Step(1);
        Assert.True(scene.body.velocity.y < 0);
        scene.Step(100);
        Assert.True(scene.player.grounded);
        Assert.Equal(1, scene.player.transform.position.y, 3);
    }

    [Fact]
    public void GroundedWhenOnlyASideRayHitsAtTheFloorsEdge()
    {
        // The floor runs to x ±20 and the player's box is 1 wide, so at ±20.3 its centre is past
        // the edge while its near side, at ±19.8, is still over the floor.
        foreach (float x in new[] { 20.3f, -20.3f })
        {
            scene.player.transform.position = new Vector3(x, 1);
            scene.Step(1);
            Assert.True(scene.player.grounded);
        }
    }

    /// <summary>
    /// A mouse x of 600 is right of the 320 centre and 40 is left of it, flipping the player; the
    /// flip swaps which key counts as forward, and A with D together cancel out to no walking.
    /// </summary>
    [Theory]
    [InlineData(600, "D", true, true, false)]
    [InlineData(600, "A", true, false, true)]
    [InlineData(40, "D", true, false, true)]
    [InlineData(40, "A", true, true, false)]
    [InlineData(600, "A D", false, false, false)]
    public void LegsFollowTheKeysSwappedWhenFlipped(float mouseX, string keys, bool walking, bool forward, bool backward)
    {
        Input.mousePosition = new Vector3(mouseX, 180);
        Hold(keys.Split(' ').Select(Enum.Parse<KeyCode>).ToArray());
        scene.Step(1);
        Assert.Equal(new[] { walking, forward, backward }, new[] { "walking", "forward", "backward" }.Select(scene.player.legsAnim.GetBool));
    }

    [Theory]
    [InlineData(356, 216, 1, 45)]
    [InlineData(284, 216, -1, 45)]
    [InlineData(356, 144, 1, 315)]
    public void ArmsHeadAndHandTurnToTheMouseMirroredWhenItIsLeft(float x, float y, float scale, float angle)
    {
        Input.mousePosition = new Vector3(x, y);
        scene.Step(1);
        Assert.Equal(scale, scene.player.transform.localScale.x);
        PlayerScript p = scene.player;
        foreach (GameObject part in new[] { p.frontArm, p.backArm, p.shoulderFrontArm, p.head, p.handObject })
            Assert.Equal(angle, part.transform.localRotation.eulerAngles.z, 3);
    }

    [Fact]
    public void RepositionPutsThePlayerAtThirtyDynamicAndItFallsBackOntoTheFloor()
    {
        scene.body.bodyType = RigidbodyType2D.Kinematic;
        scene.player.reposition();
        Assert.Equal(new Vector3(0, 30), scene.player.transform.position);
        Assert.Equal(RigidbodyType2D.Dynamic, scene.body.bodyType);
        scene.Step(150);
        Assert.True(scene.player.grounded);
        Assert.Equal(1, scene.player.transform.position.y, 3);
    }

    [Fact]
    public void MainCameraFollowsThePlayer()
    {
        Hold(KeyCode.D, KeyCode.Space);
        scene.Step(20);
        Vector3 player = scene.player.transform.position;
        Assert.Equal(new Vector3(player.x, player.y, -10), scene.mainCamera.transform.position);
    }

    [Theory]
    [InlineData(2.37f, 2.3333f)]
    [InlineData(-2.37f, -2.3333f)]
    public void CaptureCameraSnapsTowardsZeroToPixelStepsAtItsOwnDepth(float position, float snapped)
    {
        // Kinematic keeps the player where it is put; the negative case checks that the snap goes
        // towards zero rather than down.
        scene.body.bodyType = RigidbodyType2D.Kinematic;
        scene.player.transform.position = new Vector3(position, position);
        scene.Step(1);
        Vector3 capture = scene.captureCamera.transform.position;
        Assert.Equal(snapped, capture.x, 3);
        Assert.Equal(snapped, capture.y, 3);
        Assert.Equal(-5, capture.z);
    }

    [Fact]
    public void DrawPutsGrassOnDirtColumnsWithinTheHeightsAndANewTerrainEachTime()
    {
        scene.terrain.DrawTilemap();
        string first = scene.Terrain();
        scene.terrain.DrawTilemap();
        string second = scene.Terrain();
        Assert.NotEqual(first, second);
        string[] columns = Columns(second);
        for (int x = 0; x < columns.Length; x++)
        {
            // The cells that are not dots are one grass on top of dirt, so their count is the
            // height counted from row 1 up; the grass cell also holds dirt in the dirt map, which
            // Cell hides by showing G first.
            int height = columns[x].Trim('.').Length;
            Assert.Matches("^\\.*GD*$", columns[x]);
            Assert.InRange(height, scene.terrain.minHeight, scene.terrain.maxHeight);
            Assert.NotNull(scene.dirtMap.GetTile(new Vector3Int(x, height)));
        }
    }

    [Fact]
    public void HeightsAreClampedToMinHeightAndMaxHeight()
    {
        // Unclamped, seed 4 gives heights of 5 and 11 here.
        scene.terrain.minHeight = 6;
        scene.terrain.persistence = 1.1f;
        scene.terrain.DebugDraw(4);
        // Row 0 is y 10, so a D in row r stands for a height of 10 − r.
        int[] heights = Columns(scene.Terrain()).Select(column => 10 - column.IndexOf('D')).ToArray();
        Assert.All(heights, height => Assert.InRange(height, 6, 10));
        Assert.Contains(6, heights);
        Assert.Contains(10, heights);
    }

    [Fact]
    public void DebugDrawShowsOnlyTheSurfaceInDirtTheSameForTheSameSeed()
    {
        scene.terrain.DebugDraw(42);
        string line = scene.Terrain();
        Assert.All(Columns(line), column => Assert.Matches("^\\.*D\\.*$", column));
        scene.terrain.DebugDraw(7);
        Assert.NotEqual(line, scene.Terrain());
        scene.terrain.DebugDraw(42);
        Assert.Equal(line, scene.Terrain());
    }

    [Fact]
    public void DeleteEmptiesBothTilemaps()
    {
        scene.terrain.DrawTilemap();
        scene.terrain.Delete();
        Assert.Matches("^[.\\n]*$", scene.Terrain());
    }

    [Fact]
    public void ExitGameReachesTheHost()
    {
        // Removed again, because the event is static and would otherwise outlive this test.
        bool quit = false;
        Action host = () => quit = true;
        Application.quitting += host;
        scene.controls.ExitGame();
        Application.quitting -= host;
        Assert.True(quit);
    }

    [Fact]
    public void CubeTurnsAQuarterDegreeAStep()
    {
        // Four steps of a quarter degree make 1.
        scene.Step(4);
        Assert.Equal(1, scene.cube.transform.localRotation.eulerAngles.z, 4);
    }
}

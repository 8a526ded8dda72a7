// The host's part: builds the scene the editor would load, runs the frame loop, takes typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Holds one playable scene built from plain engine objects and drives it frame by frame; each test
/// or console session works on its own instance, and State and Terrain turn what it holds into
/// text.
/// </summary>
public class Scene
{
    const int GroundLayer = 8;
    readonly List<GameObject> objects = new List<GameObject>();
    public readonly Camera mainCamera, captureCamera;
    public readonly PlayerScript player;
    public readonly Rigidbody2D body;
    public readonly ProceduralTiles terrain;
    public readonly Tilemap grassMap, dirtMap;
    public readonly SceneControlls controls;
    public readonly animatorCube cube;
    public int frame;

    public Scene()
    {
        // Colliders and held keys live in static lists that outlast a Scene, so they are emptied
        // before the new floor and player register; the mouse starts at (320, 180), the centre of
        // the 640 by 360 screen.
        Physics2D.colliders.Clear();
        Input.keys.Clear();
        Input.mousePosition = new Vector3(320, 180);

        GameObject cameraObject = Create(0, 1, -10);
        mainCamera = cameraObject.AddComponent<Camera>();
        mainCamera.pixelWidth = 640;
        mainCamera.pixelHeight = 360;
        // Orthographic size 5 over 360 pixels makes 36 pixels one world unit, so a mouse 36 pixels
        // off the centre lies one unit away from the camera's point.
        mainCamera.orthographicSize = 5;
        Camera.main = mainCamera;
        captureCamera = Create(0, 0, -5).AddComponent<Camera>();

        // A 40 by 1 box centred at y −0.5 has its top at y 0 and runs from x −20 to 20; the
        // player's box, 2 high and centred at y 1, stands exactly on it.
        GameObject floor = Create(0, -0.5f);
        floor.layer = GroundLayer;
        floor.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);

        GameObject playerObject = Create(0, 1);
        body = playerObject.AddComponent<Rigidbody2D>();
        playerObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        player = playerObject.AddComponent<PlayerScript>();
        player.legsAnim = Create().AddComponent<Animator>();
        player.frontArm = Create();
        player.backArm = Create();
        player.shoulderFrontArm = Create();
        player.head = Create();
        player.handObject = Create();
        player.upKeyCode = KeyCode.W;
        player.downKeyCode = KeyCode.S;
        player.leftKeyCode = KeyCode.A;
        player.rightKeyCode = KeyCode.D;
        player.InteractKeyCode = KeyCode.E;
        player.JumpKeyCode = KeyCode.Space;
        player.speed = 5;
        player.walkAcceleration = 50;
        player.groundDeceleration = 70;
        player.airAcceleration = 20;
        player.airDeceleration = 10;
        // Bit 8 set, 256, the floor's layer, so raycasts with this mask see only the floor.
        player.layerForJump = 1 << GroundLayer;
        player.jumpHeight = 9;
        player.extendRayCast = 0.1f;

        cameraObject.AddComponent<CameraMove>().targetObject = playerObject.transform;
        cameraObject.AddComponent<CameraScript>().captureCam = captureCamera;

        GameObject terrainObject = Create();
        dirtMap = terrainObject.AddComponent<Tilemap>();
        terrain = terrainObject.AddComponent<ProceduralTiles>();
        terrain.GrassMap = grassMap = Create().AddComponent<Tilemap>();
        terrain.dirt = new RuleTile();
        terrain.grass = new Tile();
        terrain.width = 20;
        terrain.minHeight = 2;
        terrain.maxHeight = 10;
        terrain.frequency = 0.2f;
        terrain.octaves = 3;
        terrain.lacunarity = 2;
        terrain.persistence = 0.5f;

        controls = Create().AddComponent<SceneControlls>();
        cube = Create().AddComponent<animatorCube>();
        // Sent once, after every component is added and its fields set, so each script's Start
        // sees the whole wiring; an object created after this line is never sent Start.
        Send("Start");
    }

    GameObject Create(float x = 0, float y = 0, float z = 0)
    {
        GameObject gameObject = new GameObject();
        gameObject.transform.position = new Vector3(x, y, z);
        objects.Add(gameObject);
        return gameObject;
    }

    // As the engine does: each script's own method of that name, private ones included.
    void Send(string message)
    {
        // Objects in creation order, then scripts in the order they were added; a script without
        // the method gets null from GetMethod and is skipped.
        foreach (GameObject gameObject in objects)
            foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
    }

    public void Step(int frames)
    {
        for (int i = 0; i < frames; i++, frame++)
        {
            // One physics step of fixedDeltaTime, 0.02 s, per frame: velocities that scripts set
            // in FixedUpdate move the bodies in the same frame, and Update and LateUpdate then see
            // the new positions.
            Send("FixedUpdate");
            Physics2D.Simulate(Time.fixedDeltaTime);
            Send("Update");
            Send("LateUpdate");
        }
    }

    // The player keeps its walking speed apart from its rigidbody.
    public float walkSpeed => ((Vector2)typeof(PlayerScript).GetField("velocity", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player)).x;

    public string State() =>
        $"frame {frame} player {player.transform.position} velocity {new Vector2(walkSpeed, body.velocity.y)} grounded {player.grounded}"
        + $" walking {player.legsAnim.GetBool("walking")} forward {player.legsAnim.GetBool("forward")} backward {player.legsAnim.GetBool("backward")}"
        + $" scale {player.transform.localScale.x} arm {player.frontArm.transform.localRotation.eulerAngles.z:F3}"
        + $" camera {mainCamera.transform.position} capture {captureCamera.transform.position} cube {cube.transform.localRotation.eulerAngles.z:F3}";

    // Rows maxHeight down to 1 above the offset, top first: G grass, D dirt, . empty.
    public string Terrain() => string.Join("\n", Enumerable.Range(terrain.offset.y + 1, (int)terrain.maxHeight).Reverse()
        .Select(y => string.Concat(Enumerable.Range(terrain.offset.x, terrain.width).Select(x => Cell(new Vector3Int(x, y))))));

    /// <summary>
    /// Grass is checked first, so a cell filled in both maps shows as G; with an offset of (0, 0),
    /// width 20 and maxHeight 10, Terrain prints ten rows of 20 cells, y 10 down to 1.
    /// </summary>
    char Cell(Vector3Int cell) => grassMap.GetTile(cell) != null ? 'G' : dirtMap.GetTile(cell) != null ? 'D' : '.';
}

public static class Program
{
    const string Usage = "commands: hold [KEYS] | mouse X Y | step N | draw | debugdraw SEED | delete | reposition | quit";
    /// <summary>
    /// Skip(1) drops KeyCode.None, the lowest value and so the first; names match in any case, so
    /// "hold space" works.
    /// </summary>
    static readonly Dictionary<string, KeyCode> KeyNames =
        Enum.GetValues<KeyCode>().Skip(1).ToDictionary(key => key.ToString(), StringComparer.OrdinalIgnoreCase);

    public static void Main()
    {
        Scene scene = new Scene();
        bool running = true;
        // The quit command's ExitGame reaches this handler through Application.quitting, which
        // ends the loop before another line is read; end of input ends it too.
        Application.quitting += () => running = false;
        string line;
        while (running && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words; a blank line has no first word and gets the
            // usage text.
            string output = Run(scene, line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            if (output != null)
                Console.WriteLine(output);
        }
    }

    static string Run(Scene scene, string[] words)
    {
        string[] args = words.Skip(1).ToArray();
        switch (words.FirstOrDefault())
        {
            // A hold with no names releases every key, since All is true on an empty list; one
            // unknown name leaves the keys as they were and prints the usage.
            case "hold" when args.All(KeyNames.ContainsKey):
                Input.keys.Clear();
                Input.keys.UnionWith(args.Select(name => KeyNames[name]));
                return null;
            case "mouse" when args.Length == 2 && float.TryParse(args[0], out float x) && float.TryParse(args[1], out float y):
                Input.mousePosition = new Vector3(x, y);
                return null;
            // A step of 0 reports the state without running a frame; a negative count falls
            // through to the usage.
            case "step" when args.Length == 1 && int.TryParse(args[0], out int frames) && frames >= 0:
                scene.Step(frames);
                return scene.State();
            case "draw":
                scene.terrain.DrawTilemap();
                return scene.Terrain();
            case "debugdraw" when args.Length == 1 && float.TryParse(args[0], out float seed):
                scene.terrain.DebugDraw(seed);
                return scene.Terrain();
            case "delete":
                scene.terrain.Delete();
                return scene.Terrain();
            case "reposition":
                scene.player.reposition();
                return scene.State();
            case "quit":
                scene.controls.ExitGame();
                return null;
        }
        return Usage;
    }
}

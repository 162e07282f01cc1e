/*
 * Runs the game's scenes from a console. Main registers one build routine per scene name, loads
 * the scene named by the first argument (or "menu"), then passes every line of standard input to
 * Execute until input ends. Each build makes a camera, then prefab templates and the builder
 * components wired to them. Templates carry isPrefab, so Engine leaves them out of frames, physics
 * and listings, and only their clones play. Execute turns each line into Input state, frames run
 * through Engine.RunFrame, button-style method calls, or printouts of objects, components and
 * gizmos.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host's part, done in a console: builds each scene's objects in code, runs frames,
// and turns typed lines into keys and mouse.
public static class Host
{
    /// <summary>
    /// Layer index given to Block parts. Connectors and the destroyer get the mask 1 &lt;&lt; 8 =
    /// 256 built from it, so the two must change together.
    /// </summary>
    public const int BlockLayer = 8;

    public static void Main(string[] args)
    {
        RegisterScenes();
        // A name with no registered loader only logs an error and leaves the current objects as
        // they are, which at start means none.
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "menu");
        string line;
        // Reading stops at end of input, where ReadLine gives null. Empty lines still reach
        // Execute, which ignores them.
        while ((line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void RegisterScenes()
    {
        Register("menu", Menu);
        // play_ground and rocket_field share one build, so they differ only in the name printed
        // when loaded.
        Register("play_ground", Builder);
        Register("rocket_field", Builder);
        Register("noBorders", FreeBuilder);
        Register("battleField", BattleField);
    }

    static void Register(string name, Action build)
    {
        // Loaders run after LoadScene has cleared the old objects. The camera is built before the
        // scene's own objects. The closing "scene <name>" line is what the menu tests read to
        // confirm a load.
        SceneManager.scenes[name] = () =>
        {
            MainCamera();
            build();
            Console.WriteLine("scene " + name);
        };
    }

    static void MainCamera()
    {
        // The MainCamera tag is how Camera.main finds this camera, and RunFrame needs it to turn a
        // click into a world point. At z = -10 it sits ten units before the plane z = 0.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();
    }

    static void Menu()
    {
        var menu = new GameObject("Menu").AddComponent<MenuSceneManager>();
        menu.ControlWidget = new GameObject("ControlWidget");
        // The widget starts hidden; the tests show the menu's OpenControlWidget and
        // CloseControlWidget switching it.
        menu.ControlWidget.SetActive(false);
    }

    // A grid of 10 by 10 cells around the middle of the camera's view.
    static GridRender Grid(GameObject owner)
    {
        var grid = owner.AddComponent<GridRender>();
        // BattleField copies these same offsets into GridPlace, so a change here moves both the
        // drawn grid and the placement cells.
        grid.offsetX = grid.offsetY = -5f;
        return grid;
    }

    static void Builder()
    {
        var palette = Palette(false);
        var builder = new GameObject("Builder");
        Grid(builder);
        var select = builder.AddComponent<BlockSelect>();
        select.blockPrefabs = palette;
        select.blockParent = new GameObject("Blocks").transform;
        // The field's edges lie half a unit outside -5 and 4. So a click at x = 4.4 is inside, and
        // one at x = 5 is outside all fields.
        select.fields = new[] { new BlockSelect.Field { fieldMin = new Vector2(-5.5f, -5.5f), fieldMax = new Vector2(4.5f, 4.5f) } };
        // Previews keeps the palette's order, so index i names the same part in both arrays.
        builder.AddComponent<BlockVisualising>().blockPrefabs = Previews(palette);
        // Of the palette parts only the Block sits on layer 8; the rest stay on layer 0, outside
        // this mask.
        builder.AddComponent<BlockDestroyer>().blockLayer = 1 << BlockLayer;
    }

    static void FreeBuilder()
    {
        // Passing true swaps the Block's BlockConnector for NoBorderBlockConnector. This scene
        // also has no grid and no destroyer, and its one field spans -10 to 10.
        var palette = Palette(true);
        var builder = new GameObject("Builder");
        var select = builder.AddComponent<NoBorderBlockSelect>();
        select.blockPrefabs = palette;
        select.blockParent = new GameObject("Blocks").transform;
        select.fields = new[] { new NoBorderBlockSelect.Field { fieldMin = new Vector2(-10f, -10f), fieldMax = new Vector2(10f, 10f) } };
        builder.AddComponent<NoBorderBlockVisualising>().blockPrefabs = Previews(palette);
    }

    static void BattleField()
    {
        var builder = new GameObject("Builder");
        var grid = Grid(builder);
        var place = builder.AddComponent<GridPlace>();
        // With the grid's offsets copied, placed cells line up with the drawn lines. Only the
        // first palette entry, the Block, is placed here.
        place.offsetX = grid.offsetX;
        place.offsetY = grid.offsetY;
        place.blockPrefab = Palette(false)[0];
    }

    static GameObject Template(string name, string tag = "Untagged")
    {
        // isPrefab keeps a template out of Engine.LiveObjects. It then never gets Start or Update,
        // never collides and is never listed; only its clones take part.
        return new GameObject(name) { tag = tag, isPrefab = true };
    }

    static GameObject Part(string name, string tag = "Untagged")
    {
        // Every palette part except the MachineGun is made here, so each gets a body, a box
        // collider and a BlockManager.
        var part = Template(name, tag);
        part.AddComponent<Rigidbody2D>();
        part.AddComponent<BoxCollider2D>();
        part.AddComponent<BlockManager>();
        return part;
    }

    // The previews are plain copies of the parts' looks: no body, collider or script of their own.
    static GameObject[] Previews(GameObject[] palette)
    {
        return palette.Select(part => Template(part.name + " preview")).ToArray();
    }

    static GameObject[] Palette(bool noBorders)
    {
        var block = Part("Block", "Block");
        block.layer = BlockLayer;
        if (noBorders)
        {
            block.AddComponent<NoBorderBlockConnector>().blockLayer = 1 << BlockLayer;
        }
        else
        {
            block.AddComponent<BlockConnector>().blockLayer = 1 << BlockLayer;
        }
        block.AddComponent<BlockDamaging>();

        var wheel = Part("Wheel");
        wheel.AddComponent<WheelJoint2D>();
        wheel.AddComponent<WheelControl>();

        var rocket = Part("Rocket");
        var engine = rocket.AddComponent<RocketEngineControl>();
        engine.engineParticles = rocket.AddComponent<ParticleSystem>();
        engine.engineSound = rocket.AddComponent<AudioSource>();

        // The bullet is not in the palette; only the gun's bulletPrefab refers to it.
        var bullet = Template("Bullet", "Bullet");
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<BoxCollider2D>();
        bullet.AddComponent<BulletDestroying>();
        bullet.AddComponent<selfDestruction>();
        // The gun is built from Template, not Part, so it has no BoxCollider2D. Physics and the
        // click test look only at box colliders, so they never find it.
        var gun = Template("MachineGun");
        gun.AddComponent<Rigidbody2D>();
        gun.AddComponent<BlockManager>();
        var control = gun.AddComponent<MachineGunControl>();
        control.bulletPrefab = bullet;
        control.firePoint = gun.transform;
        control.muzzleFlash = gun.AddComponent<ParticleSystem>();
        control.gunshotSound = gun.AddComponent<AudioSource>();

        var bomb = Part("Bomb");
        var explosion = Template("Explosion");
        explosion.AddComponent<selfDestruction>();
        bomb.AddComponent<detonation>().explosionEffect = explosion;

        // This order is what number keys pick from: the tests choose Block with Alpha1, Wheel with
        // Alpha2 and Rocket with Alpha3.
        return new[] { block, wheel, rocket, gun, bomb, Part("Spike", "Spike"), Part("Drill", "Drill") };
    }

    // One typed line; a line that can't be read prints one error line.
    public static void Execute(string line)
    {
        // Runs of spaces count as one separator; tabs are not separators.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped, so command scripts can carry
        // comments.
        if (words.Length == 0 || words[0].StartsWith('#'))
        {
            return;
        }
        try
        {
            // The words after the command are joined back by single spaces, so inspect can take
            // names such as "Block preview(Clone)".
            string rest = string.Join(' ', words.Skip(1));
            switch (words[0])
            {
                case "scene":
                    // A missing argument throws IndexOutOfRangeException, which the catch below
                    // prints as an error line.
                    SceneManager.LoadScene(words[1]);
                    break;
                case "mouse":
                    // These are screen pixels, not world units. RunFrame maps them to the world
                    // through Camera.main when the left button goes down.
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
                    break;
                case "press":
                    Input.Press(Key(words[1]));
                    break;
                case "release":
                    Input.Release(Key(words[1]));
                    break;
                case "scroll":
                    Input.Scroll(Number(words[1]));
                    break;
                case "frames":
                    // The count defaults to 1; zero or a negative count runs no frame.
                    for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0; i--)
                    {
                        Engine.RunFrame();
                    }
                    break;
                case "call":
                    // Only the word after the method name is passed on; any further words are
                    // dropped, and none gives null.
                    Call(words[1], words.Skip(2).FirstOrDefault());
                    break;
                case "list":
                    List();
                    break;
                case "inspect":
                    Inspect(rest);
                    break;
                case "gizmos":
                    DrawGizmos();
                    break;
                default:
                    throw new FormatException("unknown command");
            }
        }
        catch (Exception e)
        {
            // Reflection wraps an exception thrown inside an invoked method in
            // TargetInvocationException, so the inner message is printed. Example: "error: press
            // Foo: unknown key Foo".
            Console.WriteLine($"error: {line.Trim()}: {(e.InnerException ?? e).Message}");
        }
    }

    static float Number(string word)
    {
        // Invariant culture makes "0.5" parse the same on every locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static KeyCode Key(string word)
    {
        // Names are checked first because Enum.Parse also accepts numeric strings such as "3". The
        // check is case-sensitive, so "R" works and "r" is refused.
        return Enum.GetNames<KeyCode>().Contains(word) ? Enum.Parse<KeyCode>(word) : throw new FormatException("unknown key " + word);
    }

    // As a UI button's click does: the public method on each live behaviour, with the button's one argument if it takes one.
    static void Call(string methodName, string argument)
    {
        // Only active objects are searched. GetMethod(name) finds a public method, static or
        // instance, and throws AmbiguousMatchException for an overloaded name; Execute then prints
        // that as an error.
        var receivers = Engine.Active().SelectMany(o => o.GetComponents<MonoBehaviour>())
            .Select(b => (behaviour: b, method: b.GetType().GetMethod(methodName))).Where(r => r.method != null).ToList();
        if (receivers.Count == 0)
        {
            throw new ArgumentException("no live behaviour has a public method " + methodName);
        }
        // The receiver list is taken before any call. Each behaviour is therefore tested again as
        // it is reached, passing over any that an earlier call destroyed.
        foreach (var (behaviour, method) in receivers.Where(r => r.behaviour))
        {
            // Each parameter gets the same argument converted to its type, and a parameterless
            // method gets an empty array. With no argument, null passes to a reference-type
            // parameter but a value type such as int makes ChangeType throw.
            method.Invoke(behaviour, method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
        }
    }

    static void List()
    {
        foreach (var o in Engine.LiveObjects())
        {
            Vector3 position = o.transform.position;
            // Invariant formatting keeps a decimal point. Positions show two decimals and the z
            // angle one.
            string line = FormattableString.Invariant($"{o.name} active={o.activeSelf} position=({position.x:F2}, {position.y:F2}) angle={o.transform.rotation.eulerAngles.z:F1}");
            var body = o.GetComponent<Rigidbody2D>();
            Console.WriteLine(body != null ? $"{line} kinematic={body.isKinematic} velocity={body.linearVelocity}" : line);
        }
    }

    static void Inspect(string name)
    {
        // Inactive objects count too. Several objects with the same name are all dumped, each
        // under that one name.
        var found = Engine.LiveObjects().Where(o => o.name == name).ToList();
        if (found.Count == 0)
        {
            throw new ArgumentException("no live object " + name);
        }
        foreach (var component in found.SelectMany(o => o.GetComponents<Component>()))
        {
            Console.WriteLine($"{name}: {component.GetType().Name}");
            foreach (var member in component.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                // Members declared on Component or UnityEngine.Object are skipped, so each block
                // shows only what that component's own type adds.
                if (member.DeclaringType == typeof(Component) || member.DeclaringType == typeof(UnityEngine.Object))
                {
                    continue;
                }
                // Only fields and properties without index parameters are printed; an indexer
                // would need index values to read.
                if (member is FieldInfo field)
                {
                    Console.WriteLine($"  {member.Name} = {Show(field.GetValue(component))}");
                }
                else if (member is PropertyInfo property && property.GetIndexParameters().Length == 0)
                {
                    Console.WriteLine($"  {member.Name} = {Show(property.GetValue(component))}");
                }
            }
        }
    }

    static string Show(object value)
    {
        // A Unity object prints its name, or "null" once it tests false, as a destroyed one does.
        // Arrays print item by item through Show, so nested arrays nest their brackets.
        return value switch
        {
            null => "null",
            UnityEngine.Object o => o ? o.name : "null",
            Array items => "[" + string.Join(", ", items.Cast<object>().Select(Show)) + "]",
            _ => Convert.ToString(value, CultureInfo.InvariantCulture)
        };
    }

    static void DrawGizmos()
    {
        // Cleared first so the printout holds only this call's shapes.
        Gizmos.drawn.Clear();
        foreach (var o in Engine.LiveObjects())
        {
            // Every live object gets both messages, inactive ones included, so selected-only
            // gizmos are printed as well.
            o.SendMessage("OnDrawGizmos");
            o.SendMessage("OnDrawGizmosSelected");
        }
        Gizmos.drawn.ForEach(Console.WriteLine);
    }
}

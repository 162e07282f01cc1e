using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays one of the example's scenes through the example host's own commands, as a player types them.
public abstract class Play
{
    /// <summary>
    /// Everything the host writes to the console lands here for the asserts.
    /// </summary>
    protected readonly StringWriter log = new StringWriter();

    protected Play(string scene)
    {
        // Redirecting the console is global, which is why tests run one at a time.
        Console.SetOut(log);
        Host.RegisterScenes();
        Type("scene " + scene);
    }

    protected static void Type(params string[] lines)
    {
        foreach (var line in lines)
        {
            Host.Execute(line);
        }
    }

    protected static string Mouse(float x, float y)
    {
        // The mapping is 60 pixels per world unit from (400, 300), so (1, 0) gives "mouse 460
        // 300". Invariant formatting keeps the decimal point a dot.
        return FormattableString.Invariant($"mouse {400 + 60 * x} {300 + 60 * y}");
    }

    // A key held for some frames, then let go.
    protected static void Key(string key, int frames = 1)
    {
        // The trailing frame lets the release take effect before the next step.
        Type("press " + key, "frames " + frames, "release " + key, "frames");
    }

    // A left click at a point of the world, as the camera first shows it.
    protected static void Click(float x, float y)
    {
        Type(Mouse(x, y));
        Key("Mouse0");
    }

    protected static GameObject[] Named(string name)
    {
        return Engine.LiveObjects().Where(o => o.name == name).ToArray();
    }

    protected static T Builder<T>()
    {
        return Named("Builder").Single().GetComponent<T>();
    }

    protected static void At(GameObject part, float x, float y)
    {
        Assert.Equal(x, part.transform.position.x, 2);
        Assert.Equal(y, part.transform.position.y, 2);
    }
}

using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, as Unity's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh scene as the example builds it, with no input held, for each test.
/// </summary>
public abstract class SceneTests
{
    protected readonly GameScene scene;

    protected SceneTests()
    {
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Input.mousePosition = new Vector3(960, 540, 0);
        GameScene.Start();
        scene = GameScene.Current;
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    protected string Digits()
    {
        return string.Concat(scene.HealthDigits.Select(i => i.sprite?.name));
    }

    // Where the camera heads from its position, with the mouse at the screen's centre and the
    // player at the origin.
    protected static Vector3 CameraTarget(Vector3 camera)
    {
        Vector3 ray = Quaternion.Euler(40, 45, 0) * new Vector3(0, 0, 1);
        Vector3 floorPoint = camera + ray * (-camera.y / ray.y);
        return new Vector3(-9.59f, 15.75f, -16.63f) * 0.7f + floorPoint * 0.3f;
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }
}

using TORBEZA.GameJame.Entity.User;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the start's level afresh, as the start does, and drives it as a player would.</summary>
public static class Scene
{
    public static void Load(string level = Level.First, bool intro = false)
    {
        Engine.Reset();
        User.showIntro = intro;
        Level.Register();
        MusicSingleton.Create();
        MusicSingleton.Instance.PlayMusic("Theme1");
        Application.LoadLevel(level);
        Engine.Step();
        Engine.Step();
    }

    public static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>Drags from the ninja's shooter straight away from the target, so the throw flies at it.</summary>
    public static void ThrowAt(float x, float y)
    {
        Vector2 shooter = GameObject.Find("Shooter").transform.position;
        Vector2 away = shooter - (new Vector2(x, y) - shooter).normalized * 3;
        Mouse.Drag(shooter.x, shooter.y, away.x, away.y);
    }
}

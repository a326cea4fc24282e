using TORBEZA.GameJame.Entity.User;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the start's level afresh, as the start does, and drives it as a player would.</summary>
public static class Scene
{
    /// <summary>With no music named, the music singleton starts with no clip.</summary>
    public static void Load(string level = Level.First, bool intro = false, string music = "Theme1")
    {
        Engine.Reset();
        User.showIntro = intro;
        Level.Register();
        MusicSingleton.Create();
        if (music != null)
        {
            MusicSingleton.Instance.PlayMusic(music);
        }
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

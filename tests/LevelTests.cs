/*
 * Tests for the level's props and flow: the timed and plain switches, the gate that blocks the
 * security camera's sight, the bobbing key that unlocks the exit, the exit that loads the next
 * level, and the Level2 intro that pans the camera before giving control back. Sprite names serve
 * as the visible state of the switches and the key. CameraSight measures the vision mesh, to show
 * whether the gate still blocks it. User.showIntro and Application.loadedLevelName carry the
 * outcome of the exit and of a death.
 */
using System;
using System.Linq;
using TORBEZA.BBTC.CameraControl;
using TORBEZA.GameJame.Entity.Character.Player;
using TORBEZA.GameJame.Entity.Character.Switch;
using TORBEZA.GameJame.Entity.Powerup.Key;
using TORBEZA.GameJame.Entity.User;
using TORBEZA.GameJame.Environment;
using UnityEngine;
using Xunit;

public class LevelTests
{
    private static string Sprite(string name)
    {
        return Scene.Find<SpriteRenderer>(name).sprite.name;
    }

    /// <summary>How far the security camera's vision mesh reaches from its eye.</summary>
    private static float CameraSight()
    {
        // The first vertex is taken as the eye, so the reach is the largest distance from it to
        // any vertex.
        Vector3[] vertices = GameObject.Find("SecurityCamera").GetComponentInChildren<MeshFilter>().mesh.vertices;
        return vertices.Max(vertex => (vertex - vertices[0]).magnitude);
    }

    [Fact]
    public void TimedSwitchTurnsTheLightOffForItsTimeAndIgnoresHitsMeanwhile()
    {
        Scene.Load();
        TimedSwitchCharacter timedSwitch = Scene.Find<TimedSwitchCharacter>("TimedSwitch");
        // The throw at (0.25, 9) starts the timer, switches the sprite off and removes the light's
        // view.
        Scene.ThrowAt(0.25f, 9);
        Engine.Run(1);
        Assert.True(timedSwitch.Running);
        Assert.Equal("switch-off", Sprite("TimedSwitch"));
        Assert.Null(GameObject.Find("LightView"));
        // A hit while the timer runs is ignored, so the state stays off instead of toggling back.
        timedSwitch.ReceiveShurikenCollision(null);
        Assert.False(timedSwitch.currentState);

        // Within three more seconds the timer ends and the switch, its sprite and the light's view
        // all come back on.
        Engine.Run(3);
        Assert.False(timedSwitch.Running);
        Assert.True(timedSwitch.currentState);
        Assert.Equal("switch-on", Sprite("TimedSwitch"));
        Assert.NotNull(GameObject.Find("LightView"));
    }

    [Fact]
    public void SwitchWithoutAResponderChangesNothing()
    {
        Scene.Load();
        SwitchCharacter switchCharacter = Scene.Find<SwitchCharacter>("Switch");
        // With the HUD as responder, a hit changes neither the state nor the sprite.
        switchCharacter.switchResponder = GameObject.Find("HUD");
        switchCharacter.ReceiveShurikenCollision(null);
        Assert.True(switchCharacter.currentState);
        Assert.Equal("switch-on", Sprite("Switch"));
    }

    [Fact]
    public void SwitchOpensTheGateAndTheCameraNowSeesThroughWhereItStood()
    {
        Scene.Load();
        // While the gate stands, sight stays under 5.5. Once the switch removes the gate, sight is
        // 8, and a second hit brings the gate and the shorter sight back.
        Assert.True(CameraSight() < 5.5f);
        Scene.ThrowAt(31, 11.75f);
        Engine.Run(2.5f);
        Assert.Null(GameObject.Find("Gate"));
        Assert.Equal("switch-off", Sprite("Switch"));
        Assert.Equal(8, CameraSight(), 3);

        Scene.Find<SwitchCharacter>("Switch").ReceiveShurikenCollision(null);
        Assert.NotNull(GameObject.Find("Gate"));
        Assert.True(CameraSight() < 5.5f);
    }

    [Fact]
    public void KeyBobsAndTheNinjaTouchingItUnlocksTheExit()
    {
        Scene.Load();
        Transform key = GameObject.Find("Key").transform;
        Assert.Contains(Sprite("Key"), new[] { "key-gold", "key-silver" });
        // Bobbing puts the key at y 8.5 after one second and at y 8 after two.
        Engine.Run(1);
        Assert.Equal(8.5f, key.position.y, 2);
        Engine.Run(1);
        Assert.Equal(8, key.position.y, 2);

        Observer observer = new Observer();
        PlayerCharacter ninja = Scene.Find<PlayerCharacter>("Ninja");
        ninja.SetObserver(observer);
        ninja.transform.position = key.position;
        // One step is enough for the pickup. The key plays its sound, hides and disables its
        // collider, and the position checked below shows the bobbing has stopped.
        Engine.Step();
        Assert.Equal(1, observer.Pickups);
        Assert.True(key.GetComponent<AudioSource>().isPlaying);
        Assert.False(key.GetComponent<SpriteRenderer>().enabled);
        Assert.False(key.GetComponent<Collider2D>().enabled);
        Vector3 stopped = key.position;
        ninja.transform.position = new Vector3(39, 1.5f, 0);
        Engine.Run(0.1f);
        Assert.Equal(stopped, key.position);
        Assert.Equal("Level2", Application.loadedLevelName);
    }

    [Fact]
    public void KeyWithoutAKeyResponderFailsAtStart()
    {
        Scene.Load();
        new GameObject("Loose Key").AddComponent<KeyPowerup>();
        // The check happens on the first step after the key is added, both with no responder and
        // with the HUD as responder.
        Assert.Throws<ArgumentException>(() => Engine.Step());
        new GameObject("Wrong Key").AddComponent<KeyPowerup>().keyResponder = GameObject.Find("HUD");
        Assert.Throws<ArgumentException>(() => Engine.Step());
    }

    [Fact]
    public void OpenExitLeadsToTheNextLevelWithItsIntroAndDeathReloadsWithout()
    {
        Scene.Load();
        Transform ninja = GameObject.Find("Ninja").transform;
        ninja.position = new Vector3(39, 1.5f, 0);
        Engine.Run(0.1f);
        // UnityEngine.Object converts to false once destroyed, so this shows the locked exit left
        // the ninja alive.
        Assert.True(ninja.gameObject);
        Assert.Equal("Level1", Application.loadedLevelName);

        ninja.position = new Vector3(30, 0.01f, 0);
        Engine.Step();
        Scene.Find<ExitController>("Exit").Unlock();
        ninja.position = new Vector3(39, 1.5f, 0);
        Engine.Run(0.1f);
        // The unlocked exit destroys the ninja, loads Level2 and asks for its intro.
        Assert.False(ninja.gameObject);
        Assert.Equal("Level2", Application.loadedLevelName);
        Assert.True(User.showIntro);

        ninja = GameObject.Find("Ninja").transform;
        // Being seen stops the player, whose observer is the exit.
        Scene.Find<PlayerCharacter>("Ninja").StopPlayer();
        Engine.Step();
        Assert.False(ninja.gameObject);
        Assert.Equal("Level2", Application.loadedLevelName);
        // A reload after a death does not show the intro.
        Assert.False(User.showIntro);
    }

    [Fact]
    public void IntroShowsTheKeyThenTheExitThenHandsTheCameraBackToTheNinja()
    {
        // Loading Level2 with its intro turns off the user's collider, hides the pause button and
        // points the camera at the key.
        Scene.Load("Level2", true);
        CameraPositioner positioner = Camera.main.GetComponent<CameraPositioner>();
        Transform ninja = GameObject.Find("Ninja").transform;
        Assert.False(Scene.Find<User>("User").GetComponent<Collider2D>().enabled);
        Assert.Null(GameObject.Find("PauseButton"));
        Assert.Same(Scene.Find<CameraTarget>("Key"), positioner.CurrentTarget);
        // The click is ignored during the intro, so the ninja stays at its start of (2, 0.01).
        Mouse.Click(10, 8);
        Engine.Run(2.5f);
        Assert.Equal(new Vector2(2, 0.01f), (Vector2)ninja.position);
        Assert.Equal(24, Camera.main.transform.position.x, 1);

        // At 4 s the camera is on the exit at (25, 6); by 8.5 s it is back on the ninja at (15, 6)
        // and input is restored.
        Engine.Run(1.5f);
        Assert.Same(Scene.Find<CameraTarget>("Exit"), positioner.CurrentTarget);
        Assert.Equal(new Vector2(25, 6), (Vector2)Camera.main.transform.position);

        Engine.Run(4.5f);
        Assert.Same(ninja.GetComponent<CameraTarget>(), positioner.CurrentTarget);
        Assert.Equal(new Vector2(15, 6), (Vector2)Camera.main.transform.position);
        Assert.True(Scene.Find<User>("User").GetComponent<Collider2D>().enabled);
        Assert.NotNull(GameObject.Find("PauseButton"));
    }
}

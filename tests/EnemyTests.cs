/*
 * Tests for the guard, the light fixture and the security camera: a shuriken kill, setting up the
 * state machine from the patrol and wait routines, reacting to a noise, sight blocked by cone and
 * cover, and switching off and breaking. Light and camera share two helpers. AssertToggles drives
 * them through IRespondToSwitch. AssertBroken checks the sprite, the view, the collider, the
 * caltrops and the guard's last FSM event. A counting Observer records player reports.
 */
using System.Linq;
using TORBEZA.GameJame.Entity.Character.Badguy;
using TORBEZA.GameJame.Entity.Character.LightFixture;
using TORBEZA.GameJame.Entity.Character.Player;
using TORBEZA.GameJame.Entity.Character.Switch;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// The match is on the exact name, so spawned copies must be looked up with their "(Clone)"
    /// suffix.
    /// </summary>
    private static bool Exists(string name)
    {
        return Engine.Objects.Any(gameObject => gameObject.name == name);
    }

    [Fact]
    public void ShurikenKillsTheGuardAndThePlayersObserverHearsOfIt()
    {
        Scene.Load();
        // The light is switched off so that its view cannot spot the ninja during the jump toward
        // (10, 8).
        Scene.Find<LightFixtureCharacter>("Light").ToggleOff();
        Mouse.Click(10, 8);
        Engine.Run(1);
        // The observer is attached only after the jump, so Kills counts nothing but the shuriken
        // kill.
        Observer observer = new Observer();
        Scene.Find<PlayerCharacter>("Ninja").SetObserver(observer);
        GameObject guard = GameObject.Find("Guard");
        Scene.ThrowAt(20, 1);
        Engine.Run(1);
        Assert.False(guard.GetComponent<PlayMakerFSM>().enabled);
        Assert.False(guard.GetComponent<Collider2D>().enabled);
        Assert.False(guard.GetComponent<VisionCaster>().enabled);
        Assert.Null(GameObject.Find("GuardView"));
        Assert.Equal("Die", guard.GetComponent<Animator>().state);
        Assert.Equal(new Vector3(20, 0.5f, -0.1f), GameObject.Find("BloodSplatter(Clone)").transform.position);
        Assert.True(guard.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, observer.Kills);
        Assert.False(Scene.Find<PlayerShurikenShooter>("Shooter").Shuriken.gameObject.activeSelf);
    }

    [Fact]
    public void PatrolAndWaitRoutinesSetUpTheGuardsStateMachine()
    {
        Scene.Load();
        PlayMakerFSM fsm = Scene.Find<PlayMakerFSM>("Guard");
        // The scene's patrol routine is expected to have sent "Patrol" and copied its start (20,
        // 1, 0), end (24, 1, 0), speed 1 and wait 3 into the FSM variables.
        Assert.Equal("Patrol", fsm.lastEvent);
        Assert.Equal("Patrol", fsm.FsmVariables.GetFsmString("aiRoutine").Value);
        Assert.Equal(new Vector3(20, 1, 0), fsm.FsmVariables.GetFsmVector3("patrolStart").Value);
        Assert.Equal(new Vector3(24, 1, 0), fsm.FsmVariables.GetFsmVector3("patrolEnd").Value);
        Assert.Equal(1, fsm.FsmVariables.GetFsmFloat("patrolSpeed").Value);
        Assert.Equal(3, fsm.FsmVariables.GetFsmFloat("waitTime").Value);

        GameObject sentry = new GameObject("Sentry");
        sentry.AddComponent<BadguyCharacter>();
        PlayMakerFSM sentryFsm = sentry.AddComponent<PlayMakerFSM>();
        sentry.AddComponent<BadguyWaitAI>().waitTime = 5;
        // One step runs the start-up of the components just added, after which the wait routine
        // has sent "Wait" with its own waitTime of 5.
        Engine.Step();
        Assert.Equal("Wait", sentryFsm.lastEvent);
        Assert.Equal("Wait", sentryFsm.FsmVariables.GetFsmString("aiRoutine").Value);
        Assert.Equal(5, sentryFsm.FsmVariables.GetFsmFloat("waitTime").Value);
    }

    [Fact]
    public void GuardReactsToANoiseOnceWhileReactingAndNeverWhenDead()
    {
        Scene.Load();
        BadguyCharacter guard = Scene.Find<BadguyCharacter>("Guard");
        PlayMakerFSM fsm = guard.GetComponent<PlayMakerFSM>();
        PlayerCharacter ninja = Scene.Find<PlayerCharacter>("Ninja");
        guard.React(ninja);
        Assert.Equal("React", fsm.lastEvent);
        Assert.True(fsm.FsmVariables.GetFsmBool("reacting").Value);
        // With the scene's start positions this is the ninja's x minus the guard's: 2 - 20 = -18.
        Assert.Equal(-18, fsm.FsmVariables.GetFsmFloat("difference").Value, 3);
        Assert.True(guard.GetComponent<AudioSource>().isPlaying);

        // lastEvent is cleared so that the next check can show a second React sends nothing while
        // "reacting" is true.
        fsm.lastEvent = null;
        guard.React(ninja);
        Assert.Null(fsm.lastEvent);

        // The flag is reset first, so the silence after the kill comes from the guard being dead,
        // not from the flag.
        fsm.FsmVariables.GetFsmBool("reacting").Value = false;
        guard.ReceiveShurikenCollision(Scene.Find<PlayerShurikenShooter>("Shooter").Shuriken);
        guard.React(ninja);
        Assert.Null(fsm.lastEvent);
    }

    [Fact]
    public void SpottedNinjaIsStoppedAndReportedDead()
    {
        Scene.Load();
        Observer observer = new Observer();
        PlayerCharacter ninja = Scene.Find<PlayerCharacter>("Ninja");
        ninja.SetObserver(observer);
        // The light's view stops the jump toward (10, 8) within 0.5 s. The ninja then stays put,
        // below the ceiling the ninja lands on near y 12 in the player tests.
        Mouse.Click(10, 8);
        Engine.Run(0.5f);
        Vector3 stoppedAt = ninja.transform.position;
        Engine.Run(0.5f);
        Assert.True(observer.Deaths > 0);
        Assert.True(Scene.Find<AudioSource>("LightView").isPlaying);
        Assert.Equal(stoppedAt, ninja.transform.position);
        Assert.True(stoppedAt.y < 11);
    }

    [Fact]
    public void GuardSeesOnlyInsideItsConeWithAClearLine()
    {
        Scene.Load();
        Observer observer = new Observer();
        PlayerCharacter ninja = Scene.Find<PlayerCharacter>("Ninja");
        ninja.SetObserver(observer);
        // Standing at the patrol end, the ninja is out of the guard's cone, so no death is
        // reported.
        ninja.transform.position = new Vector3(24, 1, 0);
        Engine.Run(0.2f);
        Assert.Equal(0, observer.Deaths);

        // A crate 3 tall at x 18 sits between the guard at x 20 and the ninja at x 16 and blocks
        // the line; once it is destroyed, the guard sees the ninja.
        GameObject crate = new GameObject("Crate");
        crate.transform.position = new Vector3(18, 1, 0);
        crate.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 3);
        ninja.transform.position = new Vector3(16, 1, 0);
        Engine.Run(0.2f);
        Assert.Equal(0, observer.Deaths);

        Object.Destroy(crate);
        Engine.Run(0.2f);
        Assert.True(observer.Deaths > 0);
    }

    [Fact]
    public void SecurityCameraSweepsSwitchesOffAndBreaksTellingTheGuard()
    {
        Scene.Load();
        CameraCharacter securityCamera = Scene.Find<CameraCharacter>("SecurityCamera");
        MeshRenderer vision = securityCamera.GetComponentInChildren<MeshRenderer>();
        Engine.Run(1);
        // Mathf.Repeat maps the angle into [-180, 180), so a small clockwise sweep reads as about
        // -5 rather than 355.
        float turn = Mathf.Repeat(securityCamera.transform.eulerAngles.z + 180, 360) - 180;
        Assert.True(turn != 0 && Mathf.Abs(turn) <= 10);

        AssertToggles(securityCamera, "CameraView", vision);

        // A null entry and the HUD, used elsewhere as an object with no responder, are added to
        // the list. The break is still expected to tell the guard.
        securityCamera.affectedEntities.Insert(0, null);
        securityCamera.affectedEntities.Add(GameObject.Find("HUD"));
        // This takes the gate out of the shuriken's path to the camera at (39.5, 6).
        GameObject.Find("Gate").SetActive(false);
        Scene.ThrowAt(39.5f, 6);
        Engine.Run(3);
        AssertBroken(securityCamera, "camera-broken", "CameraView", vision);
        // Once broken, the camera stops sweeping, so its angle is unchanged after another half
        // second.
        turn = securityCamera.transform.eulerAngles.z;
        Engine.Run(0.5f);
        Assert.Equal(turn, securityCamera.transform.eulerAngles.z);
    }

    [Fact]
    public void LightSwitchesOffAndBreaksTellingTheGuard()
    {
        Scene.Load();
        LightFixtureCharacter light = Scene.Find<LightFixtureCharacter>("Light");
        MeshRenderer vision = light.GetComponentInChildren<MeshRenderer>();
        AssertToggles(light, "LightView", vision);

        Scene.ThrowAt(10, 11.5f);
        Engine.Run(1.5f);
        AssertBroken(light, "light-broken", "LightView", vision);
    }

    /// <summary>Switched off, the field of view and the vision go; switched on, both come back.</summary>
    private static void AssertToggles(IRespondToSwitch target, string view, MeshRenderer vision)
    {
        // GameObject.Find skips inactive objects, so a null result holds whether the view object
        // was destroyed or only deactivated.
        target.ToggleOff();
        Assert.Null(GameObject.Find(view));
        Assert.False(vision.enabled);
        target.ToggleOn();
        Assert.NotNull(GameObject.Find(view));
        Assert.True(vision.enabled);
    }

    /// <summary>Broken: its broken sprite, no field of view, vision or collider, the break effect
    /// left behind, and the guard told.</summary>
    private static void AssertBroken(MonoBehaviour target, string sprite, string view, MeshRenderer vision)
    {
        Assert.Equal(sprite, target.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(GameObject.Find(view));
        Assert.False(vision.enabled);
        Assert.False(target.GetComponent<Collider2D>().enabled);
        // The caltrops are matched by their "(Clone)" name, which shows they were spawned from a
        // prefab.
        Assert.True(Exists("Caltrops(Clone)"));
        Assert.Equal("React", Scene.Find<PlayMakerFSM>("Guard").lastEvent);
    }
}

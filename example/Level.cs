// Part of the start: builds a level's objects as its scene would hold them, on the engine stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using TORBEZA.BBTC.CameraControl;
using TORBEZA.GameJame.Entity;
using TORBEZA.GameJame.Entity.Character.Badguy;
using TORBEZA.GameJame.Entity.Character.LightFixture;
using TORBEZA.GameJame.Entity.Character.Player;
using TORBEZA.GameJame.Entity.Character.Switch;
using TORBEZA.GameJame.Entity.Powerup.Key;
using TORBEZA.GameJame.Entity.User;
using TORBEZA.GameJame.Environment;
using UnityEngine;

/// <summary>
/// One room, 40 by 12 units, floor at y 0: the ninja on the left, a light, a guard, the key
/// floating beyond him, a switch on the ceiling that opens the gate at x 34, and behind the gate a
/// security camera and the exit door on the right wall. Both levels share the room and differ in music and
/// in the level their exit leads to.
/// </summary>
public static class Level
{
    public const string First = "Level1";

    /// <summary>Registers both levels, each exit naming the other, and the Resources folder.</summary>
    public static void Register()
    {
        // Resources.Load looks under this folder, so music is found next to the program's binaries
        // whatever the working directory. Build's "Music/Theme1" then means a file named Theme1,
        // with any extension, in Resources/Music.
        Resources.Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Builders are stored here, not run. Engine.Load calls one at the end of the Step in which
        // Application.LoadLevel named it, so each exit sends the player to the other level. A name
        // missing from Levels makes that lookup throw.
        Engine.Levels["Level1"] = () => Build("Level1", "Theme1", "Level2");
        Engine.Levels["Level2"] = () => Build("Level2", "Theme2", "Level1");
    }

    /// <summary>
    /// Engine.Load runs this with its loading flag set, and under that flag Wake defers Awake and
    /// OnEnable until the builder returns. Start is sent only by a later Step, so a component added
    /// here may depend on objects made further down.
    /// </summary>
    private static void Build(string name, string music, string nextLevel)
    {
        Console.WriteLine("loading " + name);
        int playerLayer = LayerMask.NameToLayer("Player");
        int shurikenLayer = LayerMask.NameToLayer("Shuriken");
        // The shuriken starts at the ninja's position, as a child of the shooter. With collisions
        // between these two layers ignored, it does not strike its own thrower.
        Physics2D.IgnoreLayerCollision(playerLayer, shurikenLayer);

        GameObject prefabs = Make("Prefabs", 0, 0, null);
        // Turning off the root leaves every effect template below it inactive in the hierarchy.
        // Engine.Step then never starts or updates them, and Print skips them.
        prefabs.SetActive(false);
        GameObject puff = Draw(Make("JumpPuff", 0, 0, prefabs.transform), "puff");
        GameObject smoke = Draw(Make("StartSmoke", 0, 0, prefabs.transform), "smoke");
        GameObject blood = Draw(Make("BloodSplatter", 0, 0, prefabs.transform), "blood");
        GameObject caltrops = Draw(Make("Caltrops", 0, 0, prefabs.transform), "caltrops");
        GameObject shards = Draw(Make("ShurikenBreak", 0, 0, prefabs.transform), "shards");

        // A centre at y -0.5 with height 1 puts the floor's top at y 0. A width of 42 at x 20
        // spans -1 to 41, so it reaches under both side walls. The ceiling's underside is at y 12.
        Wall("Floor", 20, -0.5f, 42, 1);
        Wall("Ceiling", 20, 12.5f, 42, 1);
        Wall("LeftWall", -0.5f, 6, 1, 12);
        Wall("RightWall", 40.5f, 6, 1, 12);

        // At y 0.01 the ninja starts just above the floor's top.
        GameObject ninja = Make("Ninja", 2, 0.01f, null);
        ninja.layer = playerLayer;
        PlayerCharacter player = ninja.AddComponent<PlayerCharacter>();
        ninja.GetComponent<Rigidbody2D>().isKinematic = true;
        ninja.AddComponent<Animator>();
        Draw(ninja, "ninja");
        ninja.AddComponent<AudioSource>();
        ninja.AddComponent<CameraTarget>().movementBounds = new Vector2(4, 3);
        player.speed = 20;
        player.JumpAngleThreshold = 10;
        player.JumpPuffPrefab = puff;
        player.StartSmokePrefab = smoke;
        player.StartSmokeOffset = new Vector2(0, 0.5f);

        // Make sets the local position, so a child made at 0, 0 sits on its parent.
        GameObject shooterObject = Make("Shooter", 0, 0, ninja.transform);
        PlayerShurikenShooter shooter = shooterObject.AddComponent<PlayerShurikenShooter>();
        // Engine.HoldsPoint also tests SphereCollider. A mouse press within 1.2 units of the ninja
        // therefore sends OnMouseDown to the shooter, and a drag begun there starts an aim.
        shooterObject.AddComponent<SphereCollider>().radius = 1.2f;
        shooterObject.AddComponent<AudioSource>();
        shooter.owner = player;
        shooter.maximumNumberOfBounces = 2;
        shooter.aimingLine1 = AimingLine("AimingLine1", shooterObject);
        shooter.aimingLine2 = AimingLine("AimingLine2", shooterObject);
        player.shurikenShooter = shooter;

        GameObject shurikenObject = Make("Shuriken", 0, 0, shooterObject.transform);
        shurikenObject.layer = shurikenLayer;
        ShurikenCharacter shuriken = shurikenObject.AddComponent<ShurikenCharacter>();
        shurikenObject.GetComponent<CircleCollider2D>().radius = 0.25f;
        Draw(shurikenObject, "shuriken");
        shuriken.speed = 1000;
        shuriken.maximumNumberOfBounces = 2;
        shuriken.owner = shooter;
        shuriken.ShurikenBreakPrefab = shards;
        shooter.shuriken = shuriken;

        // Height 2 centred at y 1 stands the guard on the floor, 18 units to the right of the
        // ninja.
        GameObject guardObject = Body("Guard", 20, 1, 1, 2);
        BadguyCharacter guard = guardObject.AddComponent<BadguyCharacter>();
        guardObject.GetComponent<Rigidbody2D>().isKinematic = true;
        guardObject.AddComponent<Animator>();
        Draw(guardObject, "guard");
        guardObject.AddComponent<AudioSource>();
        guardObject.AddComponent<PlayMakerFSM>();
        guardObject.AddComponent<VisionCaster>();
        guardObject.AddComponent<BadguyPatrolAI>().patrolDistance = 4;
        guard.BloodSplatterPrefab = blood;
        guard.BloodSplatterOffset = new Vector2(0, -0.5f);
        // Facing 90 turns the cone to the left. From x 20, a radius of 7 reaches x 13, across a
        // cone 60 degrees wide.
        View("GuardView", guardObject, 90, 7, 60);

        // At x 39.5 with width 1, the camera sits against the right wall. Looking left with radius
        // 8, its rays reach x 31.5, beyond the gate at x 34, unless a Default-layer collider stops
        // them.
        GameObject cameraObject = Body("SecurityCamera", 39.5f, 6, 1, 1);
        CameraCharacter securityCamera = cameraObject.AddComponent<CameraCharacter>();
        Breakable(cameraObject, "camera");
        securityCamera.rotationAngle = 20;
        securityCamera.speed = 0.25f;
        securityCamera.BreakSprite = Art("camera-broken");
        securityCamera.BreakPrefab = caltrops;
        securityCamera.affectedEntities = new List<GameObject> { guardObject };
        View("CameraView", cameraObject, 90, 8, 30);

        // Centred at y 11.5 with height 1, the light hangs from the ceiling. Facing 180 points its
        // view down, and radius 11 reaches y 0.5, just above the floor.
        GameObject lightObject = Body("Light", 10, 11.5f, 1, 1);
        LightFixtureCharacter light = lightObject.AddComponent<LightFixtureCharacter>();
        Breakable(lightObject, "light");
        light.BreakSprite = Art("light-broken");
        light.BreakPrefab = caltrops;
        light.affectedEntities = new List<GameObject> { guardObject };
        View("LightView", lightObject, 180, 11, 30);

        // The gate shares the walls' tag.
        GameObject gateObject = Make("Gate", 34, 6, null);
        gateObject.tag = "Wall";
        Gate gate = gateObject.AddComponent<Gate>();
        gateObject.GetComponent<BoxCollider2D>().size = new Vector2(1, 12);
        Draw(gateObject, "gate");
        // The gate holds the camera's VisionCaster, whose RebuildVisionMesh recasts every ray from
        // scratch.
        gate.visioncasterToUpdate = cameraObject.GetComponent<VisionCaster>();

        // The ceiling switch spans y 11.5 to 12 and is wired to the gate. The timed switch on the
        // left wall spans x 0 to 0.5 and drives the light.
        Switch<SwitchCharacter>("Switch", 31, 11.75f, 1, 0.5f).switchResponder = gateObject;
        TimedSwitchCharacter timedSwitch = Switch<TimedSwitchCharacter>("TimedSwitch", 0.25f, 9, 0.5f, 1);
        timedSwitch.switchResponder = lightObject;
        timedSwitch.timer = 3;

        GameObject exitObject = Make("Exit", 39, 1.5f, null);
        // VisionCaster casts rays only on the Default layer. This trigger box, like the User's
        // below, therefore never cuts anyone's view.
        exitObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        ExitController exit = exitObject.AddComponent<ExitController>();
        BoxCollider2D exitCollider = exitObject.AddComponent<BoxCollider2D>();
        exitCollider.size = new Vector2(1, 3);
        // ExitController.OnTriggerEnter2D leads on only when the exit is unlocked and the entering
        // collider has a PlayerCharacter.
        exitCollider.isTrigger = true;
        Draw(exitObject, "exit");
        exitObject.AddComponent<CameraTarget>();
        // ExitController.Start calls player.SetObserver, so the player must be set before the
        // first Step.
        exit.player = player;
        exit.nextLevelName = nextLevel;

        GameObject keyObject = Make("Key", 24, 8, null);
        KeyPowerup key = keyObject.AddComponent<KeyPowerup>();
        // The renderer starts with no sprite; the key's art is listed in SpriteSet1.
        Draw(keyObject, null);
        keyObject.AddComponent<CameraTarget>();
        // The exit implements IKeyResponder; its Unlock clears the lock that ExitController.Start
        // sets.
        key.keyResponder = exitObject;
        key.SpriteSet1 = new[] { Art("key-gold"), Art("key-silver") };

        GameObject hud = Make("HUD", 0, 0, null);
        // Draw returns its object, so the HUD items are made, drawn and listed in one expression.
        // HUD turns exactly these items on and off.
        hud.AddComponent<TORBEZA.GameJame.HUD.HUD>().inGameComponents = new List<GameObject>
        {
            Draw(Make("PauseButton", 1, 11, hud.transform), "pause"),
            Draw(Make("KeyIcon", 3, 11, hud.transform), "key-icon")
        };

        GameObject mainCamera = Make("Main Camera", 15, 6, null);
        mainCamera.tag = "MainCamera";
        Camera camera = mainCamera.AddComponent<Camera>();
        // Half-height 8.5 shows 17 units, y -2.5 to 14.5 around y 6. Aspect 30/17 makes the view
        // 30 units wide, x 0 to 30 around x 15.
        camera.orthographicSize = 8.5f;
        camera.aspect = 30f / 17;
        CameraPositioner positioner = mainCamera.AddComponent<CameraPositioner>();
        positioner.CurrentTarget = ninja.GetComponent<CameraTarget>();
        // The rect spans x 15 to 25 at y 6, with zero height. A 30-wide view centred anywhere in
        // it stays within x 0 to 40; for example, a centre at x 25 shows x 10 to 40.
        positioner.bounds = new Rect(15, 6, 10, 0);
        mainCamera.AddComponent<CameraFadeIn>();
        Make("Flasher", 0, 0, mainCamera.transform).AddComponent<CameraFlasher>();
        Make("Wiper", 0, 0, mainCamera.transform).AddComponent<CameraWiper>();

        GameObject userObject = Make("User", 20, 6, null);
        userObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        userObject.AddComponent<BoxCollider2D>().isTrigger = true;
        User user = userObject.AddComponent<User>();
        user.mainCamera = camera;
        user.player = player;

        GameObject musicObject = Make("Music Controller", 0, 0, null);
        AudioSource musicSource = musicObject.AddComponent<AudioSource>();
        // Load gives null unless a file with the theme's name exists in Resources/Music. The clip
        // is named after the theme, and Print shows that name.
        musicSource.clip = Resources.Load<AudioClip>("Music/" + music);
        musicSource.loop = true;
        musicObject.AddComponent<MusicSingleton>();
    }

    private static GameObject Make(string name, float x, float y, Transform parent)
    {
        // The parent is set before the local position, so x and y are relative to the parent, or
        // world coordinates for a root.
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    private static Sprite Art(string name)
    {
        // A sprite here carries only its name, which is what Print reports.
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    /// <summary>Gives the object a sprite renderer showing the named art.</summary>
    private static GameObject Draw(GameObject gameObject, string sprite)
    {
        gameObject.AddComponent<SpriteRenderer>().sprite = sprite == null ? null : Art(sprite);
        return gameObject;
    }

    /// <summary>A box with its collider; drawn with its own name when it is not a plain wall.</summary>
    private static GameObject Body(string name, float x, float y, float width, float height)
    {
        // Only the box collider is added; callers that want the body seen call Draw themselves.
        GameObject gameObject = Make(name, x, y, null);
        gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return gameObject;
    }

    private static void Wall(string name, float x, float y, float width, float height)
    {
        Body(name, x, y, width, height).tag = "Wall";
    }

    private static void Breakable(GameObject gameObject, string sprite)
    {
        // The VisionCaster added here precedes its View child. It still finds that child, because
        // it looks for its field of view in Start, which comes after the builder returns.
        gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
        Draw(gameObject, sprite);
        gameObject.AddComponent<AudioSource>();
        gameObject.AddComponent<VisionCaster>();
    }

    /// <summary>A field of view child turned to face its way (0 is up, 90 left, 180 down).</summary>
    private static void View(string name, GameObject owner, float facing, float radius, float degrees)
    {
        GameObject view = Make(name, 0, 0, owner.transform);
        // VisionCaster aims rays at this angle plus or minus half the cone. For the guard, facing
        // 90 with a 60-degree cone gives rays from 60 to 120 degrees.
        view.transform.localRotation = Quaternion.Euler(0, 0, facing);
        // With VisionCaster's default of 30 rays, a 60-degree cone puts them 2 degrees apart, and
        // a 30-degree cone 1 degree apart.
        view.AddComponent<BadguyFieldOfView>().fieldOfView = degrees;
        // VisionCaster reads this radius as the length of every ray.
        view.GetComponent<CircleCollider2D>().radius = radius;
        view.AddComponent<AudioSource>();
    }

    private static T Switch<T>(string name, float x, float y, float width, float height) where T : SwitchCharacter
    {
        GameObject gameObject = Body(name, x, y, width, height);
        T switchCharacter = gameObject.AddComponent<T>();
        // The drawn sprite and OnSprite are separate objects that share only the name "switch-on".
        Draw(gameObject, "switch-on");
        gameObject.AddComponent<AudioSource>();
        switchCharacter.OnSprite = Art("switch-on");
        switchCharacter.OffSprite = Art("switch-off");
        return switchCharacter;
    }

    private static AimingLine AimingLine(string name, GameObject shooter)
    {
        GameObject line = Make(name, 0, 0, shooter.transform);
        // A y scale of 0.1 flattens the line.
        line.transform.localScale = new Vector3(1, 0.1f, 1);
        line.AddComponent<MeshRenderer>();
        return line.AddComponent<AimingLine>();
    }
}

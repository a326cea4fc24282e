/*
 * Tests for the ninja's movement and throwing, driven by Mouse clicks, presses and drags. Clicks
 * make the ninja jump to the wall they point at, bounce off untagged surfaces, or are refused near
 * the ninja or along its own surface. A tap during a jump waits for the landing unless it expires.
 * A drag aims two lines and then throws a shuriken that comes back to the shooter. Results are
 * read from transforms, the Animator state and counts of spawned JumpPuff clones.
 */
using System.Linq;
using TORBEZA.GameJame.Entity.Character.LightFixture;
using TORBEZA.GameJame.Entity.Character.Player;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    private static int Count(string name)
    {
        return Engine.Objects.Count(gameObject => gameObject.name == name);
    }

    [Fact]
    public void ClickMakesTheNinjaJumpToTheWallItPointsAtAndFaceAwayFromIt()
    {
        Scene.Load();
        Transform ninja = GameObject.Find("Ninja").transform;
        Animator animator = ninja.GetComponent<Animator>();
        // From its start at (2, 0.01), the ninja jumps to the left wall at x 0 and lands at y
        // 4.99, turned to 270 degrees.
        Mouse.Click(0, 5);
        Assert.True(ninja.GetComponent<PlayerCharacter>().IsMoving);
        Assert.Equal("NinjaJump", animator.state);
        Assert.Equal(1, Count("JumpPuff(Clone)"));
        Engine.Run(0.5f);
        Assert.Equal(0, ninja.position.x, 2);
        Assert.Equal(4.99f, ninja.position.y, 2);
        Assert.Equal(270, ninja.eulerAngles.z, 2);
        Assert.Equal("NinjaIdle", animator.state);
        Assert.False(ninja.GetComponent<PlayerCharacter>().IsMoving);
    }

    [Fact]
    public void JumpWithNoWallAheadLeavesTheNinjaFreeToJumpAgain()
    {
        Scene.Load();
        // With the ceiling gone, the click toward (2, 10) finds no wall, so the next click is
        // still taken.
        GameObject.Find("Ceiling").SetActive(false);
        Transform ninja = GameObject.Find("Ninja").transform;
        Mouse.Click(2, 10);
        Mouse.Click(0, 5);
        Engine.Run(0.5f);
        Assert.Equal(0, ninja.position.x, 2);
    }

    [Fact]
    public void SurfaceNotTaggedWallReflectsTheJumpOnToAWall()
    {
        Scene.Load();
        Scene.Find<LightFixtureCharacter>("Light").ToggleOff();
        // The untagged ceiling sends the jump toward (10, 8) on to the floor near x 25.98. Adding
        // 1 before Repeat and taking it away after makes an angle just under 360 read as a little
        // below 0.
        GameObject.Find("Ceiling").tag = "Untagged";
        Transform ninja = GameObject.Find("Ninja").transform;
        Mouse.Click(10, 8);
        Engine.Run(2);
        Assert.Equal(25.98f, ninja.position.x, 1);
        Assert.Equal(0.01f, ninja.position.y, 2);
        Assert.Equal(0, Mathf.Repeat(ninja.eulerAngles.z + 1, 360) - 1, 2);
    }

    [Fact]
    public void ClicksAlongTheWallOrInsideTheShooterRadiusAreRefused()
    {
        Scene.Load();
        Transform ninja = GameObject.Find("Ninja").transform;
        // Both points are near the ninja's surface: one along the floor, the other just beside the
        // ninja. Neither makes a jump or a puff.
        Mouse.Click(12, 0.5f);
        Mouse.Click(2.8f, 0.5f);
        Engine.Run(0.5f);
        Assert.Equal(new Vector2(2, 0.01f), (Vector2)ninja.position);
        Assert.Equal(0, Count("JumpPuff(Clone)"));
    }

    [Fact]
    public void TapDuringAJumpIsPlayedOnLandingUnlessItExpired()
    {
        Scene.Load();
        Scene.Find<LightFixtureCharacter>("Light").ToggleOff();
        Transform ninja = GameObject.Find("Ninja").transform;
        Mouse.Click(10, 8);
        Engine.Run(0.1f);
        // The tap at 0.1 s is expected to expire, so after landing on the ceiling at (14, 11.99)
        // the ninja stays there.
        Mouse.Click(30, 0);
        Engine.Run(1);
        Assert.Equal(14, ninja.position.x, 2);
        Assert.Equal(11.99f, ninja.position.y, 2);

        Mouse.Click(0, 6);
        Engine.Run(0.5f);
        // This tap comes during the jump toward (0, 6) and is played on landing, taking the ninja
        // to (8, 0.01).
        Mouse.Click(8, 0);
        Engine.Run(1.5f);
        Assert.Equal(8, ninja.position.x, 1);
        Assert.Equal(0.01f, ninja.position.y, 2);
    }

    [Fact]
    public void DragAimsThenThrowsTheSpinningShurikenWhichComesBackAfterItsBounces()
    {
        Scene.Load();
        PlayerShurikenShooter shooter = Scene.Find<PlayerShurikenShooter>("Shooter");
        ShurikenCharacter shuriken = shooter.Shuriken;
        // Dragging below the ninja aims upward. The line is 11.74 long and centred half its length
        // above the ninja: 0.01 + 5.87 = 5.88. Its texture scale equals its length.
        Mouse.Press(2, 0.01f);
        Mouse.PointAt(2, -3);
        Engine.Step();
        Transform line1 = shooter.aimingLine1.transform;
        Assert.True(line1.gameObject.activeSelf);
        Assert.Equal(new Vector2(2, 5.88f), (Vector2)line1.position);
        Assert.Equal(11.74f, line1.localScale.x, 2);
        Assert.Equal(11.74f, shooter.aimingLine1.renderer.material.mainTextureScale.x, 2);
        Assert.True(shooter.aimingLine2.gameObject.activeSelf);

        // Release hides the aiming line, unparents the shuriken and plays NinjaThrow. The shuriken
        // then spins, rises, falls, and by 3.25 s is back inactive at the shooter's position.
        Mouse.Release();
        Assert.False(line1.gameObject.activeSelf);
        Assert.True(shuriken.gameObject.activeSelf);
        Assert.Null(shuriken.transform.parent);
        Assert.Equal("NinjaThrow", shooter.owner.GetComponent<Animator>().state);
        float turn = shuriken.transform.eulerAngles.z;
        Engine.Run(0.25f);
        Assert.True(shuriken.transform.position.y > 2);
        Assert.NotEqual(turn, shuriken.transform.eulerAngles.z);
        Engine.Run(1);
        Assert.True(shuriken.GetComponent<Rigidbody2D>().velocity.y < 0);
        Engine.Run(2);
        Assert.False(shuriken.gameObject.activeSelf);
        Assert.Same(shooter.transform, shuriken.transform.parent);
        Assert.Equal(shooter.transform.position, shuriken.transform.position);
    }

    [Fact]
    public void AimAtAnythingButAWallShowsNoReflectedLine()
    {
        Scene.Load();
        PlayerShurikenShooter shooter = Scene.Find<PlayerShurikenShooter>("Shooter");
        Mouse.Press(2, 0.01f);
        // This aim does not point at a wall, so only the first line shows.
        Mouse.PointAt(-2, -0.3f);
        Engine.Step();
        Assert.True(shooter.aimingLine1.gameObject.activeSelf);
        Assert.False(shooter.aimingLine2.gameObject.activeSelf);
    }

    [Fact]
    public void ShortDragsAndDragsStartedMidJumpThrowNothing()
    {
        Scene.Load();
        ShurikenCharacter shuriken = Scene.Find<PlayerShurikenShooter>("Shooter").Shuriken;
        // A drag of 0.8 units is too short to throw, and a drag started mid-jump throws nothing
        // either.
        Mouse.Drag(2, 0.01f, 2.8f, 0.01f);
        Assert.False(shuriken.gameObject.activeSelf);

        Mouse.Click(0, 5);
        Vector2 shooter = GameObject.Find("Shooter").transform.position;
        Mouse.Drag(shooter.x, shooter.y, shooter.x + 3, shooter.y);
        Assert.False(shuriken.gameObject.activeSelf);
    }
}

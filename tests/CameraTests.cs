/*
 * Tests for the camera overlays, the follow and the zoom, written as xUnit facts. Each fact loads
 * the level, moves time only through Engine.Run or Engine.Step, and then checks positions, alphas
 * and widths, so every expected number depends on elapsed time. The flasher and the wiper are set
 * up through chained SetColor and SetDuration calls before they act. CameraTarget bounds,
 * CameraPositioner and CameraZoomer are checked together, because the camera's position follows
 * the target bounds and its z follows the zoom distance.
 */
using TORBEZA.BBTC.CameraControl;
using UnityEngine;
using Xunit;

public class CameraTests
{
    [Fact]
    public void LevelStartFadesInFromBlackAndPutsTheOverlayBack()
    {
        Scene.Load();
        SpriteRenderer overlay = Scene.Find<SpriteRenderer>("Flasher");
        Assert.Equal(new Vector3(0, 0, 0.5f), overlay.transform.localPosition);
        // Running one frame short of half a second catches the fade-in from black halfway through,
        // at alpha 0.5.
        Engine.Run(0.5f - Engine.FrameTime);
        Assert.Equal(0.5f, overlay.color.a, 3);
        Assert.True(overlay.enabled);
        // By 1.1 s the fade has ended, so the overlay is disabled and moved from its starting z of
        // 0.5 back to the local origin.
        Engine.Run(0.6f);
        Assert.False(overlay.enabled);
        Assert.Equal(Vector3.zero, overlay.transform.localPosition);
    }

    [Fact]
    public void FlashRisesToItsAlphaAtHalfTimeThenFades()
    {
        Scene.Load();
        // This lets the level-start fade-in finish first, which the previous fact shows has
        // happened by 1.1 s.
        Engine.Run(1.1f);
        CameraFlasher flasher = Scene.Find<CameraFlasher>("Flasher");
        SpriteRenderer overlay = flasher.GetComponent<SpriteRenderer>();
        // The peak alpha is 0.8 and the duration is 1, so alpha reaches 0.4 at 0.25 s and 0.8 at
        // 0.5 s, falls back to 0.4 at 0.75 s, and by 1.05 s the overlay is off.
        flasher.SetColor(Color.red).SetDuration(1).Flash(0.8f);
        Engine.Run(0.25f);
        Assert.Equal(0.4f, overlay.color.a, 3);
        Assert.Equal(1f, overlay.color.r);
        Engine.Run(0.25f);
        Assert.Equal(0.8f, overlay.color.a, 3);
        Engine.Run(0.25f);
        Assert.Equal(0.4f, overlay.color.a, 3);
        Engine.Run(0.3f);
        Assert.False(overlay.enabled);

        flasher.FadeOut(0.6f);
        Engine.Run(0.5f);
        Assert.Equal(0.3f, overlay.color.a, 3);
        flasher.FadeIn(0.6f);
        Engine.Run(0.25f);
        Assert.Equal(0.45f, overlay.color.a, 3);
    }

    [Fact]
    public void WiperCrossesTheViewAndStaysShownUntilHidden()
    {
        Scene.Load();
        CameraWiper wiper = Scene.Find<CameraWiper>("Wiper");
        SpriteRenderer overlay = wiper.GetComponent<SpriteRenderer>();
        Assert.False(overlay.enabled);
        // A full wipe of duration 1 reaches local x 0 at 0.5 s and stops at -10 by 1.1 s, where it
        // stays shown after Wiping turns false.
        wiper.SetColor(Color.blue).SetDuration(1).WipeLeft();
        Engine.Run(0.5f);
        Assert.Equal(0, overlay.transform.localPosition.x, 3);
        Assert.True(overlay.enabled);
        Engine.Run(0.6f);
        Assert.Equal(-10, overlay.transform.localPosition.x);
        Assert.False(wiper.Wiping);
        Assert.True(overlay.enabled);
        wiper.Hide();
        Assert.False(overlay.enabled);

        // The in-wipe is expected at -7.5 a quarter second in, and the out-wipe that follows ends
        // at +10.
        wiper.WipeInRight();
        Engine.Run(0.25f);
        Assert.Equal(-7.5f, overlay.transform.localPosition.x, 3);
        wiper.WipeOutRight();
        Engine.Run(1.1f);
        Assert.Equal(10, overlay.transform.localPosition.x);
        wiper.WipeOutLeft();
        Engine.Run(0.5f);
        Assert.Equal(-5, overlay.transform.localPosition.x, 3);
        // WipeInLeft is called right after WipeRight and is the one that shows at 0.5 s (x 5); the
        // blue set at the start still holds.
        wiper.WipeRight();
        wiper.WipeInLeft();
        Engine.Run(0.5f);
        Assert.Equal(5, overlay.transform.localPosition.x, 3);
        Assert.Equal(Color.blue.b, overlay.color.b);
    }

    [Fact]
    public void CameraFollowsTheNinjaWithinTheLevelBounds()
    {
        Scene.Load();
        Transform camera = Camera.main.transform;
        Transform ninja = GameObject.Find("Ninja").transform;
        Assert.Equal(new Vector2(15, 6), (Vector2)camera.position);

        // The camera goes to the centre of the target bounds, x 20, rather than to the ninja's x
        // of 22, and its z is the zoomer's distance.
        ninja.position = new Vector3(22, 6, 0);
        Engine.Run(0.5f);
        CameraTarget target = ninja.GetComponent<CameraTarget>();
        Assert.Equal(new Vector2(20, 4.5f), target.Bounds.center);
        Assert.Equal(new Vector2(20, 6), (Vector2)camera.position);
        Assert.Equal(camera.GetComponent<CameraZoomer>().CameraZoomDistance, camera.position.z);

        // The camera stops at x 25 instead of following the target further right.
        ninja.position = new Vector3(36, 6, 0);
        Engine.Run(0.5f);
        Assert.Equal(new Vector2(25, 6), (Vector2)camera.position);

        // With the ninja at y 6 and an offset of 0.5, the bottom of the bounds becomes 6 - 0.5 =
        // 5.5.
        target.groundLandOffset = 0.5f;
        target.SetBoundsToTargetBottom();
        Assert.Equal(5.5f, target.Bounds.yMin);
    }

    [Fact]
    public void PositionerKeepsTheTargetInsideTheBufferedView()
    {
        Scene.Load();
        CameraPositioner positioner = Camera.main.GetComponent<CameraPositioner>();
        // Wide bounds and a fast tracking speed let the camera settle within 0.1 s, and a zoom
        // speed of 0 keeps the view 30 wide.
        positioner.bounds = new Rect(-100, -100, 200, 200);
        positioner.trackingSpeed = 100;
        Camera.main.GetComponent<CameraZoomer>().ZoomSpeed = 0;
        Transform ninja = GameObject.Find("Ninja").transform;
        ninja.position = new Vector3(40, 6, 0);
        Engine.Run(0.1f);
        // The ninja's bounds end at x 40; the view is 30 wide with a 1 unit buffer on the right.
        Assert.Equal(40 - 15 + 1, Camera.main.transform.position.x, 3);

        // Even with a slow tracking speed, a stuck camera is expected exactly on the bounds centre
        // after 0.1 s.
        positioner.stickToTarget = true;
        positioner.trackingSpeed = 0.5f;
        ninja.position = new Vector3(20, 6, 0);
        Engine.Run(0.1f);
        Assert.Equal(CameraTarget(ninja).Bounds.center.x, Camera.main.transform.position.x, 3);
    }

    /// <summary>
    /// Calls written as CameraTarget(transform) in this class bind to this helper, not to the type.
    /// </summary>
    private static CameraTarget CameraTarget(Transform transform)
    {
        return transform.GetComponent<CameraTarget>();
    }

    [Fact]
    public void ZoomerGrowsTowardTheTargetWidthWithinItsClamps()
    {
        Scene.Load();
        CameraZoomer zoomer = Camera.main.GetComponent<CameraZoomer>();
        // From no width the first frame clamps to the minimum, then each frame closes the gap by
        // the current to target ratio.
        Assert.Equal(7.5f, zoomer.CurrentZoomWidth);
        // 7.5 + (30 - 7.5) × (7.5 / 30) = 13.125.
        Engine.Step();
        Assert.Equal(13.125f, zoomer.CurrentZoomWidth, 3);
        Engine.Run(1);
        // The height stays at 17/30 of the width, so a width of 30 gives a height of 17.
        Assert.Equal(30, zoomer.CurrentZoomWidth, 3);
        Assert.Equal(17, zoomer.CurrentZoomHeight, 3);
        Assert.Equal(-14.72f, zoomer.CameraZoomDistance, 2);

        // With a target of 200 and a zoom speed of 0, one step clamps the width to its maximum of
        // 75, which gives a height of 75 × 17/30 = 42.5.
        zoomer.TargetZoomWidth = 200;
        zoomer.ZoomSpeed = 0;
        Engine.Step();
        Assert.Equal(75, zoomer.CurrentZoomWidth);
        Assert.Equal(42.5f, zoomer.CurrentZoomHeight, 3);
        Assert.Equal(new Vector2(7.5f, 4.25f), zoomer.CalculateCorrectRatio(1));
    }
}

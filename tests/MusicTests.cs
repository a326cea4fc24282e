/*
 * Tests for MusicSingleton. One instance and one "Music Controller" object remain across a level
 * load and take over the new level's track. An unknown track name is ignored, asking for the
 * current clip does not restart it, and a singleton made with no clip takes the first level's
 * track.
 */
using UnityEngine;
using Xunit;

public class MusicTests
{
    [Fact]
    public void MusicSurvivesLevelLoadsAndTakesOverANewLevelsTrack()
    {
        Scene.Load();
        MusicSingleton music = MusicSingleton.Instance;
        AudioSource source = music.GetComponent<AudioSource>();
        Assert.Equal("Theme1", source.clip.name);
        Assert.True(source.isPlaying);
        Assert.True(source.loop);
        Assert.Equal(0.5f, source.volume);

        Application.LoadLevel("Level2");
        // Two steps after the load are needed before the new level's track has replaced Theme1 on
        // the same instance.
        Engine.Step();
        Engine.Step();
        Assert.Same(music, MusicSingleton.Instance);
        Assert.Equal("Theme2", source.clip.name);
        Assert.Single(Engine.Objects, gameObject => gameObject.name == "Music Controller");

        // "Missing" keeps Theme2. Naming the current clip while stopped leaves it stopped, and
        // naming another clip switches to it and plays.
        music.PlayMusic("Missing");
        Assert.Equal("Theme2", source.clip.name);
        source.Stop();
        music.PlayMusic("Theme2");
        Assert.False(source.isPlaying);
        music.PlayMusic("Theme1");
        Assert.Equal("Theme1", source.clip.name);
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void SingletonMadeWithNoClipTakesTheFirstLevelsTrack()
    {
        Scene.Load(music: null);
        Assert.Equal("Theme1", MusicSingleton.Instance.GetComponent<AudioSource>().clip.name);
        Assert.Single(Engine.Objects, gameObject => gameObject.name == "Music Controller");
    }
}

/*
 * Checks the attack, login and drop sound components from Scenes.Sounds, each driving its own
 * AudioSource while Host advances simulated time. The assembly-level attribute turns off parallel
 * test runs for the whole test assembly. The test classes share static scene state such as
 * DisplayMap.mTarget and UIMsgReceive.instance.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SoundTests
{
    private static AudioSource Source(Component c) { return c.GetComponent<AudioSource>(); }

    [Fact]
    public void AttackSoundPlays1201AndReplaysTheAssignedClipForOtherIds()
    {
        var (attack, _, _) = Scenes.Sounds();
        // Before 1201 has been played, any other id leaves the source silent.
        attack.PlaySound(7);
        Assert.False(Source(attack).isPlaying);

        attack.PlaySound(1201);
        Assert.Same(attack._1201, Source(attack).clip);
        Assert.True(Source(attack).isPlaying);
        // By 1.2 of run time the 1201 clip has finished.
        Host.Run(1.2f);
        Assert.False(Source(attack).isPlaying);

        // Once a clip is on the source, other ids replay that clip.
        attack.PlaySound(7);
        Assert.Same(attack._1201, Source(attack).clip);
        Assert.True(Source(attack).isPlaying);
    }

    [Fact]
    public void LoginSoundRepeatsEightSecondsAfterItEndsWhileNobodyIsOnTheMap()
    {
        var (_, login, _) = Scenes.Sounds();
        login.PlaySound(10300);
        // The repeat comes from the component itself, not from AudioSource looping.
        Assert.False(Source(login).loop);
        Assert.True(Source(login).isPlaying);
        // The clip is over by 10.8 and playing again within the next 0.5.
        Host.Run(10.8f);
        Assert.False(Source(login).isPlaying);
        Host.Run(0.5f);
        Assert.True(Source(login).isPlaying);

        // With a player on the map, the login sound no longer repeats over 20 of run time.
        DisplayMap.mTarget = new DisplayObjectPlayer();
        Host.Run(20f);
        Assert.False(Source(login).isPlaying);
        DisplayMap.mTarget = null;
    }

    [Fact]
    public void DropSoundPlaysItsClipIgnoresCallsWhilePlayingAndClearsForOtherIds()
    {
        var (_, _, drop) = Scenes.Sounds();
        drop.PlaySound(1);
        AudioClip clip = Source(drop).clip;
        Assert.Equal("dropitem", clip.name);
        Assert.True(Source(drop).isPlaying);

        // A call made while the clip is still playing leaves the clip as it is.
        drop.PlaySound(2);
        Assert.Same(clip, Source(drop).clip);
        Host.Run(clip.length + 0.1f);

        // After the clip ends, an id other than 1 removes it and nothing plays.
        drop.PlaySound(2);
        Assert.Null(Source(drop).clip);
        Assert.False(Source(drop).isPlaying);
    }
}

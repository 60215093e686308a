using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SoundTests
{
    public SoundTests()
    {
        SceneManager.sceneLoaded = null;
        SceneManager.LoadScene(1);
        Time.timeScale = 1f;
    }

    private static AudioManager Audio(bool disableAmbient)
    {
        var audio = new GameObject("Audio").AddComponent<AudioManager>();
        audio.disableAmbient = disableAmbient;
        audio.sounds = new[] { new Sound { name = "Level1Ambient", loop = true }, new Sound { name = "StartGame" } };
        Engine.Run(Engine.step);
        return audio;
    }

    [Fact]
    public void AmbientPlaysAfterStartAndSoundsAreFoundByName()
    {
        Assert.True(Audio(false).IsPlaying("Level1Ambient"));
        var audio = Audio(true);
        Assert.False(audio.IsPlaying("Level1Ambient"));
        audio.Play("StartGame");
        Assert.True(audio.IsPlaying("StartGame"));
        audio.Pause("StartGame");
        Assert.False(audio.IsPlaying("StartGame"));

        var console = new StringWriter();
        Console.SetOut(console);
        Assert.False(audio.IsPlaying("Missing"));
        audio.Play("Missing");
        Assert.Contains("Sound: Missing does not exists!", console.ToString());
    }
}

using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LaunchTests
{
    [Fact]
    public void FirstLaunchWritesTheDefaults()
    {
        Engine.prefsFile = null;
        PlayerPrefs.DeleteAll();

        new GameObject("Main Camera").AddComponent<CameraController>();

        Assert.Equal(5, PlayerPrefs.GetInt("Energy"));
        Assert.Equal(1, PlayerPrefs.GetInt("Skin0"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentQuest"));
        Assert.Equal(20, PlayerPrefs.GetInt("Target20"));
        Assert.Equal(0, PlayerPrefs.GetInt("DailyReward0"));
        Assert.Equal(1, PlayerPrefs.GetInt("DailyReward6"));
    }
}

/*
 * Steps the built level scene for two seconds, then checks the manager, three enemies and an fps
 * label.
 */
using UnityEngine;
using Xunit;

public class SceneTests : SceneTest
{
    [Fact]
    public void TheBuiltSceneRunsItsFrames()
    {
        Wait(2);
        Assert.True(Find("GameManager").activeInHierarchy);
        Assert.Equal(3, EnemiesCount.currentEnemiesCount);
        Assert.Contains(GUI.Labels, label => label.text.EndsWith("fps)"));
    }
}

using System.IO;
using UnityEngine;
using Xunit;


public class SaveTests
{
    [Fact]
    public void ProgressReadsBackAndAnUnmarkedFileGivesDefaults()
    {
        Engine.Reset();
        Engine.DataPath = Path.Combine(Path.GetTempPath(), "racing-tests", Path.GetRandomFileName());
        DataManager dm = new GameObject("DataManager").AddComponent<DataManager>();
        dm.Progress.coins = 42;
        dm.Progress.xp = 300;
        dm.ExportProgress();
        string path = Path.Combine(Engine.DataPath, dm.progressJsonFilename);
        Assert.EndsWith("A", File.ReadAllText(path));

        dm.Progress = null;
        Assert.Equal(42, dm.Progress.coins);
        Assert.Equal(300, dm.Progress.xp);

        File.WriteAllText(path, "{\"coins\":5}");
        dm.Progress = null;
        Assert.Equal(0, dm.Progress.xp);
        Assert.Contains(MapType.Desert, dm.Progress.unlockedMaps);
        Assert.EndsWith("A", File.ReadAllText(path));
    }
}

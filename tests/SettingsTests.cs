/*
 * Checks that build settings written as a binary ProjectRomeSettingsInput are read back, both
 * directly and by ProjectRomeSettings from the streaming assets folder. It also checks that a
 * missing file falls back to a production, standalone build. Test parallelization is turned off
 * for the whole assembly, because the tests change shared statics such as
 * Application.streamingAssetsPath and the singletons.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SettingsTests {
    static string WriteBuildFile(string folder, ProjectRomeSettings.BuildType buildType, ProjectRomeSettings.PlatformType platformType) {
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, ProjectRomeSettings.STREAMING_BUILD_SETTINGS_FILE);
        using (BinaryWriter writer = new BinaryWriter(File.Create(path))) {
            new ProjectRomeSettingsInput { buildType = buildType, platformType = platformType }.Serialise(writer);
        }
        return path;
    }

    static string NewFolder() {
        // Returns a random name under the temp folder that does not exist yet; WriteBuildFile
        // creates it.
        return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    }

    [Fact]
    public void SerialisedInputIsReadBack() {
        string path = WriteBuildFile(NewFolder(), ProjectRomeSettings.BuildType.Debug, ProjectRomeSettings.PlatformType.Epic);
        ProjectRomeSettingsInput input = new ProjectRomeSettingsInput();

        Serialise2Utils.ReadSerialisation(input, path);

        Assert.Equal(ProjectRomeSettings.BuildType.Debug, input.buildType);
        Assert.Equal(ProjectRomeSettings.PlatformType.Epic, input.platformType);
    }

    [Fact]
    public void SettingsAreReadFromStreamingAssetsOrFallBack() {
        // The settings file is written into the folder that the settings read from.
        Application.streamingAssetsPath = NewFolder();
        WriteBuildFile(Application.streamingAssetsPath, ProjectRomeSettings.BuildType.Development, ProjectRomeSettings.PlatformType.Steam);

        ProjectRomeSettings settings = ProjectRomeSettings.Instance;

        Assert.Same(settings, ProjectRomeSettings.Get());
        Assert.Equal(ProjectRomeSettings.BuildType.Development, settings.buildType);
        Assert.Equal(ProjectRomeSettings.PlatformType.Steam, settings.platformType);
        // The test expects a development build to have the first DLC active.
        Assert.True(settings.IsDLC1Active());
        Assert.Matches(@"^https://updates\.example/colonists/latest_v2\.json\?rnd=\d+$", settings.GetLatestURL());

        // A fresh folder holds no settings file, so a new component keeps the fallback values.
        Application.streamingAssetsPath = NewFolder();
        ProjectRomeSettings fallback = new GameObject().AddComponent<ProjectRomeSettings>();
        Assert.Equal(ProjectRomeSettings.BuildType.Production, fallback.buildType);
        Assert.Equal(ProjectRomeSettings.PlatformType.Standalone, fallback.platformType);
    }
}

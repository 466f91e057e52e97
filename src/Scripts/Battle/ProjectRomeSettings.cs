/*
 * Holds the program's build and platform identity, version numbers and feature switches as one
 * shared settings object. In a player build, Awake reads the build type and platform from a file
 * in the streaming assets folder through ProjectRomeSettingsInput, and falls back to Production
 * and Standalone if anything throws. In the editor the serialized values are kept. Update status
 * and featured map IDs are pushed in through setters, and the URL helpers build request addresses
 * with a random query value.
 */
using UnityEngine;
using System;
using System.IO;

public class ProjectRomeSettings : ResourceSingleton<ProjectRomeSettings>{
	public enum BuildType{
		Debug,
		Development,
		Production
	}

	/// <summary>
	/// Flag values are powers of two, so any combination fits in the one byte that ProjectEncoder
	/// stores; all five together make 31.
	/// </summary>
	[System.Flags]
	public enum PlatformType{
		Standalone = 1,
		Itch = 2,
		Steam = 4,
		Epic = 8,
		GOG = 16
	}

	const string LATEST_URL = "https://updates.example/colonists/latest_v2.json?rnd={0}";
	const string FRONTIERS_URL = "https://updates.example/colonists/frontiers_latest_v2.json?rnd={0}";
	const string FRONTIERS_ARCHIVE_URL = "https://updates.example/colonists/frontiers_archive.json?rnd={0}";
	const string DLC_1_STEAM_URL = "https://store.steampowered.com/app/0/The_Colonists__New_Lands/";
	public const int DLC_1_STEAM_APP_ID = 0;

	public const string STREAMING_BUILD_SETTINGS_FILE = "build.dat";

	[HideInInspector]
	public BuildType buildType;
	[HideInInspector]
	public PlatformType platformType;

	public string version;
	public int bundleVersion;

	public string lastSupportedMultiplayerVersion;
	public int lastSupportedMultiplayerBundleVersion;

	public int currentModWorkshopMetadataVersion;

	public int lastSupportedBundleVersion;
	public int lastSupportedScenarioBundleVersion;
	public int lastSupportedReplayVersion;

	public int apiVersion;

	public bool isUpdateAvailable { get; private set; }
	public string updateVersion { get; private set; }

	/// <summary>
	/// Null until SetFeaturedMapIds is called, after which it holds the array reference exactly as
	/// it was passed.
	/// </summary>
	public ulong[] featuredWorkshopMapIds { get; private set; }

	public bool isPumpkinHarvest;
	public bool isXmas;
	public bool isForceDLC;

	public bool isMPCoop1Preview;

	public bool isMultiplayerEnabled;

	public bool isUpdateWindowDisabled;

	void Awake()
	{
		Debug.Log("ProjectRomeSettings.Awake()");
		Debug.Log("-----Application.isEditor:" + Application.isEditor);
		// Only player builds read the file; in the editor buildType and platformType keep whatever
		// was serialized on the asset.
		if (!UnityEngine.Application.isEditor)
		{
			try
			{
				ProjectRomeSettingsInput projectSettingsInput = new ProjectRomeSettingsInput();
				Serialise2Utils.ReadSerialisation(projectSettingsInput, Path.Combine(Application.streamingAssetsPath, STREAMING_BUILD_SETTINGS_FILE));
				buildType = projectSettingsInput.buildType;
				platformType = projectSettingsInput.platformType;

				Debug.Log("---input projectSettingsInput.buildType:" + projectSettingsInput.buildType);
				Debug.Log("---input projectSettingsInput.platformType:" + projectSettingsInput.platformType);
			}
			catch (System.Exception exception)
			{
				Debug.Log("----error:" + exception);
				// Any failure, such as a missing file or a tag mismatch thrown by ProjectEncoder,
				// leaves a Production build on the Standalone platform.
				buildType = BuildType.Production;
				platformType = PlatformType.Standalone;
			}
		}
	}

	/// <summary>
	/// Shorthand for the Instance property inherited from ResourceSingleton.
	/// </summary>
	public static ProjectRomeSettings Get()
	{
		return Instance;
	}
	/// <summary>
	/// Sets the flag and stores latestVersion as given; nothing in this class clears them again.
	/// </summary>
	public void SetUpdateAvailable (string latestVersion) {
		this.isUpdateAvailable = true;
		this.updateVersion = latestVersion;
	}

	public void SetFeaturedMapIds(ulong[] featuredWorkshopMapIds) {
		this.featuredWorkshopMapIds = featuredWorkshopMapIds;
	}

	/// <summary>
	/// Fills the {0} slot with a random non-negative integer from Random.Range, which excludes
	/// int.MaxValue, so repeated calls normally give different query strings; the two helpers below
	/// work the same way.
	/// </summary>
	public string GetLatestURL() {
		return String.Format(LATEST_URL, UnityEngine.Random.Range(0, int.MaxValue).ToString());
	}

	public string GetFrontiersURL() {
		return String.Format(FRONTIERS_URL, UnityEngine.Random.Range(0, int.MaxValue).ToString());
	}

	public string GetFrontiersArchiveURL()
	{
		return String.Format(FRONTIERS_ARCHIVE_URL, UnityEngine.Random.Range(0, int.MaxValue).ToString());
	}

	public bool IsDLC1Active()
	{
		// Compares against single flags for equality, so this is true only when exactly one
		// defined platform bit is set; a combined value such as Itch | Steam (6) gives false.
		return this.platformType == PlatformType.Steam || this.platformType == PlatformType.Itch || this.platformType == PlatformType.GOG || this.platformType == PlatformType.Epic || this.platformType == PlatformType.Standalone;
	}
}

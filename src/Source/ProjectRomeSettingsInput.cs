/*
 * Carries the build and platform type for the build settings file as two BYTE_VALUE entries, which
 * Deserialise must read in the same order that Serialise writes them.
 */
using UnityEngine;
using System.IO;
using static ProjectRomeSettings;

public class ProjectRomeSettingsInput : ISerialisable2
{
	public BuildType buildType;
	public PlatformType platformType;
	
	public void Serialise(BinaryWriter writer)
	{
		ProjectEncoder.Encode(this.buildType, writer);
		ProjectEncoder.Encode(this.platformType, writer);
	}

	public void Deserialise(BinaryReader reader)
	{
		ProjectEncoder.Decode(out this.buildType, reader);
		ProjectEncoder.Decode(out this.platformType, reader);
	}
}

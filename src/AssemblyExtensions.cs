/*
 * Reads an assembly's file version information and trims the product version.
 */
using System.Diagnostics;
using System.Reflection;

namespace FendaVia.Renrivan;

public static class AssemblyExtensions
{
	public static string? GetProductVersionWithoutCommitId(this Assembly assembly)
	{
		var fileVersionInfo = assembly.GetFileVersionInfo();
		if (fileVersionInfo?.ProductVersion?.Contains("+") is true)
		{
			// For example, "1.2.3+xyz" becomes "1.2.3". Only the part before the first plus sign
			// is kept.
			return fileVersionInfo.ProductVersion!.Split('+')[0];
		}

		return fileVersionInfo?.ProductVersion;
	}

	public static FileVersionInfo? GetFileVersionInfo(this Assembly assembly)
	{
		// Dynamic assemblies have no file on disk, so they yield null.
		return !assembly.IsDynamic
			? FileVersionInfo.GetVersionInfo(assembly.Location)
			: null;
	}
}

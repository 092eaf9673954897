/*
 * Replaces each line feed and carriage return with an underscore. Null input returns null.
 */
using System.Diagnostics.CodeAnalysis;

namespace System;

[ExcludeFromCodeCoverage]
public static class LogHelper
{
	public static string Sanitize(this string log)
	{
		return log?.Replace('\n', '_').Replace('\r', '_');
	}
}

/*
 * Offers static path checks and helpers for timestamped file names and wildcard matching. IsValid
 * is the base test that IsDirectoryName and IsFileName build on, and those two split valid paths
 * by whether the last character is a separator. The timestamp helpers insert or remove an
 * underscore-prefixed stamp before the extension, and IsMatch turns a wildcard pattern into a
 * cached, compiled, case-insensitive regular expression.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace FendaVia.Renrivan.IO
{
    public static class PathHelper
    {
        private const string DefaultTimeStampPattern = "yyyyMMdd-HHmmss";

        public static string CreateRandomTemporaryDirectory()
        {
            // The random name gets a trailing separator so that IsDirectoryName treats the result
            // as a directory.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;

            Directory.CreateDirectory(path);

            return path;
        }

        public static bool IsValid(string path)
        {
            ValidationHelper.IsNotNull(path, "path");

            // Null has already been rejected above, so only the empty string reaches this return.
            if (string.IsNullOrEmpty(path)) 
                return false;

            // A colon is allowed only within the first two characters, as in a drive prefix:
            // "C:\a" passes, while "C:\a:b" fails because the text after index 2 holds a colon.
            if (path.Length > 2 && path.Substring(2).Contains(":")) 
                return false;

            foreach (var c in Path.GetInvalidPathChars())
                if (path.Contains(c)) 
                    return false;

            return true;
        }

        public static bool IsDirectoryName(string path)
        {
            ValidationHelper.IsNotNull(path, "path");

            if (!IsValid(path))
                return false;

            // IsValid has already rejected empty input, so reading the last character cannot go
            // out of range.
            var c = path[path.Length - 1];
            if (c == Path.DirectorySeparatorChar || c == Path.AltDirectorySeparatorChar)
                return true;

            return false;
        }

        public static bool IsFileName(string path)
        {
            ValidationHelper.IsNotNull(path, "path");

            if (!IsValid(path))
                return false;

            // Any valid path that does not end in a separator counts as a file name.
            if (IsDirectoryName(path))
                return false;

            return true;
        }

        public static string GetTimestampFileName(string fileName, DateTime timestamp)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(fileName, "fileName");
            ValidationHelper.IsFileName(fileName, "fileName");

            return GetTimestampFileName(fileName, timestamp, DefaultTimeStampPattern);
        }

        public static string GetTimestampFileName(string fileName, DateTime timestamp, string format)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(fileName, "fileName");
            ValidationHelper.IsFileName(fileName, "fileName");
            ValidationHelper.IsNotNullOrWhiteSpace(format, "format");

            // The stamp is formatted with the current culture; with the default pattern,
            // "logs\app.txt" becomes "logs\app_" plus the fifteen-character stamp plus ".txt".
            var timestampString = timestamp.ToString(format, CultureInfo.CurrentCulture);
            var timestampFileName = Path.GetFileNameWithoutExtension(fileName) + "_" + timestampString + Path.GetExtension(fileName);

            return Path.Combine(Path.GetDirectoryName(fileName), timestampFileName);
        }

        public static bool IsMatch(string fileName, string pattern)
        {
            ValidationHelper.IsNotNull(fileName, "fileName");
            ValidationHelper.IsNotNullOrWhiteSpace(pattern, "pattern");

            return WildcardRegex.Create(pattern).IsMatch(fileName);
        }

        public static string StripTimestampFromFileName(string fileName)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(fileName, "fileName");

            return StripTimestampFromFileName(fileName, DefaultTimeStampPattern);
        }

        public static string StripTimestampFromFileName(string fileName, string format)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(fileName, "fileName");
            ValidationHelper.IsNotNullOrWhiteSpace(format, "format");

            if (!fileName.Contains("_"))
                return fileName;

            var indexOfTimestamp = fileName.LastIndexOf('_');

            // The removal length is the pattern's length plus the underscore, so it matches only
            // when the formatted stamp is as long as the pattern, as with the default fifteen
            // characters: for "report_" plus a stamp plus ".txt", the last underscore is at index
            // 6 and Remove(6, 16) leaves "report.txt".
            return fileName.Remove(indexOfTimestamp, format.Length + 1);
        }

        private sealed class WildcardRegex : Regex
        {
            private WildcardRegex(string pattern)
                : base(pattern, defaultOptions)
            {
                ValidationHelper.IsNotNullOrWhiteSpace(pattern, "pattern");
            }

            public static WildcardRegex Create(string wildcardPattern)
            {
                ValidationHelper.IsNotNullOrWhiteSpace(wildcardPattern, "wildcardPattern");

                WildcardRegex result;

                // Double-checked lookup: the first read takes no lock, which the concurrent
                // dictionary allows, and the second read under the lock keeps two threads from
                // adding the same key.
                if (!wildcardRegexCache.TryGetValue(wildcardPattern, out result))
                {
                    lock (wildcardRegexCache)
                    {
                        if (!wildcardRegexCache.TryGetValue(wildcardPattern, out result))
                        {
                            // Each distinct pattern is converted and compiled once, then kept for
                            // the life of the process, because the cache is never cleared.
                            result = new WildcardRegex(WildcardToRegex(wildcardPattern));
                            wildcardRegexCache.Add(wildcardPattern, result);
                        }
                    }
                }

                return result;
            }

            private static string WildcardToRegex(string wildcardPattern)
            {
                // Escaping first makes every character literal, so only the escaped "*" and "?"
                // are turned back into ".*" and ".".
                wildcardPattern = Escape(wildcardPattern);
                wildcardPattern = wildcardPattern.Replace("\\*", ".*").Replace("\\?", ".");

                // The lookahead rejects any input containing a backslash, and the anchors force a
                // whole-name match: "*.txt" becomes ^(?!.*\\).*\.txt$, which matches "a.TXT" but
                // not "dir\a.txt".
                return "^(?!.*\\\\)" + wildcardPattern + "$";
            }

            private static readonly IDictionary<string, WildcardRegex> wildcardRegexCache = new ConcurrentDictionary<string, WildcardRegex>();
            private static readonly RegexOptions defaultOptions = RegexOptions.IgnoreCase | RegexOptions.Compiled;
        }
    }
}

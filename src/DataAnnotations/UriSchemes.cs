/*
 * Bit flags for URI schemes, combinable with OR; All sets all five.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace FendaVia.Renrivan.DataAnnotations
{
	[Flags]
	public enum UriSchemes
	{
		Http = 0x0001,
		Https = 0x0002,
		Ftp = 0x0004,
		Ftps = 0x0008,
		Sftp = 0x0010,
		All = Http | Https | Ftp | Ftps | Sftp
	}
}

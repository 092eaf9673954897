/*
 * Checks access for a claims authorization context and answers with a boolean.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Claims;

namespace FendaVia.Renrivan.Security
{
	public interface IClaimsAuthorizationManager
	{
		bool CheckAccess(AuthorizationContext context);
	}
}

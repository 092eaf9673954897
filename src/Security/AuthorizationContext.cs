using System.Collections.ObjectModel;
using System.Security.Claims;

namespace FendaVia.Renrivan.Security
{
    /// <summary>
    /// Provides the context information of an authorization request.
    /// </summary>
    public class AuthorizationContext
    {
        /// <summary>
        /// Claim's principal.
        /// </summary>
        private readonly ClaimsPrincipal principal;

        /// <summary>
        /// The action claims.
        /// </summary>
        private readonly Collection<Claim> action;

        /// <summary>
        /// The resource claims.
        /// </summary>
        private readonly Collection<Claim> resource;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationContext"/> class.
        /// </summary>
        /// <param name="principal">Claim's principal.</param>
        /// <param name="resource">The authorization's resource.</param>
        /// <param name="action">Action which terminates authorization.</param>
        public AuthorizationContext(ClaimsPrincipal principal, string resource, string action)
        {
            ValidationHelper.IsNotNull(principal, nameof(principal));
            // The resource name must not be blank, but the action is not checked, so it may be
            // null or empty.
            ValidationHelper.IsNotNullOrWhiteSpace(resource, nameof(resource));

            this.principal = principal;
            this.resource = new Collection<Claim>();
            // Each name is wrapped as a single ClaimTypes.Name claim, so both overloads expose
            // claim collections.
            this.resource.Add(new Claim(ClaimTypes.Name, resource));

            this.action = new Collection<Claim>();
            // Creating the Claim throws ArgumentNullException if action is null.
            this.action.Add(new Claim(ClaimTypes.Name, action));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationContext"/> class.
        /// </summary>
        /// <param name="principal">Claim's principal.</param>
        /// <param name="resource">The authorization's resource.</param>
        /// <param name="action">Action which terminates authorization.</param>
        public AuthorizationContext(ClaimsPrincipal principal, Collection<Claim> resource, Collection<Claim> action)
        {
            ValidationHelper.IsNotNull(principal, nameof(principal));
            ValidationHelper.IsNotNull(resource, nameof(resource));
            ValidationHelper.IsNotNull(action, nameof(action));

            this.principal = principal;
            // The collections are stored without copying, so later changes made by the caller show
            // through the properties.
            this.resource = resource;
            this.action = action;
        }

        /// <summary>
        /// Gets the action claims.
        /// </summary>
        public Collection<Claim> Action
        {
            get { return this.action; }
        }

        /// <summary>
        /// Gets the resource claims.
        /// </summary>
        public Collection<Claim> Resource
        {
            get { return this.resource; }
        }

        /// <summary>
        /// Gets the Claim's principal.
        /// </summary>
        public ClaimsPrincipal Principal
        {
            get { return this.principal; }
        }
     }
}

/*
 * Collects service registrations (contract type to implementation type or instance) and web
 * service factory and host pairs until Freeze is called. After that, CheckObjectState makes every
 * registration method throw. Callers read the registrations through read-only wrappers over the
 * private lists. These wrappers are live views, so they show entries added later.
 */
namespace FendaVia.Renrivan;

using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;

public abstract class ApplicationConfigurationBase : IServiceRegistration
{
	/// <summary>
	/// Each list is mutated only by the registration methods, and its paired ReadOnlyCollection
	/// exposes it without a copy.
	/// </summary>
	private readonly List<ApplicationServiceConfiguration> servicesTypeList;
	private readonly ReadOnlyCollection<ApplicationServiceConfiguration> servicesType;

	private readonly List<WebServiceDescription> webServicesList;
	private readonly ReadOnlyCollection<WebServiceDescription> webServices;

	private bool isReadOnly;

	protected ApplicationConfigurationBase()
	{
		servicesTypeList = new List<ApplicationServiceConfiguration>();
		servicesType = new ReadOnlyCollection<ApplicationServiceConfiguration>(servicesTypeList);

		webServicesList = new List<WebServiceDescription>();
		webServices = new ReadOnlyCollection<WebServiceDescription>(webServicesList);
	}

	public ReadOnlyCollection<ApplicationServiceConfiguration> ServicesType => servicesType;

	public ReadOnlyCollection<WebServiceDescription> WebServices => webServices;

	public virtual void RegisterService(
		Type contractType,
		Type implementationType)
	{
		ValidationHelper.IsNotNull(contractType);
		ValidationHelper.IsNotNull(implementationType);
		ContractReboot.Requires<ArgumentException>(contractType.IsAssignableFrom(implementationType));
		CheckObjectState();

		// Registering the same contract type again replaces the earlier entry in place, so the
		// last registration wins and the list keeps one entry per contract type.
		int index = servicesTypeList.FindIndex(c => c.ContractType == contractType);
		if (index > -1)
		{
			servicesTypeList[index] = new ApplicationServiceConfiguration(contractType, implementationType);
		}
		else
		{
			servicesTypeList.Add(new ApplicationServiceConfiguration(contractType, implementationType));
		}
	}

	public virtual void RegisterService(
		Type contractType,
		object instance)
	{
		ValidationHelper.IsNotNull(contractType);
		ValidationHelper.IsNotNull(instance);
		// The contract must be the instance's exact runtime type or an interface it implements, so
		// a base class is rejected even when the instance derives from it.
		ContractReboot.Requires<ArgumentException>(contractType == instance.GetType() || contractType.IsInterface);
		ContractReboot.Requires<ArgumentException>(contractType.IsInstanceOfType(instance));
		CheckObjectState();

		int index = servicesTypeList.FindIndex(c => c.ContractType == contractType);
		if (index > -1)
		{
			servicesTypeList[index] = new ApplicationServiceConfiguration(contractType, instance);
		}
		else
		{
			servicesTypeList.Add(new ApplicationServiceConfiguration(contractType, instance));
		}
	}

	public void RegisterWebService(IWebServiceFactory factory, IWebServiceHostFactory hostFactory)
	{
		ValidationHelper.IsNotNull(factory);
		ValidationHelper.IsNotNull(hostFactory);
		CheckObjectState();

		// Factories are matched by reference. Re-registering the same factory with the same host
		// factory does nothing.
		WebServiceDescription? existing = webServicesList.SingleOrDefault(webService => webService.Factory == factory);

		if (existing != null)
		{
			// A second registration that binds a known factory to a different host is an error
			// rather than a silent replacement.
			if (existing.HostFactory != hostFactory)
			{
				throw new ArgumentException(CommonResources.WebServiceFactoryAlreadyRegisteredWithDifferentHost, nameof(hostFactory));
			}
		}
		else
		{
			webServicesList.Add(new WebServiceDescription(factory, hostFactory));
		}
	}

	public void Freeze()
	{
		// One-way switch: no shown member resets it, so a frozen configuration stays read-only.
		isReadOnly = true;
	}

	protected void CheckObjectState()
	{
		if (isReadOnly)
		{
			throw new InvalidOperationException(CommonResources.CannotChangeConfiguration);
		}
	}
}

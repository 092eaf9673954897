/*
 * Immutable record of one service registration: a contract type paired with either an
 * implementation type or a ready-made instance that the contract type accepts.
 */
using System.Diagnostics.Contracts;

namespace FendaVia.Renrivan;

public sealed class ApplicationServiceConfiguration
{
	private readonly Type contractType;
	private readonly Type implementationType;

	public ApplicationServiceConfiguration(Type contractType, Type implementationType)
	{
		ValidationHelper.IsNotNull(contractType);
		ValidationHelper.IsNotNull(implementationType);
		ContractReboot.Requires<ArgumentException>(contractType.IsAssignableFrom(implementationType));

		this.contractType = contractType;
		this.implementationType = implementationType;
	}

	public ApplicationServiceConfiguration(Type contractType, object instance)
	{
		ValidationHelper.IsNotNull(contractType);
		ValidationHelper.IsNotNull(instance);
		ContractReboot.Requires<ArgumentException>(contractType.IsInstanceOfType(instance));

		this.contractType = contractType;
		// For instance registrations, the implementation type is the instance's runtime type.
		// Instance stays null for type-only registrations.
		implementationType = instance.GetType();
		Instance = instance;
	}

	public Type ContractType => contractType;

	public Type ImplementationType => implementationType;

	public object? Instance { get; }
}

using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

namespace System.Diagnostics.Contracts;

/// <summary>
/// ContractReboot is based on Code Contracts API with detection of method that calls contract throwing
/// </summary>
[ExcludeFromCodeCoverage]
public static class ContractReboot
{
	/// <summary>
	/// Determines whether the specified condition is true.
	/// If this condition is false, a ArgumentException will be raised.
	/// </summary>
	/// <param name="condition">if set to <c>true</c> if this condition is false, a ArgumentException will be raised.</param>
	/// <param name="argument">The argument.</param>
	/// <exception cref="System.ArgumentException"></exception>
	public static void Assume(bool condition, string? argument = null)
	{
		if (!condition)
		{
			ReportFailure(ContractRebootFailureKind.Assume, null!, null!, argument, null!);
		}
	}

	/// <summary>
	/// Determines whether the specified condition is true.
	/// If this condition is false, a ArgumentException will be raised.
	/// </summary>
	/// <param name="condition">if set to <c>true</c> if this condition is false, a ArgumentException will be raised.</param>
	/// <param name="userMessage">The user message.</param>
	/// <param name="argument">The argument.</param>
	/// <exception cref="System.ArgumentException"></exception>
	public static void Assume(bool condition, string userMessage, string? argument = null)
	{
		if (!condition)
		{
			ReportFailure(ContractRebootFailureKind.Assume, userMessage, null!, argument, null!);
		}
	}

	/// <summary>
	/// Determines whether the specified condition is true.
	/// If this condition is false, a ArgumentException will be raised.
	/// </summary>
	/// <param name="condition">if set to <c>true</c> if this condition is false, a ArgumentException will be raised.</param>
	/// <param name="argument">The argument.</param>
	/// <exception cref="System.ArgumentException"></exception>
	public static void Assert(bool condition, string? argument = null)
	{
		if (!condition)
		{
			ReportFailure(ContractRebootFailureKind.Assert, null!, null!, argument, null!);
		}
	}

	/// <summary>
	/// Determines whether the specified condition is true.
	/// If this condition is false, a ArgumentException will be raised.
	/// </summary>
	/// <param name="condition">if set to <c>true</c> if this condition is false, a ArgumentException will be raised.</param>
	/// <param name="userMessage">The user message.</param>
	/// <param name="argument">The argument.</param>
	/// <exception cref="System.ArgumentException"></exception>
	public static void Assert(bool condition, string userMessage, string? argument = null)
	{
		if (!condition)
		{
			ReportFailure(ContractRebootFailureKind.Assert, userMessage, null!, argument, null!);
		}
	}

	/// <summary>
	/// Determines whether the specified condition is true.
	/// If this condition is false, a ArgumentException will be raised.
	/// </summary>
	/// <param name="condition">if set to <c>true</c> if this condition is false, a ArgumentException will be raised.</param>
	/// <param name="argument">The argument.</param>
	/// <exception cref="System.ArgumentException"></exception>
	public static void Requires(bool condition, string? argument = null)
	{
		if (!condition)
		{
			ReportFailure(ContractRebootFailureKind.Requires, null!, null!, argument, null!);
		}
	}

	/// <summary>
	/// Determines whether the specified condition is true.
	/// If this condition is false, a ArgumentException will be raised.
	/// </summary>
	/// <param name="condition">if set to <c>true</c> if this condition is false, a ArgumentException will be raised.</param>
	/// <param name="userMessage">The user message.</param>
	/// <param name="argument">The argument.</param>
	/// <exception cref="ArgumentException"></exception>
	public static void Requires(bool condition, string userMessage, string? argument = null)
	{
		if (!condition)
		{
			ReportFailure(ContractRebootFailureKind.Requires, userMessage, null!, argument, null!);
		}
	}

	/// <summary>
	/// Determines whether the specified condition is true.
	/// An exception of type TException will be raised if this condition is false
	/// </summary>
	/// <typeparam name="TException">The type of the exception.</typeparam>
	/// <param name="condition">if set to <c>true</c> if this condition is false, a ArgumentException will be raised.</param>
	/// <param name="argument">The argument.</param>
	/// <exception cref="ArgumentException"></exception>
	public static void Requires<TException>(bool condition, string? argument = null) where TException : Exception
	{
		if (!condition)
		{
			ReportFailure<TException>(ContractRebootFailureKind.Requires, null!, null!, argument, null!);
		}
	}

	/// <summary>
	/// Determines whether the specified condition is true.
	/// An exception of type TException will be raised if this condition is false
	/// </summary>
	/// <typeparam name="TException">The type of the exception.</typeparam>
	/// <param name="condition">if set to <c>true</c> if this condition is false, a ArgumentException will be raised.</param>
	/// <param name="userMessage">The user message.</param>
	/// <param name="argument">The argument.</param>
	/// <exception cref="ArgumentException"></exception>
	public static void Requires<TException>(bool condition, string userMessage, string? argument = null)
		where TException : Exception
	{
		if (!condition)
		{
			ReportFailure<TException>(ContractRebootFailureKind.Requires, userMessage, null!, argument, null!);
		}
	}

	/// <summary>
	/// Declares a postcondition. It is not checked at runtime.
	/// </summary>
	[Obsolete("Code contracts disabled", false)]
	public static void Ensures(bool condition)
	{
	}

	/// <summary>
	/// Declares a postcondition. It is not checked at runtime.
	/// </summary>
	/// <param name="condition">The condition.</param>
	/// <param name="userMessage">The user message.</param>
	public static void Ensures(bool condition, string userMessage)
	{
	}

	/// <summary>
	/// Declares a postcondition on exception. It is not checked at runtime.
	/// </summary>
	/// <param name="condition">The condition.</param>
	public static void EnsuresOnThrow<TException>(bool condition) where TException : Exception
	{
	}

	/// <summary>
	/// Declares a postcondition on exception. It is not checked at runtime.
	/// </summary>
	/// <param name="condition">The condition.</param>
	/// <param name="userMessage">The user message.</param>
	public static void EnsuresOnThrow<TException>(bool condition, string userMessage) where TException : Exception
	{
	}

	/// <summary>
	/// Allows specification of a return value or expression, for stating what a method returns.
	/// This contract is only meaningful within the expression of an 'Ensures' contract. This method always returns the
	/// default value of T.
	/// </summary>
	public static T Result<T>()
	{
		// Nothing is evaluated here; the default value is returned.
		return default!;
	}

	/// <summary>
	/// Returns the value of a given parameter when the containing method returned normally.
	/// This contract is only meaningful within the expression of an 'Ensures' contract.
	/// This method always sets and returns the default value of T.
	/// </summary>
	/// <param name="value">The value.</param>
	public static T ValueAtReturn<T>(out T value)
	{
		value = default!;
		return value;
	}

	/// <summary>
	/// Refers to the value of 'expression' at the start of a method.
	/// This contract is only meaningful within the expression of an 'Ensures' contract.
	/// This method always returns the default value of T.
	/// </summary>
	public static T OldValue<T>(T value)
	{
		return default!;
	}

	/// <summary>
	/// Declares an invariant. It is not checked at runtime.
	/// </summary>
	public static void Invariant(bool condition)
	{
	}

	/// <summary>
	/// Declares an invariant. It is not checked at runtime.
	/// </summary>
	public static void Invariant(bool condition, string userMessage)
	{
	}

	/// <summary>
	/// This predicate determines whether for all the elements exist according to the Predicate
	/// </summary>
	public static bool ForAll<T>(IEnumerable<T> collection, Predicate<T> predicate)
	{
		// A null collection counts as satisfying the predicate, whereas Exists throws on null.
		if (collection == null) return true;

		if (predicate == null)
		{
			throw new ArgumentNullException(nameof(predicate));
		}

		return collection.All(t => predicate(t));
	}

	/// <summary>
	/// This predicate determines whether for all elements within a range exist according to the predicate.
	/// </summary>
	public static bool ForAll(int fromInclusive, int toExclusive, Predicate<int> predicate)
	{
		// An empty range (from == to) is allowed and returns true.
		if (fromInclusive > toExclusive)
		{
			throw new ArgumentException("fromInclusive must be less than or equal to toExclusive.");
		}

		if (predicate == null)
		{
			throw new ArgumentNullException(nameof(predicate));
		}

		for (int i = fromInclusive; i < toExclusive; i++)
		{
			if (!predicate(i))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// This predicate determines whether for any of the elements exist according to the Predicate.
	/// </summary>
	public static bool Exists<T>(IEnumerable<T> collection, Predicate<T> predicate)
	{
		if (collection == null)
		{
			throw new ArgumentNullException(nameof(collection));
		}

		if (predicate == null)
		{
			throw new ArgumentNullException(nameof(predicate));
		}

		foreach (T item in collection)
		{
			if (predicate(item)) return true;
		}

		return false;
	}

	/// <summary>
	/// This predicate determines whether for any elements within a range exist according to the predicate.
	/// </summary>
	public static bool Exists(int fromInclusive, int toExclusive, Predicate<int> predicate)
	{
		// An empty range is allowed and returns false.
		if (fromInclusive > toExclusive)
		{
			throw new ArgumentException("fromInclusive must be less than or equal to toExclusive.");
		}

		if (predicate == null)
		{
			throw new ArgumentNullException(nameof(predicate));
		}

		for (int i = fromInclusive; i < toExclusive; i++)
		{
			if (predicate(i)) return true;
		}

		return false;
	}

	#region Default Failure behaviour
	private static void ReportFailure(ContractRebootFailureKind failureKind, string userMessage, string conditionText, string argumentName, Exception innerException) =>
		ReportFailure(typeof(ArgumentException), failureKind, userMessage, conditionText, argumentName, innerException);

	private static void ReportFailure<TException>(ContractRebootFailureKind failureKind, string userMessage, string conditionText, string argumentName,
   Exception innerException) where TException : Exception =>
		ReportFailure(typeof(TException), failureKind, userMessage, conditionText, argumentName, innerException);

	[SuppressMessage("ReSharper", "CognitiveComplexity")]
	private static void ReportFailure(Type exceptionType, ContractRebootFailureKind failureKind, string userMessage, string conditionText, string argumentName, Exception innerException)
	{
		string caller = string.Empty;
		var frames = new StackTrace().GetFrames();
		// Scanning starts at frame 3 to skip this method, the generic or plain overload and the
		// public contract method. It stops at the first frame whose method lacks
		// DebuggerNonUserCodeAttribute.
		for (int i = 3; i < frames.Length && string.IsNullOrEmpty(caller); i++)
		{
			var method = frames[i].GetMethod();
			if (method != null && method.GetCustomAttribute<DebuggerNonUserCodeAttribute>() == null)
			{
				// The found caller is added to the message so the failure names the method that
				// applied the contract.
				caller = method.DeclaringType!.FullName + "." + method.Name;
				break;
			}
		}

		string message = FormatMessage(failureKind, userMessage, conditionText, argumentName);

		if (!string.IsNullOrEmpty(caller))
		{
			message += " at: " + caller;
		}

		// The exception types listed here are built with their own constructors. Any other
		// requested type, including ArgumentException itself, falls through to the
		// ArgumentException thrown below.
		var exceptionTypeToDelegate = new Dictionary<Type, Action>
		{
			[typeof(ArgumentNullException)] = () => throw new ArgumentNullException(argumentName, message),
			[typeof(ArgumentOutOfRangeException)] = () => throw new ArgumentOutOfRangeException(argumentName, message),
			[typeof(InvalidEnumArgumentException)] = () => throw new InvalidEnumArgumentException(argumentName != null ? $"Argument: {argumentName} - Message : {message}" : message),
			[typeof(IndexOutOfRangeException)] = () => throw new IndexOutOfRangeException(message),
			[typeof(InvalidOperationException)] = () => throw new InvalidOperationException(message),
		};

		if (exceptionTypeToDelegate.TryGetValue(exceptionType, out var throwException))
		{
			// Every delegate throws, so a match never reaches the throw that follows.
			throwException();
		}

		// The ArgumentException constructor takes the message before the argument name, unlike
		// ArgumentNullException and ArgumentOutOfRangeException.
		throw argumentName != null ? new ArgumentException(message, argumentName) : new ArgumentException(message);
	}

	/// <summary>
	/// The text depends on which of condition and custom message are null. For example, Requires
	/// with no message and argument "id" gives "Requires failed. Argument : id".
	/// </summary>
	private static string FormatMessage(ContractRebootFailureKind kind, string customMessage, string condition, string argumentName)
	{
		string argName = argumentName ?? string.Empty;

		if (condition == null)
		{
			if (customMessage == null)
			{
				return $"{kind} failed. Argument : {argName}";
			}

			return $"{kind} failed: {customMessage} - Argument : {argName}";
		}

		if (customMessage == null)
		{
			return $"{kind} failed: {condition} (Argument : {argName})";
		}

		return $"{kind} failed: {condition}: {customMessage} - Argument : {argName}";
	}

	/// <summary>
	/// Only Assert, Assume and Requires are reported by the methods shown; the name appears as the
	/// prefix of the message.
	/// </summary>
	private enum ContractRebootFailureKind
	{
		Precondition,
		Postcondition,
		PostconditionOnException,
		Invariant,
		Assert,
		Assume,
		Requires,
	}
	#endregion
}

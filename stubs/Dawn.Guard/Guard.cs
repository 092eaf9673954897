// Stand-in for the Dawn.Guard package, which the NuGet registry here does not serve.
// It holds only the members that FendaVia.Renrivan's ValidationHelper calls.
using System;
using System.Linq;

namespace Dawn
{
    /// <summary>
    /// Validates arguments, throwing when a condition fails.
    /// </summary>
    public static class Guard
    {
        /// <summary>
        /// Starts the validation of an argument.
        /// </summary>
        public static ArgumentInfo<T> Argument<T>(T value, string name = null)
        {
            return new ArgumentInfo<T>(value, name);
        }

        /// <summary>
        /// An argument being validated.
        /// </summary>
        public readonly struct ArgumentInfo<T>
        {
            public ArgumentInfo(T value, string name)
            {
                this.Value = value;
                this.Name = name;
            }

            public T Value { get; }

            public string Name { get; }

            /// <summary>
            /// Throws <see cref="ArgumentNullException"/> when the value is null.
            /// </summary>
            public ArgumentInfo<T> NotNull()
            {
                if (this.Value == null)
                    throw new ArgumentNullException(this.Name);

                return this;
            }

            /// <summary>
            /// Throws <see cref="ArgumentException"/> with the given message when the condition is false.
            /// </summary>
            public ArgumentInfo<T> Require(bool condition, Func<T, string> message)
            {
                if (!condition)
                    throw new ArgumentException(message(this.Value), this.Name);

                return this;
            }

            /// <summary>
            /// Throws <typeparamref name="TException"/> when the condition is false.
            /// </summary>
            public ArgumentInfo<T> Require<TException>(bool condition)
                where TException : Exception
            {
                var name = this.Name;

                return this.Require<TException>(condition, _ => $"The argument {name} is invalid.");
            }

            /// <summary>
            /// Throws <typeparamref name="TException"/> with the given message when the condition is false.
            /// </summary>
            public ArgumentInfo<T> Require<TException>(bool condition, Func<T, string> message)
                where TException : Exception
            {
                if (!condition)
                    throw Create<TException>(message(this.Value), this.Name);

                return this;
            }

            private static TException Create<TException>(string message, string name)
                where TException : Exception
            {
                // Arguments are passed by the constructor's parameter names, as the exception
                // types do not agree on the order of paramName and message.
                foreach (var constructor in typeof(TException).GetConstructors())
                {
                    var parameters = constructor.GetParameters();

                    if (parameters.Length == 2 && parameters.All(p => p.ParameterType == typeof(string)) &&
                        parameters.Any(p => p.Name == "paramName") && parameters.Any(p => p.Name == "message"))
                        return (TException)constructor.Invoke(parameters.Select(p => p.Name == "message" ? message : name).ToArray<object>());
                }

                var withMessage = typeof(TException).GetConstructor(new[] { typeof(string) });

                return withMessage != null
                    ? (TException)withMessage.Invoke(new object[] { message })
                    : Activator.CreateInstance<TException>();
            }
        }
    }
}

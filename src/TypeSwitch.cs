/*
 * Runs the action of the first matching Case, chosen by the wrapped value's runtime type, and runs
 * Default only when no Case matched. Each chained call goes to one Switch object, whose handled
 * flag carries the result between calls.
 */
using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Provides ability to use switch-like flow for checking types instead of if-else branching
    /// </summary>
    public static class TypeSwitch
    {
        /// <summary>
        /// Instance of <see cref="ITypeSwitch{TSource}"/> ready for types matching
        /// </summary>
        /// <typeparam name="TSource">Type of object to analyze</typeparam>
        public static ITypeSwitch<TSource> On<TSource>(TSource value)
        {
            return new Switch<TSource>(value);
        }

        private class Switch<TSource> : ITypeSwitch<TSource>
        {
            private readonly TSource value;
            private bool handled;

            internal Switch(TSource value)
            {
                this.value = value;
            }

            public ITypeSwitch<TSource> Case<TTarget>(Action<TTarget> action)
                where TTarget : TSource
            {
                ValidationHelper.IsNotNull(action, nameof(action));

                if (!this.handled)
                {
                    var valueType = this.value.GetType();
                    var targetType = typeof(TTarget);

                    if (targetType.IsAssignableFrom(valueType))
                    {
                        // The cast goes through object because C# allows no direct cast from one
                        // generic type parameter to another.
                        action((TTarget)(object)this.value);
                        // Set only after the action returns, so later Case and Default calls are
                        // skipped; if the action throws, the flag stays false.
                        this.handled = true;
                    }
                }

                // Returning the same instance lets the calls chain.
                return this;
            }

            public void Default(Action<TSource> action)
            {
                ValidationHelper.IsNotNull(action, nameof(action));
                if (!this.handled)
                {
                    action(this.value);
                }
            }
        }
    }
}

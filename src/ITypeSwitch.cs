/*
 * Fluent type switch: each Case returns the switch so calls chain, and Default ends the chain.
 */
using System;

namespace FendaVia.Renrivan
{
    public interface ITypeSwitch<TSource>
    {
        ITypeSwitch<TSource> Case<TTarget>(Action<TTarget> action) where TTarget : TSource;

        void Default(Action<TSource> action);
    }
}

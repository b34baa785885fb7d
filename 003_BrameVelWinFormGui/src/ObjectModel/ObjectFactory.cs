/*
 * Wraps one StructureMap Container in static methods, so the whole program configures, resolves
 * and ejects services in a single shared container. ConditionalUse adds rule-based registrations.
 * ConditionallyUse makes one and lets the caller add If and TheDefault rules through
 * ConditionalType. It then registers a factory that, on each resolve, tests the rules in the order
 * they were added and builds a new instance of the first matching type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StructureMap;
using StructureMap.Configuration.DSL.Expressions;

namespace BrameVel.WinFormGui.ObjectModel
{
    /// <summary>
    /// The program's container, reached statically as IocContainer registers and resolves its
    /// services.
    /// </summary>
    public static class ObjectFactory
    {
        private static readonly Container container = new Container();

        public static void Configure(Action<ConfigurationExpression> configure)
        {
            container.Configure(configure);
        }

        public static T GetInstance<T>()
        {
            return container.GetInstance<T>();
        }

        public static void EjectAllInstancesOf<T>()
        {
            container.EjectAllInstancesOf<T>();
        }
    }

    /// <summary>
    /// Conditional registration: the first If whose condition holds picks the concrete type,
    /// otherwise TheDefault does. The rules are set when the registration is configured.
    /// </summary>
    public class ConditionalUse<T>
    {
        private readonly List<KeyValuePair<Func<IContext, bool>, Func<T>>> rules = new List<KeyValuePair<Func<IContext, bool>, Func<T>>>();
        private Func<T> theDefault;

        public ConditionalType If(Func<IContext, bool> condition)
        {
            // The condition is stored only when Type is called on the returned object. An If
            // without a following Type adds no rule.
            return new ConditionalType(create => rules.Add(new KeyValuePair<Func<IContext, bool>, Func<T>>(condition, create)));
        }

        public ConditionalType TheDefault { get { return new ConditionalType(create => theDefault = create); } }

        internal T Create(IContext context)
        {
            // When no rule matches, FirstOrDefault gives a default pair whose Value is null, so
            // the ?? falls back to theDefault. TheDefault must therefore be set unless some rule
            // always matches.
            var rule = rules.FirstOrDefault(r => r.Key(context));
            return (rule.Value ?? theDefault)();
        }

        public class ConditionalType
        {
            private readonly Action<Func<T>> set;

            internal ConditionalType(Action<Func<T>> set)
            {
                this.set = set;
            }

            /// <summary>
            /// ThenIt and Is add nothing; they let a rule read as
            /// If(cond).ThenIt.Is.Type&lt;X&gt;().
            /// </summary>
            public ConditionalType ThenIt { get { return this; } }
            public ConditionalType Is { get { return this; } }

            public void Type<TConcrete>() where TConcrete : T, new()
            {
                set(() => new TConcrete());
            }
        }
    }

    public static class ConditionalUseExtensions
    {
        public static void ConditionallyUse<T>(this CreatePluginFamilyExpression<T> expression, Action<ConditionalUse<T>> configure) where T : class
        {
            var conditional = new ConditionalUse<T>();
            configure(conditional);
            expression.Use("conditionally", context => conditional.Create(context));
        }
    }
}

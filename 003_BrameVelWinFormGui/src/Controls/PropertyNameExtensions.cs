using System;
using System.Linq.Expressions;

namespace BrameVel.WinFormGui.Controls
{
    public static class PropertyNameExtensions
    {
        /// <summary>
        /// The name of the property the expression reads, e.g. "Value" for () => row.Value; the
        /// expression is not run, so the instance may be null.
        /// </summary>
        public static string ExtractPropertyName<T>(this object instance, Expression<Func<T>> property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}

/*
 * Resolves a column name against the item type first. Only when the type has no public property of
 * that name does it return a RowMemberPropertyInfo, which reads the value from the row's member
 * dictionary through GetPropertyValue. That property is read-only, typed as object, has no
 * accessors, index parameters or attributes, and refuses writes.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace BrameVel.BL.DataExtraction
{
    /// <summary>
    /// For extraction rows: a real property when the row type has it, otherwise a property that
    /// reads the row's member of that name (an expression's column).
    /// </summary>
    public class DataGridViewSnippetsRowPropertyInfoRetriever : IPropertyInfoRetriever
    {
        public PropertyInfo RetrievePropertyInfo(string propertyName, Type itemType)
        {
            // DataGridViewSnippetsRow has no public Url property, so "Url" and every expression
            // name are resolved as row members.
            return itemType.GetProperty(propertyName) ?? new RowMemberPropertyInfo(propertyName);
        }

        private class RowMemberPropertyInfo : PropertyInfo
        {
            private readonly string name;

            public RowMemberPropertyInfo(string name)
            {
                this.name = name;
            }

            public override string Name => name;
            public override Type PropertyType => typeof(object);
            public override Type DeclaringType => typeof(DataGridViewSnippetsRow);
            public override Type ReflectedType => typeof(DataGridViewSnippetsRow);
            public override PropertyAttributes Attributes => PropertyAttributes.None;
            public override bool CanRead => true;
            public override bool CanWrite => false;

            public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
            {
                // The item must be a DataGridViewSnippetsRow, or the cast throws; a name the row
                // lacks reads as null rather than throwing.
                return ((DataGridViewSnippetsRow)obj).GetPropertyValue(name);
            }

            public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
            {
                // Rows are filled only by the extractor, so writing through this property is
                // refused.
                throw new NotSupportedException();
            }

            public override MethodInfo[] GetAccessors(bool nonPublic) => new MethodInfo[0];
            /// <summary>
            /// With no getter method, callers must read the value through GetValue rather than by
            /// invoking an accessor.
            /// </summary>
            public override MethodInfo GetGetMethod(bool nonPublic) => null;
            public override MethodInfo GetSetMethod(bool nonPublic) => null;
            public override ParameterInfo[] GetIndexParameters() => new ParameterInfo[0];
            public override object[] GetCustomAttributes(bool inherit) => new object[0];
            public override object[] GetCustomAttributes(Type attributeType, bool inherit) => new object[0];
            public override bool IsDefined(Type attributeType, bool inherit) => false;
        }
    }
}

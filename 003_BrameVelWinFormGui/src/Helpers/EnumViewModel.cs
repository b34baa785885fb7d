using System;
using System.ComponentModel;
using System.Reflection;
using System.Text.RegularExpressions;

namespace BrameVel.WinFormGui.Helpers
{
    /// <summary>
    /// An enum value as lists show it: the description its attribute gives (localized by a
    /// LocalizedDescription attribute), else its name in words, e.g. "Google Account"; its group
    /// is the Category attribute's, null without one.
    /// </summary>
    public class EnumViewModel<T>
    {
        public EnumViewModel(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }

        public string LocalizedDescription
        {
            get
            {
                var attribute = GetAttribute<DescriptionAttribute>();
                if (attribute != null) return attribute.Description;
                return Regex.Replace(Value.ToString(), "(?<=[a-z0-9])(?=[A-Z])", " ");
            }
        }

        public string LocalizedGroupName
        {
            get
            {
                var attribute = GetAttribute<CategoryAttribute>();
                return attribute == null ? null : attribute.Category;
            }
        }

        private TAttribute GetAttribute<TAttribute>() where TAttribute : Attribute
        {
            FieldInfo field = typeof(T).GetField(Value.ToString());
            return field == null ? null : field.GetCustomAttribute<TAttribute>();
        }
    }
}

using System;
using System.Reflection;

namespace BrameVel.BL.DataExtraction
{
    /// <summary>
    /// Gives the property a grid column shows, by its name, for the grid's item type.
    /// </summary>
    public interface IPropertyInfoRetriever
    {
        PropertyInfo RetrievePropertyInfo(string propertyName, Type itemType);
    }

    /// <summary>
    /// The item type's own public property of that name.
    /// </summary>
    public class StandardPropertyInfoRetriever : IPropertyInfoRetriever
    {
        public PropertyInfo RetrievePropertyInfo(string propertyName, Type itemType)
        {
            return itemType.GetProperty(propertyName);
        }
    }
}

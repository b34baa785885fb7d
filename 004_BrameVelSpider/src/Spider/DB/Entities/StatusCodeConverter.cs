/*
 * Changes only the conversion of an HttpStatusCode to a string, through the type-descriptor
 * conversion path; every other conversion goes to EnumConverter unchanged.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Net;

namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// Shows an HTTP status code as its number and name, e.g. "301 MovedPermanently".
    /// </summary>
    public class StatusCodeConverter : EnumConverter
    {
        public StatusCodeConverter()
            : base(typeof(HttpStatusCode))
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is HttpStatusCode)
            {
                var code = (HttpStatusCode)value;
                // Zero is not a named HttpStatusCode member, so it shows as empty text instead of
                // "0 0".
                return code == 0 ? string.Empty : string.Format(CultureInfo.InvariantCulture, "{0} {1}", (int)code, code);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

/*
 * Specializes the exception dialog for ArgumentExceptions whose message names one of a fixed set
 * of fonts, and replaces the explanation with a workaround text that names the font and a link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrameVel.Spider.Exceptions;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.FrameworkForms
{
    public class FontExceptionBox: ExceptionBox
    {
        private const string workaroundUrl = "http://stackoverflow.com/questions/1245877/font-times-new-roman-does-not-support-style-regular/1245888#1245888";

        private static readonly string[] fontNames = new string[]
        {
            "Courier New",
            "Arial",
            "Segoe UI",
            "Microsoft Sans Serif",
            "Consolas",
            "Tahoma"
        };

        public FontExceptionBox(Exception exception) : 
            base(exception)
        {
            // The exception must be non-null because its Message is read. This replaces the
            // explanation that Translate set in the base constructor. When no font matches,
            // FirstOrDefault yields null, which String.Format prints as empty.
            base.Explanation = String.Format(Strings.FontExceptionWorkaround, GetFontNames(exception.Message).FirstOrDefault(), workaroundUrl);
        }

        private static IEnumerable<string> GetFontNames(string exceptionMessage)
        {
            // Matches case-insensitively anywhere in the message and yields names in array order,
            // so a message naming Tahoma and Arial gives Arial first.
            return fontNames.Where(token => exceptionMessage.IndexOf(token, StringComparison.InvariantCultureIgnoreCase) > -1);
        }

        public static bool IsAFontException(Exception exception)
        {
            // Requires the exact type ArgumentException, so derived types such as
            // ArgumentNullException don't qualify.
            return exception != null && exception.GetType() == typeof(ArgumentException) && GetFontNames(exception.Message).Count() > 0;
        }

    }
}

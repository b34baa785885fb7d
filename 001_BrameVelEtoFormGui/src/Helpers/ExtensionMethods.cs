/*
 * Wraps Eto text drawing and measuring in extension methods that all take one shared lock, and
 * adds an opt-in, process-wide cache of measured text sizes. DrawText2 calls only serialize.
 * MeasureString2 on a Font or on a Graphics checks and fills the same cache, so a size stored by
 * one overload can be served to the other.
 */
using Eto.Drawing;
using BrameVel.WinFormGui.Controls.DataGridViewExStuff;
using System.Collections.Generic;

namespace BrameVel.EtoFormGui.Helpers
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// One lock object guards every draw and measure call below and the cache dictionary, so
        /// only one of them runs at a time across all threads.
        /// </summary>
        static object lockString = new object();
        // example of MeasureString optimization using Eto Graphics (simple version with no control-line wrapping))
        // caching is needed because performance is very bad if measures are done in cycles
        static Dictionary<string, SizeF> cache = new Dictionary<string, SizeF>();

        /// <summary>
        /// Builds the key from family name, size and text joined by underscores; for example, Arial
        /// at size 9 with "Hello" gives "Arial_9_Hello". Style and other font traits are not part
        /// of the key. Called only while the lock is held.
        /// </summary>
        private static bool CheckCache(Font font, string text, out SizeF size)
        {
            bool found = false;
            size = SizeF.Empty;
            string key = string.Format("{0}_{1}_{2}", font.FamilyName, font.Size, text);
            if (cache.ContainsKey(key))
            {
                size = cache[key];
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Must build exactly the same key as CheckCache, or stored sizes would never be found.
        /// Entries are overwritten, never removed, so the cache grows with every distinct text
        /// measured with useCache set.
        /// </summary>
        private static void AddToCache(Font font, string text, SizeF size)
        {
            string key = string.Format("{0}_{1}_{2}", font.FamilyName, font.Size, text);
            cache[key] = size;
        }

        public static void DrawText2(this Graphics graphics, Font font, Color color, float x, float y, string text)
        {
            lock (lockString)
            {
                graphics.DrawText(font, color, x, y, text);
            }
        }

        public static void DrawText2(this Graphics graphics, Font font, Color color, PointF location, string text)
        {
            lock (lockString)
            {
                graphics.DrawText(font, color, location, text);
            }
        }

        public static void DrawText2(this Graphics graphics, Font font, SolidBrush brush, float x, float y, string text)
        {
            lock (lockString)
            {
                graphics.DrawText(font, brush, x, y, text);
            }
        }

        /// <summary>
        /// Null or empty text returns SizeF.Empty at once, without measuring or touching the cache.
        /// </summary>
        public static SizeF MeasureString2(this Font font, string text, bool useCache = false, bool widthPrecision = false)
        {
            lock (lockString)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return SizeF.Empty;
                }

                SizeF size;
                // Caching is opt-in for each call; measures taken with useCache false are not
                // stored. widthPrecision asks for a fresh measure, never one cached by the other overload.
                if (useCache && !widthPrecision && CheckCache(font, text, out size))
                {
                    return size;
                }
                else
                {
                    // A fresh measure is stored whenever useCache is set, even with widthPrecision
                    // true, replacing any older entry under the same key.
                    size = font.MeasureString(text);

                    if (useCache)
                    {
                        AddToCache(font, text, size);
                    }
                    return size;
                }
            }
        }

        /// <summary>
        /// Same flow as the Font overload, but measures through the given Graphics; it reads and
        /// writes the same cache entries.
        /// </summary>
        public static SizeF MeasureString2(this Graphics graphics, Font font, string text, bool useCache = false, bool widthPrecision = false)
        {
            lock (lockString)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return SizeF.Empty;
                }

                SizeF size;
                if (useCache && !widthPrecision && CheckCache(font, text, out size))
                {
                    return size;
                }
                else
                {
                    size = graphics.MeasureString(font, text);

                    if (useCache)
                    {
                        AddToCache(font, text, size);
                    }
                    return size;
                }
            }
        }
    }
}

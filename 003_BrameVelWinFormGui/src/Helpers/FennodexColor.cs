/*
 * Holds a color as four separate int channels and converts them to and from one packed 32-bit
 * value laid out as 0xAARRGGBB. A long set of static properties produces named, fully opaque
 * colors by passing packed constants to the uint constructor, which splits them through the ARGB
 * setter. Every read of a named property builds a new instance, so changing a returned color's
 * channels never affects later reads. FennodexColorHelper bridges to System.Drawing.Color.
 * ToFennodexColor goes through the packed form, while ToColor passes the four channels
 * individually.
 */
using System.Drawing;

namespace BrameVel.WinFormGui.Helpers
{
    public class FennodexColor
    {
        /// <summary>
        /// Channels are plain mutable ints with no range check. The packed form and ToColor are
        /// faithful only when each channel lies in 0..255.
        /// </summary>
        public int A { get; set; }

        public int R { get; set; }

        public int G { get; set; }

        public int B { get; set; }

        /// <summary>
        /// Takes the channels in alpha-first order and stores them exactly as given, with no
        /// clamping.
        /// </summary>
        public FennodexColor(int a, int r, int g, int b)
        {
            this.A = a;
            this.R = r;
            this.G = g;
            this.B = b;
        }

        /// <summary>
        /// Unlike the constructor, it takes red, green and blue first and alpha last, with alpha
        /// defaulting to 0xff (255). For example, FromArgb(10, 20, 30) yields A=255, R=10, G=20,
        /// B=30.
        /// </summary>
        public static FennodexColor FromArgb(int red, int green, int blue, int alpha = 0xff)
        {
            return new FennodexColor(alpha, red, green, blue);
        }

        /// <summary>
        /// Delegates to the ARGB setter. Every named color below is built this way, so each channel
        /// comes out in 0..255.
        /// </summary>
        public FennodexColor(uint argb)
        {
            this.ARGB = argb;
        }

        public uint ARGB
        {
            get
            {
                // Shifts each channel into its byte and ORs them together. A << 24 is computed as
                // an int, so an alpha of 128 or more sets the sign bit, and in an unchecked
                // context the uint cast keeps those bits. Example: A=0x80, R=0x10, G=0x20, B=0x30
                // packs to 0x80102030. A channel above 255 or below 0 would spill into
                // neighbouring bytes.
                return ((uint)((((this.A << 0x18) | (this.R << 0x10)) | (this.G << 8)) | this.B));
            }
            set
            {
                // The long masks widen the uint before shifting. Each mask-and-shift isolates one
                // byte, so every channel ends in 0..255. Example: 0x80102030 gives A=128, R=16,
                // G=32, B=48.
                this.A = (int)((value & 0xff000000L) >> 0x18);
                this.R = (int)((value & 0xff0000L) >> 0x10);
                this.G = (int)((value & 0xff00L) >> 8);
                this.B = (int)(value & 0xffL);
            }
        }

        /// <summary>
        /// Every named color has 0xff in its top byte, so each one is fully opaque. AliceBlue
        /// unpacks to R=240, G=248, B=255.
        /// </summary>
        public static FennodexColor AliceBlue
        {
            get
            {
                return new FennodexColor(0xfff0f8ff);
            }
        }

        public static FennodexColor AntiqueWhite
        {
            get
            {
                return new FennodexColor(0xfffaebd7);
            }
        }

        /// <summary>
        /// Uses the same packed value as Cyan, 0xff00ffff, giving R=0, G=255, B=255. The two
        /// compare equal channel for channel, though every read is a separate object.
        /// </summary>
        public static FennodexColor Aqua
        {
            get
            {
                return new FennodexColor(0xff00ffff);
            }
        }

        public static FennodexColor Aquamarine
        {
            get
            {
                return new FennodexColor(0xff7fffd4);
            }
        }

        public static FennodexColor Azure
        {
            get
            {
                return new FennodexColor(0xfff0ffff);
            }
        }

        public static FennodexColor Beige
        {
            get
            {
                return new FennodexColor(0xfff5f5dc);
            }
        }

        /// <summary>
        /// R=255, G=228, B=196. It shares red and green with Moccasin and MistyRose and differs
        /// only in blue.
        /// </summary>
        public static FennodexColor Bisque
        {
            get
            {
                return new FennodexColor(0xffffe4c4);
            }
        }

        /// <summary>
        /// All colour channels are 0 with alpha 255. This is opaque black, unlike a zero packed
        /// value, which would also be fully transparent.
        /// </summary>
        public static FennodexColor Black
        {
            get
            {
                return new FennodexColor(0xff000000);
            }
        }

        public static FennodexColor BlanchedAlmond
        {
            get
            {
                return new FennodexColor(0xffffebcd);
            }
        }

        /// <summary>
        /// Only the lowest byte is set besides alpha: B=255.
        /// </summary>
        public static FennodexColor Blue
        {
            get
            {
                return new FennodexColor(0xff0000ff);
            }
        }

        public static FennodexColor BlueViolet
        {
            get
            {
                return new FennodexColor(0xff8a2be2);
            }
        }

        public static FennodexColor Brown
        {
            get
            {
                return new FennodexColor(0xffa52a2a);
            }
        }

        public static FennodexColor BurlyWood
        {
            get
            {
                return new FennodexColor(0xffdeb887);
            }
        }

        public static FennodexColor CadetBlue
        {
            get
            {
                return new FennodexColor(0xff5f9ea0);
            }
        }

        /// <summary>
        /// R=127, G=255, B=0. It differs from LawnGreen only slightly in red and green.
        /// </summary>
        public static FennodexColor Chartreuse
        {
            get
            {
                return new FennodexColor(0xff7fff00);
            }
        }

        public static FennodexColor Chocolate
        {
            get
            {
                return new FennodexColor(0xffd2691e);
            }
        }

        public static FennodexColor Coral
        {
            get
            {
                return new FennodexColor(0xffff7f50);
            }
        }

        public static FennodexColor CornflowerBlue
        {
            get
            {
                return new FennodexColor(0xff6495ed);
            }
        }

        public static FennodexColor Cornsilk
        {
            get
            {
                return new FennodexColor(0xfffff8dc);
            }
        }

        /// <summary>
        /// R=220, G=20, B=60.
        /// </summary>
        public static FennodexColor Crimson
        {
            get
            {
                return new FennodexColor(0xffdc143c);
            }
        }

        /// <summary>
        /// Same packed value as Aqua.
        /// </summary>
        public static FennodexColor Cyan
        {
            get
            {
                return new FennodexColor(0xff00ffff);
            }
        }

        /// <summary>
        /// B=139 only, a little brighter than Navy's blue of 128.
        /// </summary>
        public static FennodexColor DarkBlue
        {
            get
            {
                return new FennodexColor(0xff00008b);
            }
        }

        public static FennodexColor DarkCyan
        {
            get
            {
                return new FennodexColor(0xff008b8b);
            }
        }

        public static FennodexColor DarkGoldenrod
        {
            get
            {
                return new FennodexColor(0xffb8860b);
            }
        }

        /// <summary>
        /// Each colour channel is 169. That is above Gray's 128, so DarkGray is numerically lighter
        /// than Gray.
        /// </summary>
        public static FennodexColor DarkGray
        {
            get
            {
                return new FennodexColor(0xffa9a9a9);
            }
        }

        /// <summary>
        /// G=100 only, darker than Green's 128.
        /// </summary>
        public static FennodexColor DarkGreen
        {
            get
            {
                return new FennodexColor(0xff006400);
            }
        }

        public static FennodexColor DarkKhaki
        {
            get
            {
                return new FennodexColor(0xffbdb76b);
            }
        }

        public static FennodexColor DarkMagenta
        {
            get
            {
                return new FennodexColor(0xff8b008b);
            }
        }

        public static FennodexColor DarkOliveGreen
        {
            get
            {
                return new FennodexColor(0xff556b2f);
            }
        }

        public static FennodexColor DarkOrange
        {
            get
            {
                return new FennodexColor(0xffff8c00);
            }
        }

        public static FennodexColor DarkOrchid
        {
            get
            {
                return new FennodexColor(0xff9932cc);
            }
        }

        /// <summary>
        /// R=139 only. It mirrors DarkBlue and DarkRed's pattern with the value in the red byte.
        /// </summary>
        public static FennodexColor DarkRed
        {
            get
            {
                return new FennodexColor(0xff8b0000);
            }
        }

        public static FennodexColor DarkSalmon
        {
            get
            {
                return new FennodexColor(0xffe9967a);
            }
        }

        public static FennodexColor DarkSeaGreen
        {
            get
            {
                return new FennodexColor(0xff8fbc8f);
            }
        }

        public static FennodexColor DarkSlateBlue
        {
            get
            {
                return new FennodexColor(0xff483d8b);
            }
        }

        /// <summary>
        /// R=47, G=79, B=79.
        /// </summary>
        public static FennodexColor DarkSlateGray
        {
            get
            {
                return new FennodexColor(0xff2f4f4f);
            }
        }

        public static FennodexColor DarkTurquoise
        {
            get
            {
                return new FennodexColor(0xff00ced1);
            }
        }

        public static FennodexColor DarkViolet
        {
            get
            {
                return new FennodexColor(0xff9400d3);
            }
        }

        public static FennodexColor DeepPink
        {
            get
            {
                return new FennodexColor(0xffff1493);
            }
        }

        public static FennodexColor DeepSkyBlue
        {
            get
            {
                return new FennodexColor(0xff00bfff);
            }
        }

        /// <summary>
        /// Each colour channel is 105, the darkest of the neutral greys here.
        /// </summary>
        public static FennodexColor DimGray
        {
            get
            {
                return new FennodexColor(0xff696969);
            }
        }

        /// <summary>
        /// R=30, G=144, B=255.
        /// </summary>
        public static FennodexColor DodgerBlue
        {
            get
            {
                return new FennodexColor(0xff1e90ff);
            }
        }

        public static FennodexColor Firebrick
        {
            get
            {
                return new FennodexColor(0xffb22222);
            }
        }

        public static FennodexColor FloralWhite
        {
            get
            {
                return new FennodexColor(0xfffffaf0);
            }
        }

        public static FennodexColor ForestGreen
        {
            get
            {
                return new FennodexColor(0xff228b22);
            }
        }

        /// <summary>
        /// Same packed value as Magenta: R=255, G=0, B=255.
        /// </summary>
        public static FennodexColor Fuchsia
        {
            get
            {
                return new FennodexColor(0xffff00ff);
            }
        }

        /// <summary>
        /// Each colour channel is 220.
        /// </summary>
        public static FennodexColor Gainsboro
        {
            get
            {
                return new FennodexColor(0xffdcdcdc);
            }
        }

        public static FennodexColor GhostWhite
        {
            get
            {
                return new FennodexColor(0xfff8f8ff);
            }
        }

        /// <summary>
        /// R=255, G=215, B=0.
        /// </summary>
        public static FennodexColor Gold
        {
            get
            {
                return new FennodexColor(0xffffd700);
            }
        }

        public static FennodexColor Goldenrod
        {
            get
            {
                return new FennodexColor(0xffdaa520);
            }
        }

        /// <summary>
        /// Each colour channel is 128.
        /// </summary>
        public static FennodexColor Gray
        {
            get
            {
                return new FennodexColor(0xff808080);
            }
        }

        /// <summary>
        /// G=128 only, half intensity. Full-intensity green is Lime, with G=255.
        /// </summary>
        public static FennodexColor Green
        {
            get
            {
                return new FennodexColor(0xff008000);
            }
        }

        public static FennodexColor GreenYellow
        {
            get
            {
                return new FennodexColor(0xffadff2f);
            }
        }

        public static FennodexColor Honeydew
        {
            get
            {
                return new FennodexColor(0xfff0fff0);
            }
        }

        public static FennodexColor HotPink
        {
            get
            {
                return new FennodexColor(0xffff69b4);
            }
        }

        public static FennodexColor IndianRed
        {
            get
            {
                return new FennodexColor(0xffcd5c5c);
            }
        }

        /// <summary>
        /// R=75, G=0, B=130.
        /// </summary>
        public static FennodexColor Indigo
        {
            get
            {
                return new FennodexColor(0xff4b0082);
            }
        }

        public static FennodexColor Ivory
        {
            get
            {
                return new FennodexColor(0xfffffff0);
            }
        }

        /// <summary>
        /// R=240, G=230, B=140.
        /// </summary>
        public static FennodexColor Khaki
        {
            get
            {
                return new FennodexColor(0xfff0e68c);
            }
        }

        public static FennodexColor Lavender
        {
            get
            {
                return new FennodexColor(0xffe6e6fa);
            }
        }

        public static FennodexColor LavenderBlush
        {
            get
            {
                return new FennodexColor(0xfffff0f5);
            }
        }

        /// <summary>
        /// R=124, G=252, B=0.
        /// </summary>
        public static FennodexColor LawnGreen
        {
            get
            {
                return new FennodexColor(0xff7cfc00);
            }
        }

        public static FennodexColor LemonChiffon
        {
            get
            {
                return new FennodexColor(0xfffffacd);
            }
        }

        public static FennodexColor LightBlue
        {
            get
            {
                return new FennodexColor(0xffadd8e6);
            }
        }

        public static FennodexColor LightCoral
        {
            get
            {
                return new FennodexColor(0xfff08080);
            }
        }

        public static FennodexColor LightCyan
        {
            get
            {
                return new FennodexColor(0xffe0ffff);
            }
        }

        public static FennodexColor LightGoldenrodYellow
        {
            get
            {
                return new FennodexColor(0xfffafad2);
            }
        }

        /// <summary>
        /// Each colour channel is 211, between Silver's 192 and Gainsboro's 220.
        /// </summary>
        public static FennodexColor LightGray
        {
            get
            {
                return new FennodexColor(0xffd3d3d3);
            }
        }

        public static FennodexColor LightGreen
        {
            get
            {
                return new FennodexColor(0xff90ee90);
            }
        }

        /// <summary>
        /// R=255, G=182, B=193. Both green and blue are lower than Pink's, so it is numerically
        /// darker than Pink.
        /// </summary>
        public static FennodexColor LightPink
        {
            get
            {
                return new FennodexColor(0xffffb6c1);
            }
        }

        public static FennodexColor LightSalmon
        {
            get
            {
                return new FennodexColor(0xffffa07a);
            }
        }

        public static FennodexColor LightSeaGreen
        {
            get
            {
                return new FennodexColor(0xff20b2aa);
            }
        }

        /// <summary>
        /// R=135, G=206, B=250. It differs from SkyBlue only in the blue byte.
        /// </summary>
        public static FennodexColor LightSkyBlue
        {
            get
            {
                return new FennodexColor(0xff87cefa);
            }
        }

        public static FennodexColor LightSlateGray
        {
            get
            {
                return new FennodexColor(0xff778899);
            }
        }

        public static FennodexColor LightSteelBlue
        {
            get
            {
                return new FennodexColor(0xffb0c4de);
            }
        }

        public static FennodexColor LightYellow
        {
            get
            {
                return new FennodexColor(0xffffffe0);
            }
        }

        /// <summary>
        /// G=255 only, the full-intensity counterpart of Green.
        /// </summary>
        public static FennodexColor Lime
        {
            get
            {
                return new FennodexColor(0xff00ff00);
            }
        }

        public static FennodexColor LimeGreen
        {
            get
            {
                return new FennodexColor(0xff32cd32);
            }
        }

        public static FennodexColor Linen
        {
            get
            {
                return new FennodexColor(0xfffaf0e6);
            }
        }

        /// <summary>
        /// Same packed value as Fuchsia.
        /// </summary>
        public static FennodexColor Magenta
        {
            get
            {
                return new FennodexColor(0xffff00ff);
            }
        }

        public static FennodexColor Maroon
        {
            get
            {
                // R=128 only.
                return new FennodexColor(0xff800000);
            }
        }

        public static FennodexColor MediumAquamarine
        {
            get
            {
                return new FennodexColor(0xff66cdaa);
            }
        }

        public static FennodexColor MediumBlue
        {
            get
            {
                return new FennodexColor(0xff0000cd);
            }
        }

        public static FennodexColor MediumOrchid
        {
            get
            {
                return new FennodexColor(0xffba55d3);
            }
        }

        public static FennodexColor MediumPurple
        {
            get
            {
                return new FennodexColor(0xff9370db);
            }
        }

        /// <summary>
        /// R=60, G=179, B=113.
        /// </summary>
        public static FennodexColor MediumSeaGreen
        {
            get
            {
                return new FennodexColor(0xff3cb371);
            }
        }

        public static FennodexColor MediumSlateBlue
        {
            get
            {
                return new FennodexColor(0xff7b68ee);
            }
        }

        /// <summary>
        /// R=0, G=250, B=154.
        /// </summary>
        public static FennodexColor MediumSpringGreen
        {
            get
            {
                return new FennodexColor(0xff00fa9a);
            }
        }

        public static FennodexColor MediumTurquoise
        {
            get
            {
                return new FennodexColor(0xff48d1cc);
            }
        }

        public static FennodexColor MediumVioletRed
        {
            get
            {
                return new FennodexColor(0xffc71585);
            }
        }

        /// <summary>
        /// R=25, G=25, B=112.
        /// </summary>
        public static FennodexColor MidnightBlue
        {
            get
            {
                return new FennodexColor(0xff191970);
            }
        }

        public static FennodexColor MintCream
        {
            get
            {
                return new FennodexColor(0xfff5fffa);
            }
        }

        /// <summary>
        /// R=255, G=228, B=225.
        /// </summary>
        public static FennodexColor MistyRose
        {
            get
            {
                return new FennodexColor(0xffffe4e1);
            }
        }

        /// <summary>
        /// R=255, G=228, B=181.
        /// </summary>
        public static FennodexColor Moccasin
        {
            get
            {
                return new FennodexColor(0xffffe4b5);
            }
        }

        public static FennodexColor NavajoWhite
        {
            get
            {
                return new FennodexColor(0xffffdead);
            }
        }

        /// <summary>
        /// B=128 only.
        /// </summary>
        public static FennodexColor Navy
        {
            get
            {
                return new FennodexColor(0xff000080);
            }
        }

        public static FennodexColor OldLace
        {
            get
            {
                return new FennodexColor(0xfffdf5e6);
            }
        }

        /// <summary>
        /// R=128, G=128, B=0.
        /// </summary>
        public static FennodexColor Olive
        {
            get
            {
                return new FennodexColor(0xff808000);
            }
        }

        public static FennodexColor OliveDrab
        {
            get
            {
                return new FennodexColor(0xff6b8e23);
            }
        }

        /// <summary>
        /// R=255, G=165, B=0.
        /// </summary>
        public static FennodexColor Orange
        {
            get
            {
                return new FennodexColor(0xffffa500);
            }
        }

        /// <summary>
        /// R=255, G=69, B=0.
        /// </summary>
        public static FennodexColor OrangeRed
        {
            get
            {
                return new FennodexColor(0xffff4500);
            }
        }

        /// <summary>
        /// R=218, G=112, B=214.
        /// </summary>
        public static FennodexColor Orchid
        {
            get
            {
                return new FennodexColor(0xffda70d6);
            }
        }

        public static FennodexColor PaleGoldenrod
        {
            get
            {
                return new FennodexColor(0xffeee8aa);
            }
        }

        public static FennodexColor PaleGreen
        {
            get
            {
                return new FennodexColor(0xff98fb98);
            }
        }

        /// <summary>
        /// R=175, G=238, B=238.
        /// </summary>
        public static FennodexColor PaleTurquoise
        {
            get
            {
                return new FennodexColor(0xffafeeee);
            }
        }

        public static FennodexColor PaleVioletRed
        {
            get
            {
                return new FennodexColor(0xffdb7093);
            }
        }

        public static FennodexColor PapayaWhip
        {
            get
            {
                return new FennodexColor(0xffffefd5);
            }
        }

        public static FennodexColor PeachPuff
        {
            get
            {
                return new FennodexColor(0xffffdab9);
            }
        }

        /// <summary>
        /// R=205, G=133, B=63.
        /// </summary>
        public static FennodexColor Peru
        {
            get
            {
                return new FennodexColor(0xffcd853f);
            }
        }

        /// <summary>
        /// R=255, G=192, B=203.
        /// </summary>
        public static FennodexColor Pink
        {
            get
            {
                return new FennodexColor(0xffffc0cb);
            }
        }

        public static FennodexColor Plum
        {
            get
            {
                return new FennodexColor(0xffdda0dd);
            }
        }

        public static FennodexColor PowderBlue
        {
            get
            {
                return new FennodexColor(0xffb0e0e6);
            }
        }

        /// <summary>
        /// R=128, G=0, B=128.
        /// </summary>
        public static FennodexColor Purple
        {
            get
            {
                return new FennodexColor(0xff800080);
            }
        }

        /// <summary>
        /// R=255 only.
        /// </summary>
        public static FennodexColor Red
        {
            get
            {
                return new FennodexColor(0xffff0000);
            }
        }

        public static FennodexColor RosyBrown
        {
            get
            {
                return new FennodexColor(0xffbc8f8f);
            }
        }

        public static FennodexColor RoyalBlue
        {
            get
            {
                return new FennodexColor(0xff4169e1);
            }
        }

        /// <summary>
        /// R=139, G=69, B=19.
        /// </summary>
        public static FennodexColor SaddleBrown
        {
            get
            {
                return new FennodexColor(0xff8b4513);
            }
        }

        public static FennodexColor Salmon
        {
            get
            {
                return new FennodexColor(0xfffa8072);
            }
        }

        public static FennodexColor SandyBrown
        {
            get
            {
                return new FennodexColor(0xfff4a460);
            }
        }

        public static FennodexColor SeaGreen
        {
            get
            {
                return new FennodexColor(0xff2e8b57);
            }
        }

        public static FennodexColor SeaShell
        {
            get
            {
                return new FennodexColor(0xfffff5ee);
            }
        }

        public static FennodexColor Sienna
        {
            get
            {
                return new FennodexColor(0xffa0522d);
            }
        }

        /// <summary>
        /// Each colour channel is 192.
        /// </summary>
        public static FennodexColor Silver
        {
            get
            {
                return new FennodexColor(0xffc0c0c0);
            }
        }

        /// <summary>
        /// R=135, G=206, B=235.
        /// </summary>
        public static FennodexColor SkyBlue
        {
            get
            {
                return new FennodexColor(0xff87ceeb);
            }
        }

        public static FennodexColor SlateBlue
        {
            get
            {
                return new FennodexColor(0xff6a5acd);
            }
        }

        public static FennodexColor SlateGray
        {
            get
            {
                return new FennodexColor(0xff708090);
            }
        }

        /// <summary>
        /// R=255, G=250, B=250.
        /// </summary>
        public static FennodexColor Snow
        {
            get
            {
                return new FennodexColor(0xfffffafa);
            }
        }

        /// <summary>
        /// R=0, G=255, B=127.
        /// </summary>
        public static FennodexColor SpringGreen
        {
            get
            {
                return new FennodexColor(0xff00ff7f);
            }
        }

        /// <summary>
        /// R=70, G=130, B=180.
        /// </summary>
        public static FennodexColor SteelBlue
        {
            get
            {
                return new FennodexColor(0xff4682b4);
            }
        }

        public static FennodexColor Tan
        {
            get
            {
                return new FennodexColor(0xffd2b48c);
            }
        }

        /// <summary>
        /// R=0, G=128, B=128.
        /// </summary>
        public static FennodexColor Teal
        {
            get
            {
                return new FennodexColor(0xff008080);
            }
        }

        public static FennodexColor Thistle
        {
            get
            {
                return new FennodexColor(0xffd8bfd8);
            }
        }

        /// <summary>
        /// R=255, G=99, B=71.
        /// </summary>
        public static FennodexColor Tomato
        {
            get
            {
                return new FennodexColor(0xffff6347);
            }
        }

        /// <summary>
        /// R=64, G=224, B=208.
        /// </summary>
        public static FennodexColor Turquoise
        {
            get
            {
                return new FennodexColor(0xff40e0d0);
            }
        }

        /// <summary>
        /// R=238, G=130, B=238.
        /// </summary>
        public static FennodexColor Violet
        {
            get
            {
                return new FennodexColor(0xffee82ee);
            }
        }

        public static FennodexColor Wheat
        {
            get
            {
                return new FennodexColor(0xfff5deb3);
            }
        }

        public static FennodexColor White
        {
            get
            {
                // uint.MaxValue is 0xffffffff, so all four channels are 255. The value is the same
                // as a hex literal would give.
                return new FennodexColor(uint.MaxValue);
            }
        }

        public static FennodexColor WhiteSmoke
        {
            get
            {
                // Each colour channel is 245.
                return new FennodexColor(0xfff5f5f5);
            }
        }

        public static FennodexColor Yellow
        {
            get
            {
                // R=255, G=255, B=0.
                return new FennodexColor(0xffffff00);
            }
        }

        public static FennodexColor YellowGreen
        {
            get
            {
                // R=154, G=205, B=50.
                return new FennodexColor(0xff9acd32);
            }
        }
    }

    /// <summary>
    /// Helper for converting between FennodexColor and System.Drawing.Color
    /// </summary>
    public static class FennodexColorHelper
    {
        /// <summary>
        /// Converts System.Drawing.Color in FennodexColor
        /// </summary>
        public static FennodexColor ToFennodexColor(this Color color)
        {
            // ToArgb returns the packed value as a signed int, and the uint cast keeps its bits.
            // Opaque colors, which are negative as ints, therefore arrive intact. Because the
            // setter yields channels in 0..255, passing the result to ToColor cannot go out of
            // range.
            return new FennodexColor((uint)color.ToArgb());
        }

        /// <summary>
        /// Converts FennodexColor in System.Drawing.Color
        /// </summary>
        public static Color ToColor(this FennodexColor color)
        {
            // Color.FromArgb throws ArgumentException when any channel lies outside 0..255, so a
            // FennodexColor built from unchecked ints can fail here.
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}

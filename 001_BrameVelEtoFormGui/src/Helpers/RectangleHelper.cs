using System;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.Helpers
{
    public class RectangleHelper
    {
        /// <summary>
        /// Calcola il rettangolo di visualizzazione dell'immagine calcolando in che punto (x, y) dovrà essere visualizzata l'immagine
        /// </summary>
        public static RectangleF GetDisplayRectangleActualSize(RectangleF imageRect, RectangleF canvasRect)
        {
            // An image larger than the canvas on an axis is pinned to 0 on that axis rather than
            // centred, and keeps its size.
            var x = imageRect.Width < canvasRect.Width ? (canvasRect.Width - imageRect.Width) /2 : 0;
            var y = imageRect.Height < canvasRect.Height ? (canvasRect.Height - imageRect.Height) /2 : 0;

            var ret = new RectangleF(x, y, imageRect.Width, imageRect.Height);
            return ret;
        }

        /// <summary>
        /// Calcola il rettangolo di visualizzazione dell'immagine calcolando in che punto (x, y) dovrà essere visualizzata l'immagine
        /// </summary>
        /// <param name="fitIfSmaller">se true l'immagine sarà sempre trasformata per stare nello schermo, altrimenti solo se è più grande
        /// Quindi se true la risoluzione non sarà piu identica a quella dell'immagine.</param>
        public static RectangleF GetDisplayRectangle(RectangleF imageRect, RectangleF canvasRect, bool fitIfSmaller = false)
        {
            //caso in cui l'immagine è piccola e va mantenuta a risoluzione originale
            if (!fitIfSmaller && imageRect.Width <= canvasRect.Width && imageRect.Height <= canvasRect.Height)
            {
                return new RectangleF((canvasRect.Width - imageRect.Width) / 2, (canvasRect.Height - imageRect.Height) / 2,
                    imageRect.Width, imageRect.Height);
            }

            // Despite the names, scaleX and scaleY are aspect ratios (width/height) of the image
            // and the canvas; a zero height gives Infinity or NaN.
            float scaleX = imageRect.Width / imageRect.Height;
            float scaleY = canvasRect.Width / canvasRect.Height;

            float x, w, y, h;
            // A wider image fits the width, e.g. image 200x100 (2.0) on canvas 100x100 (1.0) gives
            // y = (100 - 50) / 2 = 25 and size 100x50.
            if (scaleX >= scaleY)
            { x = 0; y = ((canvasRect.Height - canvasRect.Width / scaleX) / 2); w = canvasRect.Width; h = canvasRect.Height - y * 2; }
            else
            { y = 0; x = ((canvasRect.Width - canvasRect.Height * scaleX) / 2); w = canvasRect.Width - x * 2; h = canvasRect.Height; }

            // X and Y are offsets inside the canvas; the canvas's own position is not added.
            return new RectangleF(x, y, w, h);
        }

        public static Rectangle RectF2Rect(RectangleF rectF)
        {
            // Each value is rounded separately, so the right edge can be off by one pixel from
            // rounding X + Width.
            return new Rectangle((int)Math.Round(rectF.X), (int)Math.Round(rectF.Y),
                (int)Math.Round(rectF.Width), (int)Math.Round(rectF.Height));
        }
    }
}

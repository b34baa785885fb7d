/*
 * A RichTextArea that keeps a list of lines. Assigning Lines replaces that list and redraws the
 * text as the lines joined with the platform newline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;

namespace BrameVel.EtoFormGui.Controls
{
    public class CustomTextArea : RichTextArea
    {
        private List<string> lines = new List<string>();

        public CustomTextArea() : base()
        {
        }

        public List<string> Lines
        {
            get { return lines; }
            set
            { 
                // The input is copied first, so assigning the list back to itself survives the
                // Clear.
                List<string> copy = new List<string>();
                copy.AddRange(value);
                lines.Clear();
                lines.AddRange(copy);
                base.Text = null;
                string text = string.Join(Environment.NewLine, value);
                base.Append(text, true);
            }
        }
    }
}

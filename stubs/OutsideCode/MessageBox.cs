// Stands in for System.Windows.Forms.MessageBox (Windows Forms cannot load in the .NET runtime
// MonoGame runs on): the text goes to standard error instead of a dialog.
using System;

namespace System.Windows.Forms
{
    public static class MessageBox
    {
        /// <summary>Writes the text to standard error; returns at once.</summary>
        public static void Show(string text)
        {
            Console.Error.WriteLine(text);
        }
    }
}

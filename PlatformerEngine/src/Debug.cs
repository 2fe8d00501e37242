using System.Windows.Forms;
namespace PlatformerEngine
{
    /// <summary>
    /// Shows text in a blocking Windows Forms dialog, which pauses the game loop until it is
    /// closed.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Display a MessageBox with any information 
        /// </summary>
        /// <param name="text">The text to display</param>
        public static void Show(string text)
        {
            MessageBox.Show(text);
        }
    }
}

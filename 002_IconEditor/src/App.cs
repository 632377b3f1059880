using System;
using System.Windows;

namespace IconEditor
{
    /// <summary>
    /// Starts the editor: one window whose content is the Page.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            new App().Run(new Window { Title = "Icon Editor", Content = new Page(), Width = 900, Height = 480 });
        }
    }
}

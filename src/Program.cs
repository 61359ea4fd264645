using System;
using System.Windows;

/// <summary>
/// Starts the uninstall dialog for the app's install folder, given as the first argument.
/// </summary>
class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        new Application().Run(new UninstallWindow(args[0]));
    }
}

using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// The app as installed in its folder; StopApp frees its files before the uninstaller runs.
/// </summary>
static class Install
{
    public static void StopApp(string dir)
    {
        // Matched by where the executable lies, so the app's helper processes go too, whatever their names.
        var root = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        foreach (var process in Process.GetProcesses())
        {
            try
            {
                if (process.MainModule.FileName.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
            // A process that can't be read or ended, or has already gone, is passed over.
            catch (Exception) { }
            finally { process.Dispose(); }
        }
    }
}

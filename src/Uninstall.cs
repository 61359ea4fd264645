using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

/// <summary>
/// Runs the app's own uninstaller from its folder, removes what it leaves, and this program after it.
/// </summary>
static class Uninstall
{
    public static int Run(string dir, string flags)
    {
        // The uninstaller is named after the app, so it is found by its pattern.
        var found = Directory.GetFiles(dir, "Uninstall *.exe");
        if (found.Length == 0) throw new FileNotFoundException("No uninstaller in " + dir);
        // _?= keeps the uninstaller in place, so the process lasts the whole run and its exit code
        // is the result; it must come last.
        using (var process = Process.Start(found[0], flags + " _?=" + dir))
        {
            process.WaitForExit();
            return process.ExitCode;
        }
    }

    public static void Finish(string dir)
    {
        // The uninstaller's own file is left behind by _?=, so the folder goes with it here.
        try { Directory.Delete(dir, true); }
        catch (Exception) { }
    }

    public static void DeleteSelfLater()
    {
        // A running executable can't delete itself, so a hidden cmd does it once this process has
        // exited; timeout waits without calling any address.
        var self = Assembly.GetExecutingAssembly().Location;
        Process.Start(new ProcessStartInfo("cmd.exe", "/c timeout /t 3 /nobreak > nul & del /f /q \"" + self + "\"")
        {
            UseShellExecute = false, CreateNoWindow = true
        });
    }
}

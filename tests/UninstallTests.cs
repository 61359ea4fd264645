/*
 * Each test works in its own temporary folder named by a new GUID. The fake uninstaller writes its
 * arguments to a file beside itself and exits 7, so one run checks both the returned code and the
 * exact command line; the StopApp test runs a copy of sleep from the folder beside the same
 * program started from /bin.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// The uninstall job as UninstallWindow.Start runs it; on Linux a shell script stands for the
/// app's uninstaller and a copy of sleep for the app.
/// </summary>
public class UninstallTests
{
    private static string Folder()
    {
        var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void RunsTheUninstallerThenRemovesTheFolder()
    {
        var dir = Folder();
        var script = Path.Combine(dir, "Uninstall Test.exe");
        File.WriteAllText(script, "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/args\"\nexit 7\n");
        // The shebang lets the file run as a shell script despite its .exe name, but only once it
        // is executable.
        File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserExecute);

        Assert.Equal(7, Uninstall.Run(dir, "/S /currentuser --delete-app-data"));
        // echo joins the arguments with spaces and ends with a newline.
        Assert.Equal("/S /currentuser --delete-app-data _?=" + dir + "\n", File.ReadAllText(Path.Combine(dir, "args")));
        Uninstall.Finish(dir);
        Assert.False(Directory.Exists(dir));
    }

    [Fact]
    public void RunThrowsWithoutAnUninstaller()
    {
        var dir = Folder();
        Assert.Throws<FileNotFoundException>(() => Uninstall.Run(dir, "/S /currentuser"));
        Directory.Delete(dir);
    }

    [Fact]
    public void StopAppEndsOnlyWhatRunsFromTheFolder()
    {
        var dir = Folder();
        var app = Path.Combine(dir, "app");
        File.Copy("/bin/sleep", app);
        var inside = Process.Start(app, "60");
        var outside = Process.Start("/bin/sleep", "60");
        try
        {
            Install.StopApp(dir);
            Assert.True(inside.HasExited);
            Assert.False(outside.HasExited);
        }
        finally
        {
            outside.Kill();
            Directory.Delete(dir, true);
        }
    }
}

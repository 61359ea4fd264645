/*
 * Shows a confirmation dialog for removing the app, runs the removal on a background thread, then
 * rebuilds the footer to report the result. The constructor builds the layout and wires keys, and
 * both the Uninstall button and the Return key call Start. Start sets the shared busy flag to lock
 * input, calls Install.StopApp, runs the uninstaller with flags taken from the checkbox, and posts
 * Done back to the dispatcher. Done clears busy, hides the option and, on success, closes the
 * window after four seconds. Every close raises Closed, which calls Uninstall.DeleteSelfLater.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

class UninstallWindow
{
    private readonly Window win;
    /// <summary>
    /// Lets an UninstallWindow be passed wherever a Window is expected by handing out the wrapped
    /// window.
    /// </summary>
    public static implicit operator Window(UninstallWindow u) { return u.win; }
    private readonly string dir;
    private readonly TextBlock title;
    private readonly TextBlock body;
    private readonly StackPanel actions;
    private readonly Grid footer;
    private readonly FrameworkElement option;
    /// <summary>
    /// Assigned inside Checkbox, so it stays null until the constructor reaches the option line;
    /// the KeyDown handler calls it, and it is registered only after that assignment.
    /// </summary>
    private Action toggle;
    private bool deleteData;
    /// <summary>
    /// True from Start until Done runs; while set, it blocks Escape, Return, the checkbox and a
    /// second Start.
    /// </summary>
    private bool busy;

    public UninstallWindow(string dir)
    {
        this.dir = dir;
        win = Ui.Frame(420, 300);

        var layout = new Grid { Margin = new Thickness(32, 30, 28, 26) };
        layout.RowDefinitions.Add(new RowDefinition());
        layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        var content = new StackPanel();
        content.Children.Add(new Image
        {
            Source = Ui.Image("icon.png"), Width = 44, Height = 44,
            HorizontalAlignment = HorizontalAlignment.Left
        });
        title = Ui.Text(Localizer.Pick("卸载 Evveto Transcribe", "Uninstall Evveto Transcribe"), 17, Ui.Ink, FontWeights.SemiBold);
        title.Margin = new Thickness(0, 18, 0, 6);
        content.Children.Add(title);
        body = Ui.Text(Localizer.Pick("录音和转写保存在你的账户里，卸载不会删除它们。",
                           "Your recordings and transcripts live in your account, so uninstalling won't delete them."),
                       13, Ui.Muted, FontWeights.Normal);
        content.Children.Add(body);

        option = Checkbox(Localizer.Pick("同时删除这台电脑上的登录状态和设置",
                              "Also remove sign-in and settings from this PC"));
        option.Margin = new Thickness(0, 18, 0, 0);
        content.Children.Add(option);
        layout.Children.Add(content);

        footer = new Grid();
        Grid.SetRow(footer, 1);
        actions = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
        actions.Children.Add(Ui.Button(Localizer.Pick("取消", "Cancel"), Ui.Control, Ui.ControlHover, Ui.Ink, () => win.Close()));
        var uninstall = Ui.Button(Localizer.Pick("卸载", "Uninstall"), Ui.Danger, Ui.DangerHover, Brushes.White, Start);
        uninstall.Margin = new Thickness(8, 0, 0, 0);
        actions.Children.Add(uninstall);
        footer.Children.Add(actions);
        layout.Children.Add(footer);

        win.Content = layout;
        win.KeyDown += (s, e) =>
        {
            if (e.Key == Key.Escape && !busy) win.Close();
            // Start clears the footer, which detaches actions so its Parent becomes null, so
            // Return does nothing once a run has begun or finished.
            if (e.Key == Key.Return && !busy && actions.Parent != null) Start();
            // Done collapses the option, which ends Space toggling; during a run, toggle itself
            // returns early because busy is set.
            if (e.Key == Key.Space && option.Visibility == Visibility.Visible) toggle();
        };
        win.Closed += (s, e) => Uninstall.DeleteSelfLater();
    }

    private FrameworkElement Checkbox(string label)
    {
        var box = new Border
        {
            Width = 16, Height = 16, CornerRadius = new CornerRadius(4),
            Background = Ui.Box, VerticalAlignment = VerticalAlignment.Center
        };
        var tick = new Path
        {
            Data = Geometry.Parse("M3.5,8.2 L6.6,11.2 L12.5,5"),
            Stroke = Brushes.White, StrokeThickness = 1.8,
            StrokeStartLineCap = PenLineCap.Round,
            StrokeEndLineCap = PenLineCap.Round,
            StrokeLineJoin = PenLineJoin.Round,
            Visibility = Visibility.Hidden
        };
        box.Child = tick;

        var text = Ui.Text(label, 13, Ui.Ink, FontWeights.Normal);
        text.Margin = new Thickness(9, 0, 0, 1);
        text.VerticalAlignment = VerticalAlignment.Center;

        var row = new StackPanel
        {
            Orientation = Orientation.Horizontal, Cursor = Cursors.Hand,
            Background = Brushes.Transparent
        };
        row.Children.Add(box);
        row.Children.Add(text);
        // Marking the press handled stops it from reaching parent elements; the actual toggle
        // happens on button release.
        row.MouseLeftButtonDown += (s, e) => { e.Handled = true; };
        // Flips the flag and updates the box colour and tick together, so the visuals always match
        // deleteData.
        toggle = () =>
        {
            if (busy) return;
            deleteData = !deleteData;
            box.Background = deleteData ? Ui.Accent : Ui.Box;
            tick.Visibility = deleteData ? Visibility.Visible : Visibility.Hidden;
        };
        row.MouseLeftButtonUp += (s, e) => { e.Handled = true; toggle(); };
        return row;
    }

    private void Start()
    {
        if (busy) return;
        busy = true;
        option.IsEnabled = false;
        option.Opacity = 0.5;
        // Removes the Cancel and Uninstall buttons so the status text and progress bar take their
        // place.
        footer.Children.Clear();
        var panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Left };
        var status = Ui.Text(Localizer.Pick("正在卸载", "Uninstalling"), 13, Ui.Muted, FontWeights.Normal);
        status.Margin = new Thickness(0, 0, 0, 10);
        panel.Children.Add(status);
        var bar = new ProgressLine(356);
        panel.Children.Add(bar);
        footer.Children.Add(panel);
        bar.Set(0.15, 300);

        // With the box ticked, flags become "/S /currentuser --delete-app-data"; unticked, only
        // "/S /currentuser".
        var flags = "/S /currentuser" + (deleteData ? " --delete-app-data" : "");
        new Thread(() =>
        {
            Install.StopApp(dir);
            // WPF elements belong to the UI thread, so the worker must route every change through
            // Dispatcher.BeginInvoke.
            win.Dispatcher.BeginInvoke(new Action(() => bar.Set(0.85, 2500)));
            int code;
            try { code = Uninstall.Run(dir, flags); }
            catch (Exception) { code = -1; }
            // Finish runs only when the uninstaller returns zero.
            if (code == 0) Uninstall.Finish(dir);
            win.Dispatcher.BeginInvoke(new Action(() => Done(code, bar, status)));
        }) { IsBackground = true }.Start();
    }

    private void Done(int code, ProgressLine bar, TextBlock status)
    {
        busy = false;
        footer.Children.Clear();
        option.Visibility = Visibility.Collapsed;
        if (code == 0)
        {
            title.Text = Localizer.Pick("已卸载", "Uninstalled");
            body.Text = Localizer.Pick("Evveto Transcribe 已从这台电脑上移除。",
                            "Evveto Transcribe has been removed from this PC.");
        }
        else
        {
            title.Text = Localizer.Pick("卸载没有完成", "Uninstall didn't finish");
            body.Text = Localizer.Pick("请关闭 Evveto Transcribe 后再试一次。", "Quit Evveto Transcribe and try again.")
                      + (code > 0 ? Localizer.Pick("（错误 ", " (error ") + code + Localizer.Pick("）", ")") : "");
        }
        var done = Ui.Button(Localizer.Pick("完成", "Done"), Ui.Control, Ui.ControlHover, Ui.Ink, () => win.Close());
        done.HorizontalAlignment = HorizontalAlignment.Right;
        footer.Children.Add(done);
        if (code == 0)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(4) };
            // Stopping on the first tick makes the fade-out and close run only once.
            timer.Tick += (s, e) => { timer.Stop(); Ui.FadeOutAndClose(win); };
            timer.Start();
        }
    }
}

/*
 * Builds the dialog's parts in code: a borderless, transparent, centred window that drags from
 * anywhere, wrapping text, Border-based buttons with hover colours, images from the app's
 * resources and a fade that closes the window. Buttons handle their own presses because Frame's
 * drag handler sits on the window that holds them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

/// <summary>
/// The dialog's window, text, button, image and colours, so UninstallWindow only lays them out.
/// </summary>
static class Ui
{
    /// <summary>
    /// Each brush is one static instance shared by every element that uses it.
    /// </summary>
    public static readonly Brush Ink = new SolidColorBrush(Color.FromRgb(0x1F, 0x23, 0x28));
    public static readonly Brush Muted = new SolidColorBrush(Color.FromRgb(0x6B, 0x72, 0x7C));
    public static readonly Brush Control = new SolidColorBrush(Color.FromRgb(0xEE, 0xF0, 0xF2));
    public static readonly Brush ControlHover = new SolidColorBrush(Color.FromRgb(0xE1, 0xE4, 0xE8));
    public static readonly Brush Danger = new SolidColorBrush(Color.FromRgb(0xD9, 0x3B, 0x3B));
    public static readonly Brush DangerHover = new SolidColorBrush(Color.FromRgb(0xC0, 0x2F, 0x2F));
    /// <summary>
    /// Box is ProgressLine's track and Accent its fill.
    /// </summary>
    public static readonly Brush Box = new SolidColorBrush(Color.FromRgb(0xDD, 0xE1, 0xE6));
    public static readonly Brush Accent = new SolidColorBrush(Color.FromRgb(0x2F, 0x6F, 0xEB));

    public static Window Frame(double width, double height)
    {
        // AllowsTransparency needs WindowStyle None, and lets FadeOutAndClose fade the window.
        var win = new Window
        {
            Width = width, Height = height, WindowStyle = WindowStyle.None,
            AllowsTransparency = true, Background = Brushes.White,
            ResizeMode = ResizeMode.NoResize,
            WindowStartupLocation = WindowStartupLocation.CenterScreen
        };
        // With no title bar, a press anywhere moves the window.
        win.MouseLeftButtonDown += (s, e) => win.DragMove();
        return win;
    }

    public static ImageSource Image(string name)
    {
        return new BitmapImage(new Uri("pack://application:,,,/" + name));
    }

    public static TextBlock Text(string text, double size, Brush foreground, FontWeight weight)
    {
        return new TextBlock
        {
            Text = text, FontSize = size, Foreground = foreground, FontWeight = weight,
            TextWrapping = TextWrapping.Wrap
        };
    }

    public static FrameworkElement Button(string label, Brush background, Brush hover, Brush foreground, Action click)
    {
        // A Border, not a Button control, so hover, cursor and click come only from the handlers
        // below; it takes no keyboard focus.
        var button = new Border
        {
            Background = background, CornerRadius = new CornerRadius(6),
            Padding = new Thickness(16, 7, 16, 8), Cursor = Cursors.Hand,
            Child = Text(label, 13, foreground, FontWeights.SemiBold)
        };
        // Leaving restores the background passed in, so the two brushes alternate with the
        // pointer.
        button.MouseEnter += (s, e) => { button.Background = hover; };
        button.MouseLeave += (s, e) => { button.Background = background; };
        // Swallowing the press keeps the window's drag from eating the click, so the release runs it.
        button.MouseLeftButtonDown += (s, e) => { e.Handled = true; };
        button.MouseLeftButtonUp += (s, e) => { e.Handled = true; click(); };
        return button;
    }

    public static void FadeOutAndClose(Window win)
    {
        // With only a To of 0, the fade starts from the window's current opacity.
        var fade = new DoubleAnimation(0, TimeSpan.FromMilliseconds(250));
        // The window closes only once the opacity has reached 0.
        fade.Completed += (s, e) => win.Close();
        win.BeginAnimation(UIElement.OpacityProperty, fade);
    }
}

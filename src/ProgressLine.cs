using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

/// <summary>
/// A thin progress line: a track of the given width with a fill that Set animates.
/// </summary>
class ProgressLine : Border
{
    private readonly Border fill;

    public ProgressLine(double width)
    {
        Width = width;
        Height = 3;
        CornerRadius = new CornerRadius(1.5);
        Background = Ui.Box;
        fill = new Border
        {
            Width = 0, CornerRadius = CornerRadius, Background = Ui.Accent,
            HorizontalAlignment = HorizontalAlignment.Left
        };
        Child = fill;
    }

    public void Set(double fraction, int ms)
    {
        // With no From, the fill moves on from where it is, even when a run is still animating.
        fill.BeginAnimation(WidthProperty, new DoubleAnimation(fraction * Width, TimeSpan.FromMilliseconds(ms)));
    }
}

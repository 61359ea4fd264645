/*
 * Switches the UI culture to zh-CN, then en-US, expecting Pick to return the matching string each
 * time, and restores the earlier culture afterwards so later tests aren't affected.
 */
using System.Globalization;
using Xunit;

/// <summary>
/// The dialog's text follows the PC's UI language.
/// </summary>
public class LocalizerTests
{
    [Fact]
    public void PicksByUiCulture()
    {
        var was = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            Assert.Equal("卸载", Localizer.Pick("卸载", "Uninstall"));
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            Assert.Equal("Uninstall", Localizer.Pick("卸载", "Uninstall"));
        }
        finally { CultureInfo.CurrentUICulture = was; }
    }
}

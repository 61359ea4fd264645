using System.Globalization;

/// <summary>
/// Chooses between the Chinese and English text of each string by the PC's UI language.
/// </summary>
static class Localizer
{
    public static string Pick(string zh, string en)
    {
        return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? zh : en;
    }
}

/*
 * Returns the display text that Strings.Get gives for a numeric id.
 */
namespace PSTConverterWizard.Helper
{
    public static class LocaleHelper
    {
        public static string GetString(int id) { return Strings.Get(id); }
    }
}

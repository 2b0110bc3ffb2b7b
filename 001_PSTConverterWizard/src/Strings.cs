namespace PSTConverterWizard
{
    /// <summary>
    /// The program's own texts are hidden behind numbers and are not decoded here: every
    /// accessor answers a placeholder made from the number.
    /// </summary>
    public static class Strings
    {
        public static string Get(int id)
        {
            return "[" + id + "]";
        }
    }

    public static class StringDecoder
    {
        public static string Decode(int id) { return Strings.Get(id); }
    }

    public static class A
    {
        public static class c1b279754ed15ef2983797d3fc8f27920
        {
            public static string c7de00d0b839a2daaff02bbfea3d614d2(int id) { return Strings.Get(id); }
        }
    }
}

namespace PSTConverterWizard.Helper
{
    public static class LocaleHelper
    {
        public static string GetString(int id) { return Strings.Get(id); }
    }
}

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
}

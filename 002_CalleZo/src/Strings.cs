using System.Collections.Generic;

namespace CalleZo.Portable
{
    /// <summary>
    /// Icon glyphs of the FontAwesome font (FontFactory.GetFontAwesome), by icon name.
    /// </summary>
    public static class Strings
    {
        private static readonly Dictionary<string, string> Icons = new Dictionary<string, string>
        {
            { "wifi", "\uf1eb" }
        };

        /// <summary>
        /// The glyph of the named icon, or the name itself when it is not known.
        /// </summary>
        public static string GetString(string name)
        {
            return Icons.TryGetValue(name, out var glyph) ? glyph : name;
        }
    }
}

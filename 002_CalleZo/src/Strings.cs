/*
 * Turns icon names into single FontAwesome glyph characters for text drawn in that font; a lookup
 * miss makes a wrong name show as words instead of an icon. StringConstants holds names meant for
 * GetString.
 */
using System.Collections.Generic;

namespace CalleZo
{
    /// <summary>
    /// Icon glyphs of the FontAwesome font (FontFactory.GetFontAwesome), by icon name.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Keys are compared case-sensitively, so "wifi" must be asked for in lower case; "Wifi"
        /// comes back as text.
        /// </summary>
        private static readonly Dictionary<string, string> Icons = new Dictionary<string, string>
        {
            { "AboutBussiness", "\uf0b1" },
            { "Attendance", "\uf046" },
            { "Camera", "\uf030" },
            { "Circle", "\uf0c0" },
            { "Clock", "\uf017" },
            { "Comments", "\uf086" },
            { "Company", "\uf1ad" },
            { "Download", "\uf019" },
            { "Email", "\uf0e0" },
            { "Facebook", "\uf09a" },
            { "Frown", "\uf119" },
            { "Goals", "\uf140" },
            { "GooglePlus", "\uf0d5" },
            { "Key", "\uf084" },
            { "Language", "\uf1ab" },
            { "LinkedIn", "\uf0e1" },
            { "Location", "\uf041" },
            { "Logout", "\uf08b" },
            { "Meeting", "\uf073" },
            { "Message", "\uf075" },
            { "Notification", "\uf0f3" },
            { "PencilEdit", "\uf040" },
            { "Phone", "\uf095" },
            { "Play", "\uf04b" },
            { "Position", "\uf0e8" },
            { "Professions", "\uf19d" },
            { "Send", "\uf1d8" },
            { "Sound", "\uf028" },
            { "Trophy", "\uf091" },
            { "Twitter", "\uf099" },
            { "User", "\uf007" },
            { "VisitDate", "\uf274" },
            { "Website", "\uf0ac" },
            { "WeekClose", "\uf273" },
            { "wifi", "\uf1eb" }
        };

        /// <summary>
        /// The glyph of the named icon, or the name itself when it is not known.
        /// </summary>
        public static string GetString(string name)
        {
            // A null name throws ArgumentNullException from the lookup rather than returning null.
            return Icons.TryGetValue(name, out var glyph) ? glyph : name;
        }
    }
}

// Stand-in of the framework's own resources (android.R): the ids, colours and animations the app names.
using System.Collections.Generic;
using System.Linq;

namespace Android
{
    public partial class Resource
    {
        public static class Id
        {
            public const int Home = 0x0102002c;
            public const int Content = 0x01020002;
            public const int Text1 = 0x01020014;
            public const int Message = 0x0102000b;
        }

        public static class Color
        {
            public const int White = 0x0106000b;
            public const int Black = 0x0106000c;
            public const int Transparent = 0x0106000d;
        }

        public static class Animation
        {
            public const int FadeIn = 0x010a0000;
            public const int FadeOut = 0x010a0001;
            public const int SlideInLeft = 0x010a0002;
            public const int SlideOutRight = 0x010a0003;
        }

        public static class Style
        {
            public const int ThemeHoloLightDialog = 0x0103006f;
            public const int ThemeDeviceDefaultLight = 0x0103007a;
        }

        public static class Attribute
        {
            public const int StateEnabled = 0x0101009e;
            public const int SelectableItemBackground = 0x0101030e;
        }

        public static class Layout
        {
            public const int SimpleListItem1 = 0x01090003;
        }

        static Dictionary<int, (string kind, string name)> names;

        static Dictionary<int, (string, string)> Names => names ??= typeof(Resource).GetNestedTypes()
            .SelectMany(t => t.GetFields().Select(f => (id: (int)f.GetValue(null), kind: t.Name, name: f.Name)))
            .ToDictionary(x => x.id, x => (x.kind, x.name));

        public static (string kind, string name) NameOf(int id) => Names.TryGetValue(id, out var n) ? n : ("", id.ToString());

        public static int IdOf(string kind, string name) => Names.FirstOrDefault(n => n.Value == (kind, name)).Key;

        public static int ColorValue(int id) => id switch
        {
            Color.White => unchecked((int)0xFFFFFFFF),
            Color.Black => unchecked((int)0xFF000000),
            _ => 0
        };
    }
}

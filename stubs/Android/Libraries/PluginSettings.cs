// Stand-in of the Plugin.Settings library (CrossSettings): typed values kept in the app's SharedPreferences.
using System;
using Android.Content;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null);
        bool AddOrUpdateValue<T>(string key, T value, string fileName = null);
        void Remove(string key, string fileName = null);
        void Clear(string fileName = null);
        bool Contains(string key, string fileName = null);
    }
}

namespace Plugin.Settings
{
    using Plugin.Settings.Abstractions;

    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();
    }

    class SettingsImplementation : ISettings
    {
        static ISharedPreferences Prefs(string fileName) =>
            Android.App.Application.Context.GetSharedPreferences(fileName ?? Android.App.Application.Context.PackageName + "_preferences", FileCreationMode.Private);

        public T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null)
        {
            var prefs = Prefs(fileName);
            if (!prefs.Contains(key)) return defaultValue;
            object value = defaultValue switch
            {
                bool b => prefs.GetBoolean(key, b),
                int i => prefs.GetInt(key, i),
                long l => prefs.GetLong(key, l),
                float f => prefs.GetFloat(key, f),
                _ => prefs.GetString(key, defaultValue?.ToString())
            };
            // Types other than bool, int, long and float go through the stored string and
            // Convert.ChangeType, so one that Convert cannot make from a string, such as Guid,
            // throws here, while Plugin.Settings reads Guid values.
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public bool AddOrUpdateValue<T>(string key, T value, string fileName = null)
        {
            var editor = Prefs(fileName).Edit();
            switch (value)
            {
                case bool b: editor.PutBoolean(key, b); break;
                case int i: editor.PutInt(key, i); break;
                case long l: editor.PutLong(key, l); break;
                case float f: editor.PutFloat(key, f); break;
                default: editor.PutString(key, value?.ToString()); break;
            }
            return editor.Commit();
        }

        public void Remove(string key, string fileName = null) => Prefs(fileName).Edit().Remove(key).Commit();
        public void Clear(string fileName = null) => Prefs(fileName).Edit().Clear().Commit();
        public bool Contains(string key, string fileName = null) => Prefs(fileName).Contains(key);
    }
}

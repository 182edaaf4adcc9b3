// Stand-in for the Xam.Plugins.Settings package (Plugin.Settings), which no registry here serves.
// Only the members that 001 Settings.cs calls: a string key/value store kept in a file, so that a
// value survives a restart. The file is $RENVOVIO_SETTINGS_FILE, else settings.json in the user's
// local application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static ISettings current;

        public static ISettings Current => current ??= new FileSettings(Environment.GetEnvironmentVariable("RENVOVIO_SETTINGS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "RenvoVio.X", "settings.json"));
    }

    class FileSettings : ISettings
    {
        readonly string path;
        readonly object gate = new object();

        public FileSettings(string path) => this.path = path;

        Dictionary<string, string> Load() => File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (gate)
                return Load().TryGetValue(key, out var value) && value != null ? value : defaultValue;
        }

        public bool AddOrUpdateValue(string key, string value)
        {
            lock (gate)
            {
                var values = Load();
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.WriteAllText(path, JsonSerializer.Serialize(values));
                return true;
            }
        }
    }
}

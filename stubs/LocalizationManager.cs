// Stand-in for Assets.SimpleLocalization's LocalizationManager (outside code that no registry
// serves): reads the game's table Resources/<path>.csv (a header "Key,<language>,...", then a key and
// its texts on each line) and looks keys up in the current language.
using System;
using System.Collections.Generic;
using System.IO;

namespace Assets.SimpleLocalization
{
    public static class LocalizationManager
    {
        static readonly Dictionary<string, Dictionary<string, string>> dictionary = new Dictionary<string, Dictionary<string, string>>();

        public static string Language { get; set; }

        public static void Read(string path = "Localization")
        {
            var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".csv"));
            var languages = lines[0].Split(',');
            dictionary.Clear();
            for (int i = 1; i < languages.Length; i++)
                dictionary[languages[i]] = new Dictionary<string, string>();
            for (int line = 1; line < lines.Length; line++)
            {
                var cells = lines[line].Split(',');
                for (int i = 1; i < languages.Length && cells.Length > 1; i++)
                    dictionary[languages[i]][cells[0]] = cells[i];
            }
        }

        public static string Localize(string localizationKey)
        {
            if (Language == null || !dictionary.TryGetValue(Language, out var texts) || !texts.TryGetValue(localizationKey, out var text))
                throw new KeyNotFoundException("Translation not found: " + localizationKey + " (" + Language + ")");
            return text;
        }
    }
}

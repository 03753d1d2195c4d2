using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Windows.Forms;

namespace VideoSegmentPlayer.Utilities
{
    /// <summary>
    /// Turns objects into JSON text and back, and writes or reads that text in a file the user
    /// picks. Public fields travel as well as properties.
    /// </summary>
    public static class JsonStringSerializer
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string SerializedToString(object value)
        {
            return JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), Options);
        }

        /// <summary>
        /// Null, empty or unreadable text gives default(T).
        /// </summary>
        public static T DeSerializeFromString<T>(string text)
        {
            if (string.IsNullOrEmpty(text)) return default;
            try
            {
                return JsonSerializer.Deserialize<T>(text, Options);
            }
            catch (JsonException)
            {
                return default;
            }
        }

        /// <summary>
        /// textBoxMask formats the JSON text for the debug output, as "Settings in JSON: {0}".
        /// </summary>
        public static void ExportToFile(object value, string dialogFilter, string saveTitle, string textBoxMask)
        {
            var json = SerializedToString(value);
            Debug.Print(textBoxMask, json);
            using var dialog = new SaveFileDialog { Filter = dialogFilter, Title = saveTitle };
            if (dialog.ShowDialog() == DialogResult.OK) File.WriteAllText(dialog.FileName, json);
        }

        /// <summary>
        /// Cancelling the dialog, or a file whose text is unreadable, gives default(T).
        /// </summary>
        public static T ImportFromFile<T>(string dialogFilter, string title, string textBoxMask)
        {
            using var dialog = new OpenFileDialog { Filter = dialogFilter, Title = title };
            if (dialog.ShowDialog() != DialogResult.OK) return default;
            var json = File.ReadAllText(dialog.FileName);
            Debug.Print(textBoxMask, json);
            return DeSerializeFromString<T>(json);
        }
    }
}

// Stand-in for Xamarin.Essentials.SecureStorage (the served package throws off the device): keys and
// values kept in a file in the app's data folder (the Personal folder, as on the device).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly object _fileLock = new object();

        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "xamarin.essentials.securestorage");

        /// <summary>
        /// The value stored under the key, or null.
        /// </summary>
        public static Task<string> GetAsync(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            lock (_fileLock)
            {
                Read().TryGetValue(key, out string value);
                return Task.FromResult(value);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            lock (_fileLock)
            {
                Dictionary<string, string> values = Read();
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllLines(FilePath, values.Select(v => Encode(v.Key) + " " + Encode(v.Value)));
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// One entry a line: key and value, each in base64.
        /// </summary>
        private static Dictionary<string, string> Read()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string[] entry in File.ReadAllLines(FilePath).Select(l => l.Split(' ')).Where(e => e.Length == 2))
                {
                    values[Decode(entry[0])] = Decode(entry[1]);
                }
            }
            return values;
        }

        private static string Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        private static string Decode(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}

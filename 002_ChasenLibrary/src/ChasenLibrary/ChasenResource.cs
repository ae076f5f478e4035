/*
 * Gives the ChaSen part-of-speech list built into this assembly as one UTF-8 string, one entry per
 * line.
 */
using System.IO;
using System.Text;

namespace ChasenLibrary
{
    /// <summary>
    /// ChasenLibrary に埋め込んだリソース
    /// </summary>
    internal class ChasenResource
    {
        /// <summary>
        /// ChaSen の辞書の品詞の一覧（一行に一つ、"名詞-固有名詞-人名-姓" のように '-' で区切る）
        /// </summary>
        internal static string HinsiTextFile
        {
            get
            {
                // Each get opens the embedded stream anew and reads it to the end, so callers
                // should keep the result; a name that doesn't match gives a null stream and
                // StreamReader throws.
                using (Stream stream = typeof(ChasenResource).Assembly.GetManifestResourceStream("ChasenLibrary.HinsiTextFile.txt"))
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}

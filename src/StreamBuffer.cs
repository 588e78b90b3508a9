/*
 * Reads a stream to its end into a byte array for the resource loaders; the static fields start as
 * extreme marks, null streams and a lock object.
 */
namespace App.Singletons
{
    using System.IO;

    internal sealed class StreamBuffer
    {
        private static MemoryStream primaryStream;
        private static MemoryStream secondaryStream;
        private static object syncRoot;
        private static int lowMark;
        private static int highMark;

        static StreamBuffer()
        {
            lowMark = int.MaxValue;
            highMark = int.MinValue;
            primaryStream = null;
            secondaryStream = null;
            syncRoot = new object();
        }

        internal static byte[] ReadAllBytes(Stream stream)
        {
            MemoryStream buffer = new MemoryStream();
            // Copying starts at the stream's current position.
            stream.CopyTo(buffer);
            return buffer.ToArray();
        }
    }
}

namespace App.Singletons
{
    using System.IO;
    using System.Reflection;

    internal sealed class ResourceBytes
    {
        internal static readonly byte[] payloadBytes;

        static ResourceBytes()
        {
            if (payloadBytes == null)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // The resource's name is the assembly name twice over: an assembly named X looks
                // for XX.
                Stream stream = assembly.GetManifestResourceStream(string.Concat(assembly.GetName().Name, assembly.GetName().Name));
                payloadBytes = StreamBuffer.ReadAllBytes(stream);
            }
        }

        // at the offset: one byte, the length in bytes of the UTF-16 text that follows it
        internal static string GetString(int offset)
        {
            // A length byte of 10 gives 5 UTF-16 characters from offset + 1; one byte caps a text
            // at 127 characters.
            return System.Text.Encoding.Unicode.GetString(payloadBytes, offset + 1, payloadBytes[offset]);
        }
    }
}

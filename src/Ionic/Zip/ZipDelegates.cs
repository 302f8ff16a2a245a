/*
 * Declares delegates for per-entry stream callbacks that open, write or close a stream, and one
 * that picks a compression level per file.
 */
using System.IO;

namespace Ionic.Zip
{
    public delegate void CloseDelegate(string entryName, Stream stream);

    public delegate Stream OpenDelegate(string entryName);

    public delegate Ionic.Zlib.CompressionLevel SetCompressionCallback(string localFileName, string fileNameInArchive);

    public delegate void WriteDelegate(string entryName, Stream stream);
}

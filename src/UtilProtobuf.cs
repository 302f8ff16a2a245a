/*
 * Turns objects into gzip-compressed protobuf bytes and back. Serialize writes protobuf-net output
 * to a memory stream, copies the written bytes and gzips them. Deserialize inflates first and then
 * parses, so it only reads data produced in that same gzip-then-protobuf layout.
 */
using System;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.GZip;
using ProtoBuf;

public class UtilProtobuf
{
    public static byte[] Serialize<T>(T obj)
    {
        byte[] data;
        using (MemoryStream ms = new MemoryStream())
        {
            Serializer.Serialize<T>(ms, obj);
            // GetBuffer returns the whole internal buffer, which can be longer than the data, so
            // only Position bytes (the count written from offset zero) are copied.
            data = new byte[ms.Position];
            Array.Copy(ms.GetBuffer(), data, data.Length);
        }
        return CompressInGzip(data);
    }

    public static T Deserialize<T>(byte[] bytes)
    {
        MemoryStream ms = new MemoryStream(DecompressFromGzip(bytes));
        T t = Serializer.Deserialize<T>(ms);
        return t;
    }

    private static byte[] CompressInGzip(byte[] bytesToCompress)
    {
        byte[] compressedBytes = null;
        MemoryStream memStream = new MemoryStream();
        GZipOutputStream gzipStream = new GZipOutputStream(memStream);
        gzipStream.Write(bytesToCompress, 0, bytesToCompress.Length);
        // Closing flushes the remaining compressed data and the gzip trailer, so it has to happen
        // before ToArray.
        gzipStream.Close();
        compressedBytes = memStream.ToArray();
        memStream.Close();
        return compressedBytes;
    }
    private static byte[] DecompressFromGzip(byte[] bytesToDecompress)
    {
        MemoryStream memStream = new MemoryStream(bytesToDecompress);
        MemoryStream toMemStream = new MemoryStream();
        using (GZipInputStream gzipStream = new GZipInputStream(memStream))
        {
            byte[] data = new byte[4096];
            // Copies through a 4096-byte scratch buffer until the gzip stream ends.
            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(gzipStream, toMemStream, data);
            return toMemStream.ToArray();
        }
    }
}

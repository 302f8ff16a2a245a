/*
 * Rebuilds a new file from an old stream and a patch made of a 32-byte header and three bzip2
 * blocks. openPatch is called four times: once for the header and once for each block. Each stream
 * it returns must be seekable, because OpenBlock seeks to the block's offset. For each 24-byte
 * control entry the loop adds diff bytes onto old bytes, copies extra bytes verbatim, then moves
 * the old position by a seek value.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.BZip2;

/// <summary>
/// Applies a binary patch in the BSDIFF40 layout: a 32-byte header ("BSDIFF40", control length,
/// diff length, new size), then bzip2 control, diff and extra blocks.
/// </summary>
public static class SELDENORDiffPatch
{
    private const int HEADER_SIZE = 32;

    /// <summary>
    /// Writes old (input) patched by the patch that openPatch opens (called once per block) to output.
    /// </summary>
    public static void Apply(Stream input, Func<Stream> openPatch, Stream output)
    {
        long controlLength, diffLength, newSize;
        using (Stream patch = openPatch())
        {
            byte[] header = ReadExactly(patch, HEADER_SIZE);
            if (System.Text.Encoding.ASCII.GetString(header, 0, 8) != "BSDIFF40")
            {
                throw new InvalidDataException("not a BSDIFF40 patch");
            }
            controlLength = ReadOffset(header, 8);
            diffLength = ReadOffset(header, 16);
            newSize = ReadOffset(header, 24);
        }

        // The old data is buffered whole because seek values can move the old position backwards.
        MemoryStream oldData = new MemoryStream();
        input.CopyTo(oldData);
        byte[] old = oldData.ToArray();

        using (Stream control = OpenBlock(openPatch, HEADER_SIZE))
        using (Stream diff = OpenBlock(openPatch, HEADER_SIZE + controlLength))
        using (Stream extra = OpenBlock(openPatch, HEADER_SIZE + controlLength + diffLength))
        {
            long newPos = 0;
            long oldPos = 0;
            while (newPos < newSize)
            {
                byte[] ctrl = ReadExactly(control, 24);
                long addLength = ReadOffset(ctrl, 0);
                long copyLength = ReadOffset(ctrl, 8);
                long seek = ReadOffset(ctrl, 16);

                // Byte addition wraps, so diff 0x10 plus old 0xF8 writes 0x08. Where the old
                // position is out of range, the diff byte is written unchanged.
                byte[] block = ReadExactly(diff, (int)addLength);
                for (int i = 0; i < block.Length; i++)
                {
                    if (oldPos + i >= 0 && oldPos + i < old.Length)
                    {
                        block[i] += old[oldPos + i];
                    }
                }
                output.Write(block, 0, block.Length);
                newPos += addLength;
                oldPos += addLength;

                block = ReadExactly(extra, (int)copyLength);
                output.Write(block, 0, block.Length);
                newPos += copyLength;
                oldPos += seek;
            }
        }
        output.Flush();
    }

    private static Stream OpenBlock(Func<Stream> openPatch, long offset)
    {
        Stream patch = openPatch();
        patch.Seek(offset, SeekOrigin.Begin);
        return new BZip2InputStream(patch);
    }

    /// <summary>
    /// A 64-bit little-endian value whose top bit is the sign.
    /// </summary>
    private static long ReadOffset(byte[] buffer, int index)
    {
        // Little-endian, with bit 7 of the last byte as the sign: bytes 2C 01 00 00 00 00 00 80
        // read as -300.
        long value = buffer[index + 7] & 0x7F;
        for (int i = 6; i >= 0; i--)
        {
            value = value * 256 + buffer[index + i];
        }
        return (buffer[index + 7] & 0x80) != 0 ? -value : value;
    }

    private static byte[] ReadExactly(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        int read = 0;
        while (read < count)
        {
            // Read may return fewer bytes than asked, so this loops; a return of 0 before count is
            // reached means the stream ended early.
            int n = stream.Read(buffer, read, count - read);
            if (n <= 0)
            {
                throw new EndOfStreamException("patch is truncated");
            }
            read += n;
        }
        return buffer;
    }
}

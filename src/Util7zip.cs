/*
 * Wraps the LZMA encoder and decoder for two formats. The file methods use a header of the 5 coder
 * property bytes, then the 8-byte uncompressed length, then the compressed data; they log any
 * exception and return false. LzmaCompress and LzmaDecompress work on byte arrays that have only
 * the 5 property bytes in front and end with an end marker, so data in one format cannot be read
 * with the other format's methods.
 */
using System;
using UnityEngine;
using System.IO;
using SevenZip;
using SevenZip.Compression.LZMA;

public class Util7zip
{
    public Util7zip()
    {
    }
    public static bool CompressFileLZMA(string inFile, string outFile)
    {
        try
        {
            Encoder encoder = new Encoder();
            FileStream inStream = new FileStream(inFile, FileMode.Open);
            FileStream outStream = new FileStream(outFile, FileMode.Create);
            encoder.WriteCoderProperties(outStream);
            // The length is written by BitConverter in the machine's byte order, so reading it
            // back with BitConverter.ToInt64 assumes the same endianness.
            outStream.Write(BitConverter.GetBytes(inStream.Length), 0, 8);
            encoder.Code(inStream, outStream, inStream.Length, -1, null);
            outStream.Flush();
            outStream.Close();
            inStream.Close();
            return true;
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
            return false;
        }
    }
    public static bool DecompressFileLZMA(string inFile, string outFile)
    {
        try
        {
            Decoder decoder = new Decoder();
            FileStream inStream = new FileStream(inFile, FileMode.Open);
            FileStream outStream = new FileStream(outFile, FileMode.Create);
            byte[] properties = new byte[5];
            // Header fields must be read in the order CompressFileLZMA wrote them: 5 property
            // bytes, then 8 length bytes that tell the decoder how many bytes to produce.
            inStream.Read(properties, 0, 5);
            byte[] fileLengthBytes = new byte[8];
            inStream.Read(fileLengthBytes, 0, 8);
            long fileLength = BitConverter.ToInt64(fileLengthBytes, 0);
            decoder.SetDecoderProperties(properties);
            decoder.Code(inStream, outStream, inStream.Length, fileLength, null);
            outStream.Flush();
            outStream.Close();
            inStream.Close();
            return true;
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
            return false;
        }
    }
    public static bool DecompressFileLZMA(byte[] inFile, string outFile)
    {
        try
        {
            Decoder decoder = new Decoder();
            // Uses the same header layout as the file overload, read from an in-memory buffer
            // instead.
            Stream inStream = new MemoryStream(inFile);
            FileStream outStream = new FileStream(outFile, FileMode.Create);
            byte[] properties = new byte[5];
            inStream.Read(properties, 0, 5);
            byte[] fileLengthBytes = new byte[8];
            inStream.Read(fileLengthBytes, 0, 8);
            long fileLength = BitConverter.ToInt64(fileLengthBytes, 0);
            decoder.SetDecoderProperties(properties);
            decoder.Code(inStream, outStream, inStream.Length, fileLength, null);
            outStream.Flush();
            outStream.Close();
            inStream.Close();
            return true;
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
            return false;
        }
    }
    public static byte[] LzmaCompress(byte[] inpbuf)
    {
        CoderPropID[] PropIDs = new CoderPropID[] { CoderPropID.DictionarySize, CoderPropID.PosStateBits, CoderPropID.LitContextBits, CoderPropID.LitPosBits, CoderPropID.Algorithm, CoderPropID.NumFastBytes, CoderPropID.MatchFinder, CoderPropID.EndMarker };
        // Each value pairs by position with the ID in PropIDs, so both arrays must keep the same
        // order and length.
        object[] properties = new object[]
		{
			1 << 23,
			2,
			3,
			2,
			1,
			128,
			"bt4",
			true
		};
        Encoder coder = new Encoder();
        // Dictionary size is given in bytes, 1 << 23 = 8 MiB. EndMarker true lets
        // the decoder stop without knowing the size.
        coder.SetCoderProperties(PropIDs, properties);
        MemoryStream input = new MemoryStream(inpbuf);
        MemoryStream output = new MemoryStream();
        coder.WriteCoderProperties(output);
        // Sizes of -1 make the encoder read the input to its end. No length is written after the
        // properties.
        coder.Code(input, output, -1, -1, null);
        return output.ToArray();
    }


    //解压缩
    public static byte[] LzmaDecompress(byte[] inpbuf)
    {
        CoderPropID[] PropIDs = new CoderPropID[] { CoderPropID.DictionarySize, CoderPropID.PosStateBits, CoderPropID.LitContextBits, CoderPropID.LitPosBits, CoderPropID.Algorithm, CoderPropID.NumFastBytes, CoderPropID.MatchFinder, CoderPropID.EndMarker };
        object[] properties = new object[]
		{
			23,
			2,
			3,
			2,
			1,
			128,
			"bt4",
			false
		};
        Decoder coder = new Decoder();
        byte[] properties1 = new byte[5];
        // The first 5 bytes configure the decoder, and the seek from position 0 skips exactly
        // those bytes so decoding starts at the compressed data.
        System.Array.Copy(inpbuf, properties1, 5);
        coder.SetDecoderProperties(properties1);
        MemoryStream inputStream = new MemoryStream(inpbuf);
        inputStream.Seek(0 + 5, SeekOrigin.Current);
        MemoryStream outstream = new MemoryStream();
        // With unknown sizes the decoder runs until it reaches the end marker that LzmaCompress
        // writes.
        coder.Code(inputStream, outstream, -1, -1, null);
        return outstream.ToArray();
    }
}

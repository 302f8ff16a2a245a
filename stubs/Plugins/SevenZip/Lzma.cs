// Replaces the LZMA SDK's C# coder (SevenZip.CoderPropID, SevenZip.Compression.LZMA.Encoder/Decoder)
// as Util7zip calls it, handing the work on to SharpCompress's LZMA coder.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
	public enum CoderPropID
	{
		DictionarySize,
		PosStateBits,
		LitContextBits,
		LitPosBits,
		Algorithm,
		NumFastBytes,
		MatchFinder,
		EndMarker
	}

	public interface ICodeProgress
	{
	}
}

namespace SevenZip.Compression.LZMA
{
	// Only the dictionary size, fast bytes and end marker reach SharpCompress; it picks the literal and
	// position bits itself, and the 5 property bytes written say what it used.
	public class Encoder
	{
		int dictionarySize = 1 << 22;
		int numFastBytes = 32;
		bool endMarker;

		public void SetCoderProperties(CoderPropID[] propIDs, object[] properties)
		{
			for (int i = 0; i < propIDs.Length; i++)
			{
				switch (propIDs[i])
				{
					case CoderPropID.DictionarySize:
						// Small values are a power of two, as Util7zip's comment reads 23.
						int size = Convert.ToInt32(properties[i]);
						dictionarySize = size < 32 ? 1 << size : size;
						break;
					case CoderPropID.NumFastBytes:
						numFastBytes = Convert.ToInt32(properties[i]);
						break;
					case CoderPropID.EndMarker:
						endMarker = (bool)properties[i];
						break;
				}
			}
		}

		LzmaEncoderProperties Properties()
		{
			return new LzmaEncoderProperties(endMarker, dictionarySize, numFastBytes);
		}

		public void WriteCoderProperties(Stream outStream)
		{
			byte[] props = new LzmaStream(Properties(), false, Stream.Null).Properties;
			outStream.Write(props, 0, 5);
		}

		// inSize -1 codes to the end of inStream; outSize is not needed to encode.
		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
		{
			LzmaStream lzma = new LzmaStream(Properties(), false, outStream);
			byte[] buffer = new byte[65536];
			long left = inSize < 0 ? long.MaxValue : inSize;
			while (left > 0)
			{
				int n = inStream.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
				if (n <= 0)
					break;
				lzma.Write(buffer, 0, n);
				left -= n;
			}
			lzma.Dispose();
		}
	}

	public class Decoder
	{
		readonly SharpCompress.Compressors.LZMA.Decoder decoder = new SharpCompress.Compressors.LZMA.Decoder();

		public void SetDecoderProperties(byte[] properties)
		{
			decoder.SetDecoderProperties(properties);
		}

		// outSize -1 decodes up to the end marker.
		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
		{
			decoder.Code(inStream, outStream, inSize, outSize, null);
		}
	}
}

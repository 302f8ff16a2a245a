// Replaces zlib.net's ZOutputStream and zlibConst (ComponentAce.Compression.Libs.zlib) as UtilCompress
// calls them, on System.IO.Compression.ZLibStream (RFC 1950). Built with a level it deflates what is
// written; built without one it inflates it. finish() puts the whole result into the wrapped stream.
using System;
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
	public sealed class zlibConst
	{
		public const int Z_DEFAULT_COMPRESSION = -1;
	}

	public class ZOutputStream : IDisposable
	{
		readonly Stream output;
		readonly ZLibStream deflater;
		readonly MemoryStream compressed;
		bool finished;

		public ZOutputStream(Stream output)
		{
			this.output = output;
			compressed = new MemoryStream();
		}

		public ZOutputStream(Stream output, int level)
		{
			this.output = output;
			ZLibCompressionOptions opts = new ZLibCompressionOptions { CompressionLevel = level < 0 ? 6 : level };
			deflater = new ZLibStream(output, opts, true);
		}

		public void Write(byte[] buffer, int offset, int count)
		{
			if (deflater != null)
				deflater.Write(buffer, offset, count);
			else
				compressed.Write(buffer, offset, count);
		}

		public void finish()
		{
			if (finished)
				return;
			finished = true;
			if (deflater != null)
			{
				deflater.Dispose();
				return;
			}
			compressed.Position = 0;
			using (ZLibStream inflater = new ZLibStream(compressed, CompressionMode.Decompress))
				inflater.CopyTo(output);
		}

		public void Dispose()
		{
			finish();
			output.Flush();
		}
	}
}

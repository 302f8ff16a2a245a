/*
 * Compresses and decompresses bytes with ComponentAce zlib, and zips or unzips a single file with
 * SharpZipLib. Both byte methods write through a ZOutputStream into a MemoryStream. The file
 * methods stream in 64 KB chunks.
 */
using UnityEngine;
using ComponentAce.Compression.Libs.zlib;
using System.IO;

public static class UtilCompress
{
	public static byte[] zlibCompress(byte[] inputBytes, int level = (int)zlibConst.Z_DEFAULT_COMPRESSION)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (ZOutputStream zos = new ZOutputStream(ms, level))
			{
				zos.Write(inputBytes, 0, inputBytes.Length);
				zos.finish();

				// The array is read after finish, so the trailing compressed data is already in
				// the MemoryStream.
				return ms.ToArray();
			}
		}
	}
	
	public static byte[] zlibDecompress(byte[] inputBytes)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			// Built without a level, this ZOutputStream inflates instead of deflating, so writing
			// compressed bytes to it yields the original data.
			using (ZOutputStream zos = new ZOutputStream(ms))
			{
				zos.Write(inputBytes, 0, inputBytes.Length);
				zos.finish();

				return ms.ToArray();
			}
		}
	}

	public static void ZipCompressFile(string srcFile, string dstFile)
	{
		int bufferSize = 65536;
		using (FileStream fsSrc = new FileStream(srcFile, FileMode.Open, FileAccess.Read))
		{
			using (FileStream fsDst = new FileStream(dstFile, FileMode.Create, FileAccess.Write))
			{
				using (var zos = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(fsDst))
				{
					byte[] buffer = new byte[bufferSize];
					// The entry is named after the source file, without its directory.
					ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(Path.GetFileName(srcFile));
					zos.PutNextEntry(entry);
					int readed;
					do
					{
						readed = fsSrc.Read(buffer, 0, buffer.Length);
						// The last pass writes zero bytes, and that ends the loop.
						zos.Write(buffer, 0, readed);
					}
					while (readed > 0);
					zos.Flush();
				}
			}
		}

	}

	public static void ZipDecompressFile(string srcFile, string dstFile)
	{
		UtilLog.LogDebug("DECOMPRESS:" + srcFile + "," + dstFile + "," + File.Exists(srcFile) + "," + File.Exists(dstFile));
		int bufferSize = 65536;

		using (FileStream fsSrc = new FileStream(srcFile, FileMode.Open, FileAccess.Read))
		{
			using (var zis = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(fsSrc))
			{
				// Only the first entry in the archive is extracted, and it is written to dstFile
				// whatever its name is.
				ICSharpCode.SharpZipLib.Zip.ZipEntry entry = zis.GetNextEntry();
				using (FileStream fsDst = new FileStream(dstFile, FileMode.Create, FileAccess.Write))
				{
					int readed;
					byte[] buffer = new byte[bufferSize];
					do
					{
						readed = zis.Read(buffer, 0, buffer.Length);
						fsDst.Write(buffer, 0, readed);
					}
					while (readed > 0);
					fsDst.Flush();
				}
			}
		}
	}
}

/*
 * Declares enums for zip entry settings: add versus update, compression method, encryption,
 * handling of existing files and errors, Zip64 use, where an entry's data comes from, and which
 * timestamp formats it carries.
 */
using System;

namespace Ionic.Zip
{
    internal enum AddOrUpdateAction
    {
        AddOnly,
        AddOrUpdate
    }

    public enum CompressionMethod
    {
        None = 0,
        Deflate = 8
    }

    public enum EncryptionAlgorithm
    {
        None = 0,
        PkzipWeak = 1,
        Unsupported = 4
    }

    public enum ExtractExistingFileAction
    {
        Throw,
        OverwriteSilently,
        DoNotOverwrite,
        InvokeExtractProgressEvent
    }

    public enum Zip64Option
    {
        /// <summary>
        /// Default and Never share the value 0, so the program cannot tell them apart; ZipOption
        /// below does the same.
        /// </summary>
        Default = 0,
        Never = 0,
        AsNecessary = 1,
        Always = 2
    }

    public enum ZipEntrySource
    {
        None,
        FileSystem,
        Stream,
        ZipFile,
        WriteDelegate,
        JitStream,
        ZipOutputStream
    }

    /// <summary>
    /// The Flags values are powers of two, so they combine: DOS | Unix gives 5.
    /// </summary>
    [Flags]
    public enum ZipEntryTimestamp
    {
        None = 0,
        DOS = 1,
        Windows = 2,
        Unix = 4,
        InfoZip1 = 8
    }

    public enum ZipErrorAction
    {
        Throw,
        Skip,
        Retry,
        InvokeErrorEvent
    }

    public enum ZipOption
    {
        Default = 0,
        Never = 0,
        AsNecessary = 1,
        Always = 2
    }
}

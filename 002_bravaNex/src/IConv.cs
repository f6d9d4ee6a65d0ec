/*
 * Declares a COM-visible converter interface with a fixed Guid and dispatch ids, plus an
 * enumeration of PDF/A and invoice conformance levels.
 */
using System;
using System.Runtime.InteropServices;

namespace bravaNex
{
    /// <summary>
    /// Members are numbered from zero in declaration order, so PdfA1A is 1 and FacturX is 10, and
    /// inserting a member shifts every later value.
    /// </summary>
    public enum Conf
    {
        PdfA = 0,
        PdfA1A,
        PdfA1B,
        PdfA2A,
        PdfA2B,
        PdfA3A,
        PdfA3B,
        ZugferdAuto,
        Zugferd10,
        Zugferd21,
        FacturX
    }

    /// <summary>
    /// COM clients bind to this Guid and to each DispId, so changing them breaks existing callers.
    /// </summary>
    [Guid("35AEA258-31A5-42cf-A87F-87B9C5E31B00")]
    public interface IConverter
    {
        [DispId(1)]
        string Title { get; set; }

        [DispId(2)]
        string Subject { get; set; }

        [DispId(3)]
        string Author { get; set; }

        [DispId(4)]
        void AddKeywords(string keywords);

        [DispId(5)]
        void Clear();

        [DispId(6)]
        bool Convert(string path);

        [DispId(7)]
        bool LogErrors { get; set; }

        [DispId(8)]
        bool DisplayErrors { get; set; }

        [DispId(9)]
        string LogPath { get; set; }

        /// <summary>
        /// Typed as int, so nothing here limits values to the enumeration's range.
        /// </summary>
        [DispId(10)]
        int Conformance { get; set; }

        [DispId(11)]
        string EmbeddedFiles { get; set; }

        [DispId(12)]
        string FileNames { get; set; }

        [DispId(13)]
        string MimeTypes { get; set; }

        [DispId(14)]
        string ZUGFeRDLevel { get; set; }

        [DispId(15)]
        string ZUGFeRDInvoicePath { get; set; }

        [DispId(16)]
        void SetGerman();
    }
}

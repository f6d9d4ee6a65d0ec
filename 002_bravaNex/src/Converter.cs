/*
 * Stamps an existing PDF in place with document info, PDF/A identification metadata, optional file
 * attachments and an optional ZUGFeRD or Factur-X invoice XML. Callers set the properties first,
 * then call Convert, which runs Write and turns any exception into false plus an optional log line
 * or message box. Write builds the result in memory and overwrites the source path last.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using iTextSharp.text.xml.xmp;

namespace bravaNex;

[Guid("E09FC9F5-DCD6-4872-A831-37863E051D38")]
[ClassInterface(ClassInterfaceType.None)]
public class Converter : IConverter
{
    /// <summary>
    /// Comma-joined list built by AddKeywords, with a leading comma that Write trims.
    /// </summary>
    private string keywords;
    private bool german;

    public string Title { get; set; }
    public string Subject { get; set; }
    public string Author { get; set; }
    public bool LogErrors { get; set; }
    public bool DisplayErrors { get; set; }
    public string LogPath { get; set; } = Path.GetTempPath() + "bravaNex.log";
    /// <summary>
    /// Cast to Conf in Write: PdfA1A through PdfA3B choose the PDF/A level, and ZugferdAuto or
    /// higher also embeds an invoice.
    /// </summary>
    public int Conformance { get; set; }
    /// <summary>
    /// FileNames and MimeTypes need matching pipe-separated entries at the same positions.
    /// </summary>
    public string EmbeddedFiles { get; set; }
    public string FileNames { get; set; }
    public string MimeTypes { get; set; }
    public string ZUGFeRDLevel { get; set; } = "BASIC";
    public string ZUGFeRDInvoicePath { get; set; }

    public void AddKeywords(string keywords)
    {
        // From null this gives ",a", then ",a,b", which Write trims to "a,b".
        this.keywords += "," + keywords;
    }

    public void Clear()
    {
        Title = Subject = Author = EmbeddedFiles = FileNames = MimeTypes = ZUGFeRDInvoicePath = keywords = null;
    }

    public void SetGerman()
    {
        german = true;
    }

    public bool Convert(string path)
    {
        try
        {
            Write(path);
            return true;
        }
        catch (Exception e)
        {
            var message = $"{(german ? "Fehler" : "Error")}: {path}: {e.Message}";
            if (LogErrors)
            {
                File.AppendAllText(LogPath, message + Environment.NewLine);
            }
            if (DisplayErrors)
            {
                MessageBox.Show(message);
            }
            return false;
        }
    }

    private void Write(string path)
    {
        var reader = new PdfReader(path);
        var output = new MemoryStream();
        var stamper = new PdfStamper(reader, output);
        Action<string, string, string> embed = (name, file, type) => stamper.AddFileAttachment(name,
            PdfFileSpecification.FileEmbedded(stamper.Writer, name, name, File.ReadAllBytes(file), type, null, 9));
        var info = reader.Info;
        info["Title"] = Title;
        info["Subject"] = Subject;
        info["Author"] = Author;
        info["Keywords"] = keywords?.Trim(',');
        stamper.MoreInfo = info;
        var conf = (Conf)Conformance;
        // Dropping the first four characters of the member name turns PdfA1A into "1A"; any other
        // value falls back to "3B".
        var level = conf >= Conf.PdfA1A && conf <= Conf.PdfA3B ? conf.ToString().Substring(4) : "3B";
        var xmp = new MemoryStream();
        var writer = new XmpWriter(xmp, info);
        var pdfa = new PdfA1Schema();
        pdfa.AddPart(level.Substring(0, 1));
        pdfa.AddConformance(level.Substring(1));
        writer.AddRdfDescription(pdfa);
        if (EmbeddedFiles?.Length > 0)
        {
            string[] files = EmbeddedFiles.Split('|'), names = FileNames.Split('|'), types = MimeTypes.Split('|');
            for (int i = 0; i < files.Length; i++)
            {
                embed(names[i], files[i], types[i]);
            }
        }
        if (conf >= Conf.ZugferdAuto)
        {
            // Because && binds tighter than ||, the invoice file is read only for ZugferdAuto,
            // where the 1.0 namespace selects ZUGFeRD 1.0 naming.
            bool v1 = conf == Conf.Zugferd10 || conf == Conf.ZugferdAuto
                && File.ReadAllText(ZUGFeRDInvoicePath).Contains("urn:ferd:CrossIndustryDocument:invoice:1p0");
            var name = v1 ? "ZUGFeRD-invoice.xml" : "factur-x.xml";
            embed(name, ZUGFeRDInvoicePath, "text/xml");
            writer.AddRdfDescription($"xmlns:fx=\"urn:{(v1 ? "ferd" : "factur-x")}:pdfa:CrossIndustryDocument:invoice:1p0#\"",
                $"<fx:DocumentType>INVOICE</fx:DocumentType><fx:DocumentFileName>{name}</fx:DocumentFileName>"
                + $"<fx:Version>1.0</fx:Version><fx:ConformanceLevel>{ZUGFeRDLevel}</fx:ConformanceLevel>");
        }
        // Closing flushes the XMP packet into xmp before its bytes are taken.
        writer.Close();
        stamper.XmpMetadata = xmp.ToArray();
        stamper.Close();
        reader.Close();
        // The source file is replaced only after the stamper has finished writing output.
        File.WriteAllBytes(path, output.ToArray());
    }
}

/*
 * Lists PDF/A conformance options as an enum with fixed integer values.
 */
namespace bravaNex
{
    public enum Conformance
    {
        PdfA = 0,
        PdfA1A = 1,
        PdfA1B = 2,
        PdfA2A = 3,
        PdfA2B = 4,
        PdfA3A = 5,
        PdfA3B = 6,
    }
}

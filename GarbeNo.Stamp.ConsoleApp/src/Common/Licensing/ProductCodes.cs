/*
 * Product code strings that LicenseAttributes.ProductCode can carry. PDFMERGICIAN is null, which
 * matches a license without a ProductCode element: ToXml omits that element and Load reads it back
 * as null.
 */
namespace GarbeNo.Common.Licensing
{
    class ProductCodes
    {
        internal const string PDFMERGICIAN = null;
        internal const string PDFMERGICIAN2_GUI = "pdfm2gui";
        internal const string PDFMERGICIAN2_SERVER = "pdfm2server";
        internal const string PDFMERGICIAN2_DISTRIBUTION = "pdfm2distribution";
        internal const string PDFMERGICIAN2_DISTRIBUTION_EVAL = "pdfm2distribution-eval";
        internal const string VISUALMERGE = "merge";
        internal const string READER = "reader";
        internal const string STAMP = "stamp";
        internal const string STAMP_IE = "stamp-ie";
    }
}

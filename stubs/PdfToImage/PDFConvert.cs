// Stand-in for the outside Ghostscript wrapper PdfToImage.PDFConvert, which no registry serves.
// The form only creates it, so the class has no members.
namespace PdfToImage
{
	public class PDFConvert
	{
	}
}

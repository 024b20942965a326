/*
 * Lists three page-handling choices: Ask, OneDocument and OneDocumentPerPage.
 */
namespace WeldeRia.MK.Ocr
{
    public enum PageHandling
    {
        Ask,
        OneDocument,
        OneDocumentPerPage
    }
}

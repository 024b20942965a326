/*
 * Internal contract pairing a Location with a Text string, as OcrWord does.
 */
namespace WeldeRia.MK.Ocr.Model
{
    interface IHasText : IHasCoordinates
    {
        string Text { get; }
    }
}

/*
 * Lets any model object expose its bounding OcrRectangle as Location.
 */
namespace WeldeRia.MK.Ocr.Model
{
    public interface IHasCoordinates
    {
        OcrRectangle Location { get; }
    }
}

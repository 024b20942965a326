namespace WeldeRia.MK.Ocr.Model
{
    public interface IHasCoordinates // interface
    {
        OcrRectangle Location { get; }
    }
}

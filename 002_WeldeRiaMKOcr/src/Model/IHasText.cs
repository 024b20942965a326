namespace WeldeRia.MK.Ocr.Model
{
    interface IHasText : IHasCoordinates // interface
    {
        string Text { get; }
    }
}

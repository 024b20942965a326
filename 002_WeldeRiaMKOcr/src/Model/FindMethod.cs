/*
 * Names four lookup strategies: by key, pattern, location or text.
 */
namespace WeldeRia.MK.Ocr.Model
{
    public enum FindMethod
    {
        ByKey,
        ByPattern,
        ByLocation,
        ByText,
    }
}

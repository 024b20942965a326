/*
 * Two search-direction choices: Any, or only Below.
 */
namespace WeldeRia.MK.Ocr
{
    public enum SearchDirection
    {
        Any,
        Below
    }
}

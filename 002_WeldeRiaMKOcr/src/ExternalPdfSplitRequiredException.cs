/*
 * Defines a serializable exception type that adds nothing to its base Exception.
 */
using System;

namespace WeldeRia.MK.Ocr
{
    [Serializable]
    public class ExternalPdfSplitRequiredException : Exception
    {
        public ExternalPdfSplitRequiredException()
        {
        }
    }
}

/*
 * Makes a new random GUID string in its default hyphenated form.
 */
using System;

namespace WeldeRia.MK.Ocr
{
    public static class Uid
    {
        public static string NewUid()
        {
            return Guid.NewGuid().ToString();
        }
    }
}

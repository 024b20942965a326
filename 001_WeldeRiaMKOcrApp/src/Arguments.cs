/*
 * Declares the command-line switches as properties, and tags each with one or more
 * ArgumentAttribute names so that a reflection-based reader can fill them from argv. A string
 * property takes the token after its switch as its value, while a Boolean property becomes true
 * just because its switch appears. Setters are private, so values arrive only through reflection,
 * and absent switches leave null or false.
 */
namespace WeldeRia.MK.Ocr.App
{
    using System;
    using System.Diagnostics;

    [DebuggerDisplay("-n {Nip} -i {Input} -o {Output}")]
    public class Arguments
    {
        [Argument("-diag")]
        [Argument("-d")]
        public bool Diagnostic
        {
            get;
            private set;
        }

        [Argument("-nip")]
        [Argument("-n")]
        public String Nip
        {
            get;
            private set;
        }

        [Argument("-i")]
        public String Input
        {
            get;
            private set;
        }

        [Argument("-o")]
        public String Output
        {
            get;
            private set;
        }

        [Argument("-p")]
        public String Password
        {
            get;
            private set;
        }

        [Argument("-f")]
        public String DataFolder
        {
            get;
            private set;
        }

        [Argument("-ph")]
        public String PageHandling
        {
            get;
            private set;
        }

        [Argument("-e")]
        public Boolean AllowExternalRecognition
        {
            get;
            private set;
        }

        [Argument("-uid")]
        public String Uid
        {
            get;
            private set;
        }
    }
}

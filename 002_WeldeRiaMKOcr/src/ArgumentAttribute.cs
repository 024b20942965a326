using System;

namespace WeldeRia.MK.Ocr
{
    /// <summary>
    /// AllowMultiple lets one property answer to several aliases, as Diagnostic does with "-diag"
    /// and "-d".
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ArgumentAttribute : Attribute
    {
        public ArgumentAttribute(string name)
        {
            this.Name = name;
        }

        public string Name
        {
            get;
            private set;
        }
    }
}

using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WeldeRia.MK.Ocr
{
    [System.Diagnostics.DebuggerDisplay("-n {Nip} -i {Input} -o {Output}")]
    public class Arguments
    {
        [Argument("-diag")]
        [Argument("-d")]
        public bool Diagnostic { get; private set; }

        [Argument("-nip")]
        [Argument("-n")]
        public string Nip { get; private set; } // NipOdbiorcyKsiegowy

        [Argument("-i")]
        public string Input { get; private set; }

        [Argument("-o")]
        public string Output { get; private set; }

        [Argument("-p")]
        public string Password { get; private set; }

        [Argument("-f")]
        public string DataFolder { get; private set; }

        [Argument("-ph")]
        public string PageHandling { get; private set; } // 1 (zwróć wszystko na podstawie tylko 1szej strony) or * (wykadruj każdą - wolne)

        [Argument("-uid")]
        public string Uid { get; private set; } //IdObiegu

    }

    /// <summary>
    /// Generyczna klasa ktora dokonuje parsowania parametrów za pomocą refleksji
    /// </summary>
    /// <typeparam name="T">Typ dla którego szukane modyfikatory</typeparam>
    public class ArgumentsReader<T>
    {
        /// <summary>
        /// Metoda odpowiedzialna za przekształcenie podanych parametró we właściwości obiektu
        /// </summary>
        /// <param name="args">Ciąg znaków z odzielonymi spacjami wartościami</param>
        /// <returns>Zwraca obiekt T, skonstruowany na podstawie prekazanych parametrów</returns>
        public T Read(string args)
        {
            if (args == null) throw new ArgumentNullException("args");

            return Read(args.Split(new char[]{' '}));
        }

        /// <summary>
        /// Metoda odpowiedzialna za przekształcenie podanych parametró we właściwości obiektu
        /// </summary>
        /// <param name="argv">Tablica z parametrami do przetworzenia</param>
        /// <returns>Zwraca obiekt T, skonstruowany na podstawie prekazanych parametrów</returns>
        public T Read(string[] argv)
        {
            if (argv == null) throw new ArgumentNullException("argv");

            var result = Activator.CreateInstance<T>();
            var objType = result.GetType();
            var properties = objType.GetProperties();       

            for (var i = 0; i < argv.Length; i++)
            {
                foreach (var propertyInfo in properties)
                {
                    var attributes = propertyInfo.GetCustomAttributes(typeof (ArgumentAttribute), true).OfType<ArgumentAttribute>().ToList();

                    foreach (var argumentAttribute in attributes)
                    {
                        switch (propertyInfo.PropertyType.Name)
                        {
                            case "String":
                                ReadParamWithValue(result, argv, argumentAttribute, ref i, propertyInfo);
                                break;
                            case "Boolean":
                                ReadParam(result, argv, argumentAttribute, ref i, propertyInfo);
                                break;
                            default:
                                throw new Exception("Invalid property type " + propertyInfo.PropertyType.Name);
                        }
                    }
                }
            }

            return result;
        }

        private void ReadParam(object arguments, string[] argv, ArgumentAttribute argumentAttribute, ref int i, PropertyInfo propertyInfo)
        {
            if (argv[i] == argumentAttribute.Name)
            {
                propertyInfo.SetMethod.Invoke(arguments, new object[] {true});
            }
        }

        private void ReadParamWithValue(object arguments, string[] argv, ArgumentAttribute argumentAttribute, ref int i, PropertyInfo propertyInfo)
        {
            if (argv[i] == argumentAttribute.Name)
            {
                if (argv.Length <= i + 1) throw new Exception("Invalid arguments");
                propertyInfo.SetMethod.Invoke(arguments, new object[] { argv[i+1]});
                i += 1;
            }
        }
    }
}

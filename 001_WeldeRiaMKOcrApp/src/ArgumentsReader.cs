/*
 * Fills a new T from command-line tokens by matching each token against the ArgumentAttribute
 * names on T's properties. Read(string) splits on spaces and passes the tokens to Read(string[]).
 * That method walks the tokens once and, for every attributed property, hands the current token to
 * ReadParam for Boolean flags or to ReadParamWithValue for strings. ReadParamWithValue advances
 * the shared index i by reference when it consumes a value.
 */
namespace WeldeRia.MK.Ocr.App
{
    using System.Linq;
    using System.Reflection;
    using System;

    public class ArgumentsReader<T>
    {
        /// <summary>
        /// Splitting happens at every single space, so consecutive spaces produce empty tokens, and
        /// quoted values containing spaces are not kept together.
        /// </summary>
        public T Read(string args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            return this.Read(args.Split(new[] { ' ' }));
        }

        public T Read(String[] argv)
        {
            if (argv == null)
            {
                throw new ArgumentNullException("argv");
            }

            // T needs a public parameterless constructor, and a property whose switch never
            // appears keeps its default, null for strings and false for Boolean.
            var argumentResult = Activator.CreateInstance<T>();
            var type = argumentResult.GetType();
            var properties = type.GetProperties();

            // A token that matches no attribute name is ignored without error, and a repeated
            // switch overwrites the earlier value. Example: for {"-n","123","-d"}, "-n" at i=0
            // sets Nip to "123" and moves i to 1, then the loop steps to 2, where "-d" sets
            // Diagnostic to true.
            for (int i = 0; i < argv.Length; i++)
            {
                foreach (var property in properties)
                {
                    var argumentAttributes = property.GetCustomAttributes(typeof(ArgumentAttribute), true).OfType<ArgumentAttribute>().ToList();
                    foreach (var argumentAttribute in argumentAttributes)
                    {
                        // The type check covers only attributed properties, but once any token is
                        // read, such a property that is neither String nor Boolean throws even if
                        // its switch never appears.
                        var name = property.PropertyType.Name;
                        switch (name)
                        {
                            case "String":
                                this.ReadParamWithValue(argumentResult, argv, argumentAttribute, ref i, property);
                                break;
                            case "Boolean":
                                this.ReadParam(argumentResult, argv, argumentAttribute, ref i, property);
                                break;
                            default:
                                throw new Exception("Invalid property type " + name);
                        }
                    }
                }
            }

            return argumentResult;
        }

        private void ReadParam(Object arguments, String[] argv, ArgumentAttribute argumentAttribute, ref int i, PropertyInfo propertyInfo)
        {
            if (argv[i] == argumentAttribute.Name)
            {
                // SetMethod returns the accessor even when it is private, which is how Arguments'
                // private setters get written.
                propertyInfo.SetMethod.Invoke(arguments, new Object[] { true });
            }
        }

        private void ReadParamWithValue(Object arguments, String[] argv, ArgumentAttribute argumentAttribute, ref int i, PropertyInfo propertyInfo)
        {
            if (argv[i] == argumentAttribute.Name)
            {
                // A string switch given as the last token has no value after it and fails the
                // whole parse.
                if (argv.Length <= i + 1)
                {
                    throw new Exception("Invalid arguments");
                }

                propertyInfo.SetMethod.Invoke(arguments, new Object[] { argv[i + 1] });
                // Skips the consumed value so the outer loop does not test it as a switch.
                ++i;
            }
        }
    }
}

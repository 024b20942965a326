/*
 * Checks that the argument reader rejects a string switch that has no value, skips unknown tokens,
 * and lets either alias set the same property.
 */
using System;
using WeldeRia.MK.Ocr.App;
using Xunit;

namespace WeldeRia.MK.Ocr.Tests
{
    public class ArgumentsReaderTests
    {
        [Fact]
        public void StringSwitchAsLastTokenFailsTheParse()
        {
            var exception = Assert.Throws<Exception>(() => new ArgumentsReader<Arguments>().Read("-i a.png -o"));
            Assert.Equal("Invalid arguments", exception.Message);
        }

        [Fact]
        public void UnknownTokensAreIgnoredAndBothAliasesFillOneProperty()
        {
            // "-x" and the stray "foo" are skipped, and "-diag" needs no value because Diagnostic
            // is a boolean flag.
            var arguments = new ArgumentsReader<Arguments>().Read(new[] { "-x", "-nip", "123", "foo", "-diag" });
            Assert.Equal("123", arguments.Nip);
            Assert.True(arguments.Diagnostic);

            arguments = new ArgumentsReader<Arguments>().Read(new[] { "-n", "456", "-d" });
            Assert.Equal("456", arguments.Nip);
            Assert.True(arguments.Diagnostic);
            // Input stays null when none of its aliases appears.
            Assert.Null(arguments.Input);
        }
    }
}

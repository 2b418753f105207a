/*
 * Checks that Gfunc.DESEncrypt and DESDecrypt with the updater's key round-trip a start-argument
 * JSON holding non-ASCII and escaped quotes, and that decrypting a value DESEncrypt did not make
 * gives an empty string.
 */
using MelmeTia.Update;
using Xunit;

namespace MelmeTia.Tests
{
    public class GfuncTests
    {
        [Fact]
        public void StartArgumentRoundTripsAndForeignValueGivesEmpty()
        {
            const string json = "{\"resourceUri\":\"http://127.0.0.1/升级.zip\",\"cmdArgs\":\"a \\\"b\\\"\"}";
            string arg = Gfunc.DESEncrypt(json, "evmetorMelmeTia");

            Assert.NotEqual(json, arg);
            Assert.Equal(json, Gfunc.DESDecrypt(arg, "evmetorMelmeTia"));
            Assert.Equal("", Gfunc.DESDecrypt("bm90IGFuIGVuY3J5cHRpb24=", "evmetorMelmeTia"));
        }
    }
}

/*
 * Round-trip tests of RegHelp. A value encoded by GenerateCode is read back by GetQty only with
 * the same registration code, or in client mode with the same key passed in place of the CPU ID.
 * GenerateRegCode yields a 32-character upper-case hex string.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Ralvator.Reg.Tests
{
    /// <summary>
    /// 注册后读取许可值，以及生成注册码
    /// </summary>
    public class RegHelpTests
    {
        [Fact]
        public void ServerModeValueIsReadBackOnlyWithItsRegCode()
        {
            string regCode = RegHelp.GenerateRegCode();
            string encrypted = RegHelp.GenerateCode("100", regCode, RegHelp.GetCpuID(), RegHelp.GetDiskID());

            Assert.Equal("100", RegHelp.GetQty(encrypted, regCode));
            // A second freshly generated code serves as the wrong one; the test only requires that
            // the value then not decode to "100".
            Assert.NotEqual("100", RegHelp.GetQty(encrypted, RegHelp.GenerateRegCode()));
        }

        [Fact]
        public void ClientModeValueIsReadBackWithTheKey()
        {
            string regCode = RegHelp.GenerateRegCode();
            string key = System.Guid.NewGuid().ToString();
            string encrypted = RegHelp.GenerateCode("25", regCode, key, RegHelp.GetDiskID());

            Assert.Equal("25", RegHelp.GetQty(encrypted, regCode, key));
        }

        [Fact]
        public void GenerateRegCodeGivesNewUpperCaseHex()
        {
            string first = RegHelp.GenerateRegCode();

            Assert.Matches(new Regex("^[0-9A-F]{32}$"), first);
            // Only two successive calls are compared, so this checks that consecutive codes
            // differ, not uniqueness in general.
            Assert.NotEqual(first, RegHelp.GenerateRegCode());
        }
    }
}

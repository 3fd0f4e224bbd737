/*
 * Checks that an RS232 command library written as XML loads into a tree, and that each variable's
 * rule decides which values it accepts. The test writes the XML to a temporary file and loads it
 * from that path. It then walks the tree through string indexers: category, manufacturer, hardware
 * model, command group, command and variable. It also counts the categories by enumerating the
 * library, and checks that a missing path reports file-not-found.
 */
using System.IO;
using QuaveZa.Agent.RS232;
using Xunit;

namespace QuaveZa.Tests
{
    public class RS232Tests
    {
        /// <summary>
        /// The XML holds two categories. The second puts XML comments between groups, commands and
        /// variables. Its Route command declares a variable y that its cmd text never uses.
        /// </summary>
        private const string LIBRARY =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<rs232library>\n" +
            "  <devicecategory name=\"Projector\">\n    <manufacturer name=\"Acme\">\n      <hardwaremodel name=\"PJ-100\">\n" +
            "        <commandgroup name=\"Power\">\n" +
            "          <command name=\"PowerOn\" cmd=\"PWR ON\\r\" desc=\"Turn the projector on\"/>\n          <!-- inputs -->\n" +
            "          <command name=\"Input\" cmd=\"INPUT {x}\\r\" desc=\"Select input\">\n" +
            "            <variable name=\"x\" type=\"int\" rule=\"[1-4]\" desc=\"Input number 1..4\"/>\n" +
            "          </command>\n        </commandgroup>\n      </hardwaremodel>\n    </manufacturer>\n  </devicecategory>\n  <!-- switchers -->\n" +
            "  <devicecategory name=\"Switcher\">\n    <manufacturer name=\"Other\">\n      <hardwaremodel name=\"SW-4\">\n" +
            "        <commandgroup name=\"Route\">\n          <command name=\"Route\" cmd=\"R{x}\" desc=\"Route input\">\n" +
            "            <variable name=\"x\" type=\"int\" rule=\"(0-?)\" desc=\"any positive\"/>\n            <!-- output -->\n" +
            "            <variable name=\"y\" type=\"int\" rule=\"[1-4]\" desc=\"Output number\"/>\n" +
            "          </command>\n        </commandgroup>\n        <!-- muting -->\n" +
            "        <commandgroup name=\"Mute\">\n          <command name=\"Mute\" cmd=\"M\" desc=\"Mute\"/>\n        </commandgroup>\n      </hardwaremodel>\n    </manufacturer>\n  </devicecategory>\n" +
            "</rs232library>\n";

        [Fact]
        public void LibraryLoadsIntoATreeWhoseVariablesCheckValues()
        {
            // Load takes a path rather than XML text, so the library is first written to a
            // randomly named file in the temp folder.
            string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".lib");
            File.WriteAllText(strFile, LIBRARY);
            RS232Library lib = new RS232Library();
            Assert.Equal(RS232Library.Load_Results.Success, lib.Load(strFile));

            DeviceCategory cat = lib["Projector"];
            Assert.Equal("Projector", cat.Name);
            // Each indexer step matches an element's name attribute.
            Command cmd = cat["Acme"]["PJ-100"]["Power"]["Input"];
            // Operation returns the cmd attribute as written: the C# literal escapes the
            // backslash, so backslash and r stay two separate characters in both the XML and the
            // expected value.
            Assert.Equal("INPUT {x}\\r", cmd.Operation);
            Assert.Equal("Select input", cmd.Description);
            Variable var = cmd["x"];
            Assert.Equal("int", var.Type);
            // Rule [1-4] accepts both bounds, 1 and 4. It rejects 5, which lies outside the range,
            // and "two", which is not a number.
            Assert.True(var.IsValid("1"));
            Assert.True(var.IsValid("4"));
            Assert.False(var.IsValid("5"));
            Assert.False(var.IsValid("two"));
            // A command that declares no variables answers an unknown variable name with null.
            Assert.Null(cat["Acme"]["PJ-100"]["Power"]["PowerOn"]["x"]);

            Variable varRoute = lib["Switcher"]["Other"]["SW-4"]["Route"]["Route"]["x"];
            // Under the rule "(0-?)" the value 0 is rejected and a large value such as 100000 is
            // accepted.
            Assert.False(varRoute.IsValid("0"));
            Assert.True(varRoute.IsValid("100000"));
            // A rule that cannot be read, such as one with no range, accepts nothing.
            varRoute.Rule = "[5]";
            Assert.False(varRoute.IsValid("5"));
            // XML comments between elements skip nothing that follows them.
            Assert.NotNull(lib["Switcher"]["Other"]["SW-4"]["Route"]["Route"]["y"]);
            Assert.NotNull(lib["Switcher"]["Other"]["SW-4"]["Mute"]["Mute"]);
            // Enumerating the library yields its categories, two in this XML.
            int iCategories = 0;
            foreach (DeviceCategory c in lib)
                iCategories++;
            Assert.Equal(2, iCategories);

            // A fresh instance given a path that does not exist reports Failure_FileNotFound.
            Assert.Equal(RS232Library.Load_Results.Failure_FileNotFound, new RS232Library().Load(strFile + ".none"));
        }
    }
}

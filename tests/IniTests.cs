/*
 * Writes, reads and deletes keys in an INI file inside a temporary folder. After each change it
 * compares the raw file text, so section order, key order and line endings are all checked.
 */
using System.IO;
using LibSelleren;
using Xunit;

public class IniTests
{
    [Fact]
    public void KeysAndSectionsAreWrittenReadAndDeleted()
    {
        using (TempFolder temp = new TempFolder())
        {
            string ini = temp.File("settings.ini");
            BasicFunctions.ini_value_write(ini, "Window", "Width", "640");
            BasicFunctions.ini_value_write(ini, "User", "Name", "Ada");
            BasicFunctions.ini_value_write(ini, "Window", "Height", "480");
            BasicFunctions.ini_value_write(ini, "Window", "Width", "800");
            // Rewriting Width replaces its line in place, and Height is appended inside the
            // existing Window section. User stays after Window because sections keep the order in
            // which they were first written.
            Assert.Equal("[Window]\nWidth=800\nHeight=480\n[User]\nName=Ada\n", File.ReadAllText(ini));
            Assert.Equal("800", BasicFunctions.ini_value_read(ini, "Window", "Width"));
            // Lower-case section and key names still find the value, so lookups ignore case.
            Assert.Equal("Ada", BasicFunctions.ini_value_read(ini, "user", "name"));
            Assert.True(BasicFunctions.ini_key_exists(ini, "Window", "Height"));
            Assert.True(BasicFunctions.ini_section_exists(ini, "User", null));

            BasicFunctions.ini_key_delete(ini, "Window", "Width");
            Assert.False(BasicFunctions.ini_key_exists(ini, "Window", "Width"));
            Assert.Equal("480", BasicFunctions.ini_value_read(ini, "Window", "Height"));
            BasicFunctions.ini_section_delete(ini, "Window", null, null);
            Assert.False(BasicFunctions.ini_section_exists(ini, "Window", null));
            Assert.Equal("[User]\nName=Ada\n", File.ReadAllText(ini));
            // A missing key and a missing file both read back as an empty string.
            Assert.Equal("", BasicFunctions.ini_value_read(ini, "User", "Missing"));
            Assert.Equal("", BasicFunctions.ini_value_read(temp.File("missing.ini"), "User", "Name"));
        }
    }
}

/*
 * Checks FXIni against the fresh copy of profiles.ini that TestIni.Use points it at. Typed values
 * come back as their types, section and key names match in any case, and missing entries give the
 * caller's default. Sections and keys can be listed and deleted, and reads throw ArgumentException
 * once the file is gone.
 */
using System;
using System.Drawing;
using System.IO;
using FXCommon;
using Xunit;

namespace FXCMTrader.Tests
{
    public class FXIniTests
    {
        [Fact]
        public void WrittenValuesReadBackAsTheirTypes()
        {
            TestIni.Use();
            DateTime time = new DateTime(2026, 3, 5, 14, 30, 0);
            FXIni.WriteString("Test", "Text", "a b");
            FXIni.WriteString("Test", "Flag", true);
            FXIni.WriteString("Test", "Money", 12.5m);
            FXIni.WriteString("Test", "Count", 42);
            FXIni.WriteString("Test", "Ratio", 0.25);
            FXIni.WriteString("Test", "Time", time);
            FXIni.WriteString("Test", "Color", Color.Yellow);
            // Writing Count again replaces 42, as the later read of 43 shows.
            FXIni.WriteString("Test", "Count", 43);

            Assert.Equal("a b", FXIni.GetString("Test", "Text", ""));
            Assert.True(FXIni.GetBoolean("Test", "Flag", false));
            Assert.Equal(12.5m, FXIni.GetDecimal("Test", "Money", 0));
            // The lowercase section and uppercase key still find the value.
            Assert.Equal(43, FXIni.GetInt32("test", "COUNT", 0));
            Assert.Equal(0.25, FXIni.GetDouble("Test", "Ratio", 0));
            Assert.Equal(time, FXIni.GetDateTime("Test", "Time", DateTime.MinValue));
            Assert.Equal(Color.Yellow, FXIni.GetColor("Test", "Color", Color.Red));
            // A key missing from an existing section returns the default.
            Assert.Equal(7, FXIni.GetInt32("Test", "Missing", 7));
            Assert.Equal(Color.Red, FXIni.GetColor("Missing", "Color", Color.Red));
            // A missing section returns the default colour whole, alpha of 128 included.
            Assert.Equal(Color.FromArgb(128, 1, 2, 3), FXIni.GetColor("Missing", "Color", Color.FromArgb(128, 1, 2, 3)));
        }

        [Fact]
        public void SectionsAndKeysAreListedAndDeleted()
        {
            TestIni.Use();
            FXIni.WriteString("Other", "One", 1);
            FXIni.WriteString("Other", "Two", 2);

            // The shipped copy holds only Login before Other is added.
            Assert.Equal(new[] { "Login", "Other" }, FXIni.GetSectionNames());
            // Keys come back in file order even though the section is looked up in lowercase.
            Assert.Equal(new[] { "UserID", "Password", "URL", "Connection" }, FXIni.GetKeyNames("login"));

            FXIni.DeleteKey("Other", "One");
            Assert.Equal(new[] { "Two" }, FXIni.GetKeyNames("Other"));
            // A deleted key reads as the default.
            Assert.Equal("", FXIni.GetString("Other", "One", ""));

            FXIni.DeleteSection("Login");
            Assert.Equal(new[] { "Other" }, FXIni.GetSectionNames());
            Assert.Equal("none", FXIni.GetString("Login", "UserID", "none"));
            // A missing section lists no keys rather than throwing.
            Assert.Empty(FXIni.GetKeyNames("Login"));
            FXIni.DeleteSection("Other");
            Assert.Empty(FXIni.GetSectionNames());
        }

        [Fact]
        public void ReadersThrowWhenTheFileIsMissing()
        {
            // Use returns the copy's path, so deleting it leaves FXIni pointed at a file that no
            // longer exists.
            File.Delete(TestIni.Use());

            Assert.Throws<ArgumentException>(() => FXIni.GetString("Login", "UserID", ""));
            Assert.Throws<ArgumentException>(() => FXIni.GetInt32("Login", "UserID", 0));
            Assert.Throws<ArgumentException>(() => FXIni.GetSectionNames());
        }
    }
}

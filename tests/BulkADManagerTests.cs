/*
 * Tests the CSV import and the ADs path parser. Import files go to the temp folder in the Windows
 * Cyrillic code page. The import log is one shared file, so tests note its length before acting
 * and read only what was appended afterwards.
 */
using System;
using System.IO;
using System.Text;
using BulkADManager;
using Xunit;

public class BulkADManagerTests
{
    static readonly string Log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ActiveDirectoryImport.log");

    static string WriteImportFile(string name, string text)
    {
        string path = Path.Combine(Path.GetTempPath(), name);
        // The parse test's Cyrillic value matches only if the parser decodes this same code page.
        File.WriteAllText(path, text, Encoding.GetEncoding("windows-1251"));
        return path;
    }

    static long LogLength()
    {
        return File.Exists(Log) ? new FileInfo(Log).Length : 0;
    }

    static string NewLogText(long from)
    {
        string text = File.ReadAllText(Log);
        // Math.Min keeps the start no greater than the text length, so Substring cannot throw.
        return text.Substring((int)Math.Min(from, text.Length));
    }

    [Fact]
    public void ParseADObjectsReadsColumnsQuotedValuesAndShortRows()
    {
        string path = WriteImportFile("parse.csv",
            "cn,name,description\r\n" +
            "\"Smith, John\",Иванов,\"say \"\"hi\"\"\"\r\n" +
            "jdoe,Doe\r\n");

        ADImportManager.ImportData data = ADImportManager.ParseADObjects(path);

        Assert.Equal(new object[] { "cn", "name", "description" }, data.m_keysArray.ToArray());
        Assert.Equal(2, data.m_ADObjects.Count);
        var first = (System.Collections.Hashtable)data.m_ADObjects[0];
        // Enclosing quotes are kept, and a comma inside them does not split the field. Doubled
        // quotes collapse to one, so "say ""hi""" becomes "say "hi"".
        Assert.Equal("\"Smith, John\"", first["cn"]);
        Assert.Equal("Иванов", first["name"]);
        Assert.Equal("\"say \"hi\"\"", first["description"]);
        var second = (System.Collections.Hashtable)data.m_ADObjects[1];
        Assert.Equal("Doe", second["name"]);
        // A row shorter than the header gets empty strings for the missing columns.
        Assert.Equal("", second["description"]);
        // Opening with no sharing succeeds only if the parser closed the file.
        File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
    }

    [Fact]
    public void ParseADObjectsRejectsFileWithoutNameColumnAndLogsIt()
    {
        // With semicolons as separators the header becomes a single column, so there is no name
        // column.
        string path = WriteImportFile("noname.csv", "cn;description\r\njdoe;x\r\n");
        long from = LogLength();

        Exception exc = Assert.ThrowsAny<Exception>(() => ADImportManager.ParseADObjects(path));

        string log = NewLogText(from);
        Assert.Contains("[FATAL]", log);
        Assert.Contains(exc.Message, log);
        File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
    }

    [Fact]
    public void RetriveAdsPathPartGivesParentOrRequestedPart()
    {
        string path = @"LDAP://dc1.example.com/CN=Smith\, John,OU=Users,DC=example,DC=com";

        // The default call gives the parent: the first component is dropped, and its escaped comma
        // does not split it.
        Assert.Equal("LDAP://dc1.example.com/OU=Users,DC=example,DC=com",
            AdsPathParser.RetriveAdsPathPart(path, AdsPathParser.ADS_FORMAT_ENUM.ADS_FORMAT_X500));
        Assert.Equal("DC=com/DC=example/OU=Users/CN=Smith\\, John",
            AdsPathParser.RetriveAdsPathPart(path, AdsPathParser.ADS_FORMAT_ENUM.ADS_FORMAT_WINDOWS_DN, false));
    }

    [Fact]
    public void ImportADObjectsNeedsRowsAndAFirstAdsPath()
    {
        string header = "cn,name,adspath,objectguid\r\n";
        var full = ADImportManager.ParseADObjects(WriteImportFile("full.csv", header + "jdoe,Doe,\"LDAP://dc1.example.com/CN=jdoe,OU=Users,DC=example,DC=com\",1234\r\n"));
        var empty = ADImportManager.ParseADObjects(WriteImportFile("empty.csv", header));
        var noPath = ADImportManager.ParseADObjects(WriteImportFile("nopath.csv", header + "jdoe,Doe,,1234\r\n"));
        // Measured after parsing, so only the import's warnings are checked.
        long from = LogLength();

        Assert.True(ADImportManager.ImportADObjects(full, new ADManager()));
        Assert.False(ADImportManager.ImportADObjects(empty, new ADManager()));
        // The empty file fails because it has no rows, and the other because its first row's
        // adspath is empty.
        Assert.False(ADImportManager.ImportADObjects(noPath, new ADManager()));

        string log = NewLogText(from);
        Assert.Contains("[WARNING] There are no objects for import!", log);
        Assert.Contains("[WARNING] There is no the way to determine the destination domain!", log);
    }
}

/*
 * Tests two core readers: the update aspect selection kept under a per-user registry key, and the
 * SMX format version taken from the namespace of an XML root element. The registry test removes
 * the key before and after it runs, so a key left over from another run cannot change the defaults
 * it expects.
 */
using System.IO;
using Autodesk.SMX.Core;
using Microsoft.Win32;
using Xunit;

public class SettingsAndVersionTests
{
    /// <summary>
    /// Key under HKEY_CURRENT_USER that UpdateAspectSelection.LoadFromRegistry is expected to read.
    /// </summary>
    const string AspectKey = @"Software\Autodesk\Structural\SmxTestAspectSelection";

    [Fact]
    public void AspectSelectionIsReadFromTheRegistry()
    {
        // Passing false means the reset does not throw when the key is absent; with no key, all
        // four aspects are expected to be selected.
        Registry.CurrentUser.DeleteSubKeyTree(AspectKey, false);
        var none = UpdateAspectSelection.LoadFromRegistry();
        Assert.Equal(new[] { true, true, true, true }, new[] { none.Sections, none.Loads, none.Supports, none.Levels });

        // Only Loads is written, as DWord 0, so the other three aspects must keep their default of
        // true.
        using (var key = Registry.CurrentUser.CreateSubKey(AspectKey))
            key.SetValue("Loads", 0, RegistryValueKind.DWord);
        try
        {
            var selection = UpdateAspectSelection.LoadFromRegistry();
            Assert.Equal(new[] { true, false, true, true }, new[] { selection.Sections, selection.Loads, selection.Supports, selection.Levels });
        }
        finally
        {
            Registry.CurrentUser.DeleteSubKeyTree(AspectKey, false);
        }
    }

    [Fact]
    public void TheVersionIsReadFromTheRootNamespace()
    {
        // The version 0.2 comes from the root namespace alone; the Nodes child plays no part.
        Assert.Equal(new SMXVersion(0, 2), SMXVersion.GetSmxVersion(new StringReader("<?xml version=\"1.0\"?><SMXModel xmlns=\"http://autodesk.smx.0.2.com\"><Nodes/></SMXModel>")));
        Assert.Equal("0.2", SMXVersion.LatestVersion.ToString());
        // Each of these roots is wrong in its name, its namespace or both, and each must raise
        // InvalidDataException.
        Assert.Throws<InvalidDataException>(() => SMXVersion.GetSmxVersion(new StringReader("<SMX xmlns=\"http://autodesk.smx.zero.com\"/>")));
        Assert.Throws<InvalidDataException>(() => SMXVersion.GetSmxVersion(new StringReader("<SMXModel/>")));
        Assert.Throws<InvalidDataException>(() => SMXVersion.GetSmxVersion(new StringReader("<Model xmlns=\"http://autodesk.smx.0.2.com\"/>")));
    }
}

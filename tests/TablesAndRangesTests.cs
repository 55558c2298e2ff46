/*
 * Tests the core containers: IndexedTable with unique and nonunique indexes, the four IdMap shapes
 * that pair an SMX id with a native id, and Range, a set of disjoint intervals. Each test builds
 * its object through public calls and checks the contents after each step, so a failing assertion
 * points to the step that broke.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Autodesk.SMX.Core;
using Xunit;

public class TablesAndRangesTests
{
    /// <summary>
    /// Minimal row with a key for the unique index and a shared value for the nonunique one.
    /// </summary>
    class Row
    {
        public int Key { get; set; }
        public string Group { get; set; }
    }

    [Fact]
    public void IndexesRefuseDuplicateKeysGroupAndFollowRemovals()
    {
        var table = new IndexedTable<Row>();
        var byKey = table.AddUniqueIndex(r => r.Key);
        var byGroup = table.AddNonuniqueIndex(r => r.Group);
        var a = new Row { Key = 1, Group = "x" };
        var b = new Row { Key = 2, Group = "x" };
        table.Add(a);
        table.Add(b);

        // A row with an existing Key is refused, and so is re-adding a held row; the refused add
        // must not leave its group "y" behind.
        Assert.Throws<InvalidOperationException>(() => table.Add(new Row { Key = 1, Group = "y" }));
        Assert.Throws<InvalidOperationException>(() => table.Add(a));
        Assert.False(byGroup.ContainsKey("y"));
        Assert.Same(b, byKey[2]);
        // A nonunique group comes back in no set order, so it is sorted by Key before comparing.
        Assert.Equal(new[] { a, b }, byGroup["x"].OrderBy(r => r.Key));

        table.RemoveElement(a);
        Assert.Equal(1, table.Count);
        Assert.False(byKey.ContainsKey(1));
        // A missing key yields null from the unique index instead of throwing.
        Assert.Null(byKey[1]);
        Assert.Equal(new[] { b }, byGroup["x"]);
        table.RemoveElement(b);
        // Removing the last row of a group drops the group key itself.
        Assert.False(byGroup.ContainsKey("x"));
        Assert.Throws<InvalidOperationException>(() => table.RemoveElement(b));
        // Adding an index here is refused even though the table is empty again.
        Assert.Throws<InvalidOperationException>(() => table.AddUniqueIndex(r => r.Key));
    }

    [Fact]
    public void AOneToOneMapReplacesThePairsANewPairConflictsWith()
    {
        var map = new IdMap1To1();
        map.AddMap(1, 10);
        map.AddMap(2, 20);
        // (1,20) conflicts with (1,10) by SMX id and with (2,20) by native id, so both are
        // dropped; repeating the pair changes nothing.
        map.AddMap(1, 20);
        map.AddMap(1, 20);

        Assert.Equal(new[] { new IdMapElem(1, 20) }, map);
        Assert.Equal(1, map.ByNativeId[20].SmxId);
        Assert.False(map.BySmxId.ContainsKey(2));

        // A BinaryFormatter round trip must rebuild the lookups: adding (2,20) to the copy
        // replaces (1,20) through native id 20, while the original still holds (1,20) until the
        // removal below.
        var formatter = new BinaryFormatter();
        var stream = new MemoryStream();
        formatter.Serialize(stream, map);
        stream.Position = 0;
        var copy = (IdMap1To1)formatter.Deserialize(stream);
        copy.AddMap(2, 20);
        Assert.Equal(new[] { new IdMapElem(2, 20) }, copy);
        Assert.Equal(2, copy.ByNativeId[20].SmxId);

        map.RemovElementOfNativeId(20);
        Assert.Empty(map);
    }

    [Fact]
    public void ManyToManyMapsAreLookedUpBothWays()
    {
        var oneToMany = new IdMap1ToN();
        oneToMany.AddMap(1, 10);
        oneToMany.AddMap(1, 11);
        // Repeating (1,11) adds nothing, as the sorted list below holds 11 once.
        oneToMany.AddMap(1, 11);
        Assert.Equal(new[] { 10, 11 }, oneToMany.BySmxId[1].Select(e => e.NativeId).OrderBy(i => i));
        Assert.Equal(1, oneToMany.ByNativeId[11].SmxId);
        // Native id 10 already belongs to SMX id 1, so giving it to SMX id 2 throws.
        Assert.Throws<InvalidOperationException>(() => oneToMany.AddMap(2, 10));

        // Mirror case: native id 10 is shared by SMX ids 1 and 2, and each SMX id looks up a
        // single pair.
        var manyToOne = new IdMapNTo1();
        manyToOne.AddMap(1, 10);
        manyToOne.AddMap(2, 10);
        Assert.Equal(new[] { 1, 2 }, manyToOne.ByNativeId[10].Select(e => e.SmxId).OrderBy(i => i));
        Assert.Equal(10, manyToOne.BySmxId[2].NativeId);

        // Sharing is allowed on both sides, and enumerating the map yields each of the three
        // pairs.
        var manyToMany = new IdMapNToN();
        manyToMany.AddMap(1, 10);
        manyToMany.AddMap(1, 11);
        manyToMany.AddMap(2, 10);
        Assert.Equal(new[] { 10, 11 }, manyToMany.BySmxId[1].Select(e => e.NativeId).OrderBy(i => i));
        Assert.Equal(new[] { 1, 2 }, manyToMany.ByNativeId[10].Select(e => e.SmxId).OrderBy(i => i));
        Assert.Equal(3, manyToMany.Count());
    }

    /// <summary>
    /// Renders the pieces in order, e.g. "[0,1] [2,3]", so a whole range compares as one string.
    /// </summary>
    static string Show(Range range) => string.Join(" ", range.SimpleRanges.Select(r => $"[{r.Start},{r.End}]"));

    [Fact]
    public void AddedRangesMergeWhenTheyOverlapOrTouch()
    {
        var range = new Range(0, 1);
        range.AddRange(2, 3);
        Assert.Equal("[0,1] [2,3]", Show(range));
        // A range lying inside an existing piece is absorbed.
        range.AddRange(0.2, 0.8);
        Assert.Equal("[0,1] [2,3]", Show(range));
        // A start within Geometry.Eps of the end 1 counts as touching, so [0,1] grows to [0,1.5]
        // instead of gaining a new piece.
        range.AddRange(1 + Geometry.Eps / 2, 1.5);
        Assert.Equal("[0,1.5] [2,3]", Show(range));
        range.AddRange(2.5, 4);
        Assert.Equal("[0,1.5] [2,4]", Show(range));
        // [1.2,2.1] overlaps both pieces, so [0,1.5] and [2,4] merge into [0,4].
        range.AddRange(1.2, 2.1);
        Assert.Equal("[0,4]", Show(range));
        range.AddRange(-1, 5);
        Assert.Equal("[-1,5]", Show(range));
    }

    [Fact]
    public void RemovedRangesSplitAndTrim()
    {
        var range = new Range(0, 10);
        // Removing from the middle splits [0,10] into [0,4] and [6,10], keeping the cut ends as
        // bounds.
        range.RemoveRange(4, 6);
        Assert.Equal("[0,4] [6,10]", Show(range));
        range.AddRange(12, 14);
        range.RemoveRange(3, 7);
        Assert.Equal("[0,3] [7,10] [12,14]", Show(range));
        // [8,13] trims the end of [7,10] to 8 and the start of [12,14] to 13.
        range.RemoveRange(8, 13);
        Assert.Equal("[0,3] [7,8] [13,14]", Show(range));
        // [-1,3] covers [0,3] whole, so that piece disappears instead of shrinking to nothing.
        range.RemoveRange(-1, 3);
        Assert.Equal("[7,8] [13,14]", Show(range));
    }
}

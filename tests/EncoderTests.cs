/*
 * Checks ProjectEncoder round trips. Each value is written into one shared buffer at the offset
 * the previous Encode returned, then read back in the same order, with each Decode returning the
 * offset of the next value. The second test shows that every value carries a type tag, which
 * Decode checks before reading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EncoderTests {
    [Fact]
    public void EveryValueDecodesAtTheReturnedOffsets() {
        // 256 bytes hold every value below. The offsets are chained, so if a value's encoded
        // length differed from its decoded length, every later assertion would read from the wrong
        // place.
        byte[] buffer = new byte[256];
        int offset = ProjectEncoder.EncodeEnum((byte)3, buffer, 0);
        offset = ProjectEncoder.EncodeEnum(70000, buffer, offset);
        offset = ProjectEncoder.Encode((byte)200, buffer, offset);
        // Only the first three of the four bytes are written, which is why the decode below
        // expects 9, 8, 7.
        offset = ProjectEncoder.Encode(new byte[] { 9, 8, 7, 6 }, buffer, offset, 3);
        offset = ProjectEncoder.Encode(-5000000000L, buffer, offset);
        offset = ProjectEncoder.Encode(-42, buffer, offset);
        offset = ProjectEncoder.Encode(1.5f, buffer, offset);
        offset = ProjectEncoder.Encode(ulong.MaxValue - 1, buffer, offset);
        offset = ProjectEncoder.Encode(Math.PI, buffer, offset);
        offset = ProjectEncoder.Encode(true, buffer, offset);
        offset = ProjectEncoder.Encode(new Vector3(1f, -2f, 3.5f), buffer, offset);
        offset = ProjectEncoder.Encode(new Color32(1, 2, 3, 4), buffer, offset);
        offset = ProjectEncoder.Encode(new Color(0.1f, 0.2f, 0.3f, 0.4f), buffer, offset);
        offset = ProjectEncoder.Encode("Colonists é", buffer, offset);
        // The end of the list is kept so the test can check that decoding the list stops at
        // exactly the same offset.
        int end = ProjectEncoder.Encode(new List<string> { "a", "", "bc" }, buffer, offset);

        offset = ProjectEncoder.DecodeEnum(out byte enumByte, buffer, 0);
        Assert.Equal(3, enumByte);
        offset = ProjectEncoder.DecodeEnum(out int enumInt, buffer, offset);
        Assert.Equal(70000, enumInt);
        // DecodeByte into an int does not advance offset. Its result shows that an encoded byte
        // takes two buffer bytes, and the same byte is decoded again below.
        Assert.Equal(offset + 2, ProjectEncoder.DecodeByte(out int byteAsInt, buffer, offset));
        Assert.Equal(200, byteAsInt);
        offset = ProjectEncoder.Decode(out byte byteValue, buffer, offset);
        Assert.Equal(200, byteValue);
        byte[] filled = new byte[3];
        // Both array forms read from the same offset without advancing it. Filling a ready-made
        // three-byte array must end where the allocating form ends.
        Assert.Equal(ProjectEncoder.DecodeBytes(ref filled, buffer, offset), ProjectEncoder.Decode(out byte[] bytes, buffer, offset));
        Assert.Equal(new byte[] { 9, 8, 7 }, filled);
        offset = ProjectEncoder.Decode(out bytes, buffer, offset);
        Assert.Equal(new byte[] { 9, 8, 7 }, bytes);
        offset = ProjectEncoder.Decode(out long longValue, buffer, offset);
        Assert.Equal(-5000000000L, longValue);
        offset = ProjectEncoder.Decode(out int intValue, buffer, offset);
        Assert.Equal(-42, intValue);
        offset = ProjectEncoder.Decode(out float floatValue, buffer, offset);
        Assert.Equal(1.5f, floatValue);
        offset = ProjectEncoder.Decode(out ulong ulongValue, buffer, offset);
        Assert.Equal(ulong.MaxValue - 1, ulongValue);
        offset = ProjectEncoder.Decode(out double doubleValue, buffer, offset);
        Assert.Equal(Math.PI, doubleValue);
        offset = ProjectEncoder.Decode(out bool boolValue, buffer, offset);
        Assert.True(boolValue);
        offset = ProjectEncoder.Decode(out Vector3 vector, buffer, offset);
        Assert.Equal(new Vector3(1f, -2f, 3.5f), vector);
        offset = ProjectEncoder.Decode(out Color32 color32, buffer, offset);
        Assert.Equal(new Color32(1, 2, 3, 4), color32);
        offset = ProjectEncoder.Decode(out Color color, buffer, offset);
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.4f), color);
        // The ref form returns the string and moves stringStart itself, so it must land where the
        // out form's return value lands.
        int stringStart = offset;
        Assert.Equal("Colonists é", ProjectEncoder.Decode(buffer, ref stringStart));
        offset = ProjectEncoder.Decode(out string text, buffer, offset);
        Assert.Equal("Colonists é", text);
        Assert.Equal(stringStart, offset);
        Assert.Equal(end, ProjectEncoder.Decode(out List<string> list, buffer, offset));
        Assert.Equal(new List<string> { "a", "", "bc" }, list);
    }

    [Fact]
    public void DecodingAtAnotherTypeTagThrows() {
        byte[] buffer = new byte[16];
        // A float is written at offset 2, so decoding there as an int meets a tag of another type.
        ProjectEncoder.Encode(1.5f, buffer, 2);

        Exception exception = Assert.Throws<Exception>(() => ProjectEncoder.Decode(out int value, buffer, 2));

        // The message names the expected tag and the offset at which the mismatch was found.
        Assert.Equal("Expected INT_VALUE at 2 got '2'", exception.Message);
    }
}

/*
 * Checks the string and number extensions: hashing, Base64, zero padding, thousand separators,
 * reshaping text, and turning text into colours and rich-text tags.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class StringExtTests {
    [Fact]
    public void EncodesAndPads() {
        // Invariant culture makes the thousands separator a comma, as the expected strings use.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Assert.Equal("5d41402abc4b2a76b9719d911017c592", "hello".MD5());
        Assert.Equal("Q29sb25pc3Rzw6k=", "Colonistsé".EncodeTo64());
        Assert.Equal("Colonistsé", "Q29sb25pc3Rzw6k=".DecodeFrom64());
        Assert.Equal("00042", "42".ZeroPadLeft(5));
        // A string already longer than the width is returned unchanged.
        Assert.Equal("123456", "123456".ZeroPadLeft(5));
        Assert.Equal("1,234,567", 1234567.ThousandSeperate());
        // No decimal part of the float is shown.
        Assert.Equal("9,876", 9876.4f.ThousandSeperate());
    }

    [Fact]
    public void ReshapesText() {
        Assert.Equal("Colonists", "colonists".ToFirstUpper());
        Assert.Equal("A", "a".ToFirstUpper());
        Assert.Null(((string)null).ToFirstUpper());
        Assert.Equal("Pascal Case Name", "PascalCaseName".Wordify());
        Assert.Equal("Level 2 Map", "level2Map".Wordify());
        Assert.Equal("Snake case", "snake_case".Wordify());
        // Lines break at the last space within ten characters, and existing blank lines are kept.
        // A word longer than ten characters is cut at ten.
        Assert.Equal("the quick\nbrown fox\n\njumps", "the quick brown fox\n\njumps".Wrap(10));
        Assert.Equal("abcdefghij\nklm", "abcdefghijklm".Wrap(10));
        Assert.Equal("café A end", "caf&#xe9; &#x41; end".DecodeHtmlChars());
        Assert.Equal("new_lands_2", "New Lands 2".ToFilename());
    }

    [Fact]
    public void ColoursText() {
        Color color = "ff8000".ToColor();
        // Red is compared only to two decimal places, while green must be exactly 0.5.
        Assert.Equal(1f, color.r, 2);
        Assert.Equal(0.5f, color.g);
        Assert.Equal(0f, color.b);
        Assert.Equal(1f, color.a);
        Assert.Equal("<color=#ff9900>Food</color> and <color=#ffee00>Energy</color>", "<cat>Food</cat> and <en>".ParseGameText());
        Assert.Equal("<color=#00fff6><b>F1</b></color>", "F1".ToHotkey());
        Assert.Equal("5<color=#ffcc00>$</color>", "5".ToCashMoney(true));
        Assert.Equal("<color=#ff0000>5</color><color=#ffcc00>$</color>", "5".ToCashMoney(false));
    }
}

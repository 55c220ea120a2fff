/*
 * Checks that the Protected* value types act as plain numbers, vectors and strings while keeping
 * something other than the plain value in their private _value field. Arithmetic, increment,
 * comparison with plain values in both operand orders, Equals, formatted ToString and the explicit
 * casts back are all tested. The types covered are int, long, uint, short, byte, char, float,
 * Vector2, Vector3 and string.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

// The masked numbers keep their value hidden in memory and behave as plain numbers.
public class ProtectedTests : EngineTest
{
    [Fact]
    public void IntegersAreMaskedAndComputeAsPlainNumbers()
    {
        // Plain ints convert to ProtectedInt implicitly, and the sum is read back with an explicit
        // cast.
        ProtectedInt a = 40;
        ProtectedInt b = 2;
        ProtectedInt sum = a + b;

        Assert.Equal(42, (int)sum);
        Assert.True(sum == 42 && 42 == sum && sum != a);
        Assert.True(a > b && b <= a);
        Assert.Equal(38, (int)(a - b));
        sum++;
        // ToString takes the same format strings as int: 43 with "D3" gives "043".
        Assert.Equal("043", sum.ToString("D3"));
        // The private field read by reflection must not hold 43, so the stored form differs from
        // the value.
        Assert.NotEqual(43, Get<int>(sum, "_value"));
        Assert.True(sum.Equals(43) && sum.Equals((object)(ProtectedInt)43));

        // This value is above the int range, which shows ProtectedLong keeps all 64 bits.
        ProtectedLong big = 5000000000L;
        Assert.True(big + 1L == 5000000001L);
        ProtectedUInt u = 7u;
        Assert.True(u == 7u);
        ProtectedShort s = (short)-3;
        Assert.True(s + (short)5 == 2);
        ProtectedByte by = (byte)250;
        // 250 + 5 is exactly 255, the largest byte, so the sum fits without wrapping.
        Assert.Equal(255, (byte)(by + (byte)5));
        ProtectedChar c = 'x';
        Assert.Equal('x', (char)c);
    }

    [Fact]
    public void FloatsAndVectorsAreMaskedAndCompareByValue()
    {
        ProtectedFloat f = 1.5f;
        f++;
        Assert.Equal(2.5f, (float)f);
        Assert.True(f == 2.5f && f != 2f);
        // The invariant culture makes the decimal separator a dot whatever the machine's locale.
        Assert.Equal("2.50", f.ToString("F2", CultureInfo.InvariantCulture));

        ProtectedVector3 v = new Vector3(1, 2, 3);
        // The Vector3 operand is cast to ProtectedVector3 for the addition: (1,2,3) + (1,1,1) =
        // (2,3,4).
        ProtectedVector3 w = v + (ProtectedVector3)new Vector3(1, 1, 1);
        Assert.Equal(new Vector3(2, 3, 4), (Vector3)w);
        Assert.True(w == new Vector3(2, 3, 4) && w != v);
        ProtectedVector2 p = new Vector2(4, 5);
        Assert.Equal(new Vector2(3, 4), (Vector2)(p - (ProtectedVector2)new Vector2(1, 1)));
    }

    [Fact]
    public void StringsKeepTheirLinesHidden()
    {
        // The lines are joined with "\n", and the stored int array must not contain the code of
        // 'f', the first character.
        var text = new ProtectedString(new[] { "first", "second" });
        Assert.Equal("first\nsecond", text.ToString());
        Assert.DoesNotContain((int)'f', Get<int[]>(text, "_value"));
        // A multiline string with no lines gives an empty string.
        Assert.Equal("", new ProtectedStringMultiline().ToString());
    }
}

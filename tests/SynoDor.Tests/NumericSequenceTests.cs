/*
 * Checks the text items that NumericSequence produces from its start, count, zero padding, prefix,
 * suffix, increment and repeat options.
 */
using Xunit;

namespace SynoDor.Tests;

public class NumericSequenceTests
{
    [Fact]
    public void PadsWithZerosAndAddsPrefixAndSuffix()
    {
        var sequence = new NumericSequence(42, 2, zerosPadded: 5, prefix: "#", suffix: "x");

        Assert.Equal(["#00042x", "#00043x"], sequence.GetAllItems());
    }

    [Fact]
    public void RepeatsEachNumberAndStepsByTheIncrement()
    {
        // The count of 3 is the number of distinct values (1, 3, 5), each given twice, so six
        // items come back.
        var sequence = new NumericSequence(1, 3, incrementBy: 2, repeatTimes: 2);

        Assert.Equal(["1", "1", "3", "3", "5", "5"], sequence.GetAllItems());
    }

    [Fact]
    public void PaddingNeverShortensANumber()
    {
        // Padding sets a minimum width, so a five-digit number is not cut to three digits.
        var sequence = new NumericSequence(12345, 1, zerosPadded: 3);

        Assert.Equal(["12345"], sequence.GetAllItems());
    }
}

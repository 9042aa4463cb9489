/*
 * Runs small patches through Host.Run and compares the printed output pins with expected text. It
 * checks that Join and Split round-trip exhibits and that each InputMorph variant blends its pins
 * by the Switch value.
 */
using Xunit;

public class NodeTests
{
    const string Identity = "1,0,0,0,0,1,0,0,0,0,1,0,0,0,0,1";
    const string Triple = "3,0,0,0,0,3,0,0,0,0,3,0,0,0,0,3";
    const string Join = "j = Join (Exhibit live)\nj.Color = 1,0,0,1; 0,0,1,1; 0,1,0,1\nj.Words = hi,yo; bye\nj.Transformation = " + Identity + "\n";

    [Fact]
    public void JoinRepeatsShorterInputsAndNumbersTheExhibits()
    {
        // Color has 3 slices, Words 2 and Transformation 1, so 3 exhibits come out; the third
        // wraps back to the Words slice "hi,yo".
        var expected = $"j.Output = 0 1,0,0,1 hi,yo {Identity}; 1 0,0,1,1 bye {Identity}; 2 0,1,0,1 hi,yo {Identity}\n";
        Assert.Equal(expected, Host.Run(Join));
    }

    [Fact]
    public void SplitGivesBackTheJoinedFields()
    {
        var output = Host.Run(Join + "s = Split (Exhibit live)\ns.Input = j.Output");
        Assert.Contains($"s.Id = 0; 1; 2\ns.Color = 1,0,0,1; 0,0,1,1; 0,1,0,1\ns.Words = hi,yo; bye; hi,yo\ns.Transformation = {Identity}; {Identity}; {Identity}\n", output);
    }

    [Fact]
    public void InputMorphStringBlendsFromTheLastInputBackTowardInputOne()
    {
        // Input 2 is set last to show that the order of pin lines does not matter. At 2.5, "ccccc"
        // and "aaa" are blended halfway, which gives 4 letters of b.
        Assert.Equal("m.Output = bbbb\n", Host.Run("m = InputMorph (String)\nm.Switch = 2.5\nm.Input 1 = aaa\nm.Input 3 = ccccc\nm.Input 2 = x"));
    }

    [Fact]
    public void InputMorphStringsBlendsWordCountAndWords()
    {
        // "cc," splits into the words "cc" and an empty word, and Input 1 repeats for the second
        // slice. Blending "cc" with the empty word gives "c".
        Assert.Equal("m.Output = bb,cc; bb,c\n", Host.Run("m = InputMorph (Strings)\nm.Switch = 0.5\nm.Input 1 = aa,cc\nm.Input 2 = cc; cc,"));
    }

    [Fact]
    public void InputMorphColorRepeatsInputsAndTakesANegativeSwitchAsTheLastInput()
    {
        // -0.75 acts as 1.25, a quarter of the way from Input 2 back to Input 1, which gives 0.25
        // red and 0.75 blue.
        Assert.Equal("m.Output = 0.75,0,0.25,1; 0,0,1,1; 0.25,0,0.75,1\n", Host.Run("m = InputMorph (Color)\nm.Switch = 0.25; -1; -0.75\nm.Input 1 = 1,0,0,1\nm.Input 2 = 0,0,1,1"));
    }

    [Fact]
    public void InputMorphTranformBlendsElementByElement()
    {
        var output = Host.Run($"m = InputMorph (Tranform)\nm.Switch = 0.5\nm.Input 1 = {Identity}\nm.Input 2 = {Triple}");
        Assert.Equal("m.Output = 2,0,0,0,0,2,0,0,0,0,2,0,0,0,0,2\n", output);
    }

    [Fact]
    public void InputMorphExhibitBlendsEachField()
    {
        var output = Host.Run($"a = Join (Exhibit live)\na.Color = 1,0,0,1\na.Words = aa\na.Transformation = {Identity}\n"
            + $"b = Join (Exhibit live)\nb.Color = 0,0,1,1\nb.Words = cc,cc\nb.Transformation = {Triple}\n"
            + "m = InputMorph (Exhibit)\nm.Switch = 0.5\nm.Input 1 = a.Output\nm.Input 2 = b.Output");
        // Only b's Id is replaced by a's 0, and its words "cc,cc" against a's "aa" yield "bb,bb".
        Assert.EndsWith("m.Output = 0 0.5,0,0.5,1 bb,bb 2,0,0,0,0,2,0,0,0,0,2,0,0,0,0,2\n", output);
    }

    [Fact]
    public void AnEmptyInputGivesNoSlices()
    {
        var output = Host.Run($"j = Join (Exhibit live)\nj.Color = 1,0,0,1\nj.Words =\nj.Transformation = {Identity}\n"
            + "m = InputMorph (Color)\nm.Input 1 = 1,0,0,1\nm.Input 2 = 1,0,0,1");
        // The empty Words line leaves that pin with no slices, so Join outputs nothing. No Switch
        // line is given, so the morph has no slices either.
        Assert.Equal("j.Output = \nm.Output = \n", output);
    }
}

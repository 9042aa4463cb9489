/*
 * Defines an Exhibit record that bundles an ID, a color, a spread of words and a transformation,
 * plus vvvv plugin nodes that build, take apart and blend such records. Join packs parallel input
 * spreads into one Exhibit per slice, and Split unpacks them into separate outputs in the same
 * slice order. The generic InputMorph base reads a fractional switch per slice, picks two
 * neighbouring input pins and hands their slices to a type-specific Morph override. The
 * string-based overrides delegate to MyStringHelper, which blends lengths and character codes
 * linearly.
 */
using System;
using System.Linq;
using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Utils.VColor;
using VVVV.Utils.VMath;

namespace VVVV.Nodes
{
    /// <summary>
    /// Exhibit is a value type, but Words is an interface reference, so copies of an exhibit share
    /// the same words spread.
    /// </summary>
    public struct Exhibit
    {
        public Int32 ID;
        public RGBAColor Color;
        public ISpread<String> Words;
        public SlimDX.Matrix Transformation;
    }

    [PluginInfo(Name = "Join", Category = "Exhibit", Version = "live")]
    public class JoinExhibitNode : IPluginEvaluate
    {
        [Input("Color")]
        ISpread<RGBAColor> FColorIn;

        [Input("Words")]
        ISpread<ISpread<String>> FWordsIn;

        [Input("Transformation")]
        ISpread<SlimDX.Matrix> FTransformIn;

        [Output("Output")]
        ISpread<Exhibit> FExhibitOut;

        public void Evaluate(int spreadMax)
        {
            // The incoming spreadMax is replaced by the largest slice count among the three
            // inputs, so the output has one exhibit per slice of the longest input.
            spreadMax = SpreadUtils.SpreadMax(FColorIn, FWordsIn, FTransformIn);

            FExhibitOut.SliceCount = spreadMax;

            for (Int32 i = 0; i < spreadMax; i++)
            {
           		var exhibit = new Exhibit();
                // The ID is just the slice position, so Split's Id output on an unchanged chain
                // reads 0, 1, 2 and so on.
                exhibit.ID = i;
                exhibit.Color = FColorIn[i];
                // Only the reference to the inner spread is stored; no copy of the words is made.
                exhibit.Words = FWordsIn[i];
                exhibit.Transformation = FTransformIn[i];

                FExhibitOut[i] = exhibit;
            }
        }
    }
    
    [PluginInfo(Name = "Split", Category = "Exhibit", Version = "live")]
    public class SplitExhibitNode : IPluginEvaluate
    {
        [Input("Input")]
        ISpread<Exhibit> FExhibitIn;

        [Output("Id")]
        ISpread<int> FIdOut;
        
        [Output("Color")]
        ISpread<RGBAColor> FColorOut;

        [Output("Words")]
        ISpread<ISpread<String>> FWordsOut;

        [Output("Transformation")]
        ISpread<SlimDX.Matrix> FTransformOut;

        public void Evaluate(int spreadMax)
        {
            // All four outputs are resized to the input exhibit count before the loop writes them
            // by index.
            spreadMax = SpreadUtils.SpreadMax(FExhibitIn);

            FColorOut.SliceCount = spreadMax;
            FWordsOut.SliceCount = spreadMax;
            FTransformOut.SliceCount = spreadMax;
            FIdOut.SliceCount = spreadMax;

            for (Int32 i = 0; i < spreadMax; i++)
            {
                var exhibit = FExhibitIn[i];

                FIdOut[i] = exhibit.ID;
                FColorOut[i] = exhibit.Color;
                FWordsOut[i] = exhibit.Words;
                FTransformOut[i] = exhibit.Transformation;
            }
        }
    }
    
    /// <summary>
    /// Subclasses supply only the pairwise blend; slice counting and pin selection happen here in
    /// Evaluate.
    /// </summary>
    public abstract class InputMorph<T> : IPluginEvaluate
    {
        [Input("Switch")]
        ISpread<Double> FMorph;
        
        /// <summary>
        /// As a pin group this is a set of input pins: FInput[k] is pin k, and FInput[k][i] is its
        /// slice i.
        /// </summary>
        [Input("Input", IsPinGroup = true)]
        ISpread<ISpread<T>> FInput;

        [Output("Output")]
        ISpread<T> FOutput;

        public void Evaluate(int SpreadMax)
        {
            // The slice count is the largest count over all pins in the group, then combined with
            // the switch pin's count.
            SpreadMax = FInput.ToArray().SpreadMax();
            SpreadMax = SpreadMax.CombineWith(FMorph);
            
            FOutput.SliceCount = SpreadMax;
            
            for (int i = 0; i < SpreadMax; i++)
            {
                var morph = FMorph[i];
                // The whole part of the switch picks the pair of inputs, and the fractional part
                // (morph - index1) blends between them. For example, a switch of 1.25 blends input 1
                // and input 2, a quarter of the way toward input 2.
                var index1 = (int)Math.Floor(morph);
                var index2 = index1 + 1;
                // Traced with a switch of 0.0: index1 is 0, index2 is 1 and the fraction is 0, so
                // by the Morph contract the result is slice i of pin 0.
                FOutput[i] = Morph(FInput[index1][i], FInput[index2][i], morph - index1);
            }
        }
        
        /// <summary>
        /// This is called with a fraction in [0,1). A fraction of 0
        /// should yield a.
        /// </summary>
        protected abstract T Morph(T a, T b, double morph);
    }
    
    public static class MyStringHelper
    {
        /// <summary>
        /// Traced with a = "ab", b = "wxyz" and morph 0.5: the length is Lerp(2, 4) = 3; at
        /// position 2, char1 is a[0] = 'a' (97) and char2 is b[2] = 'y' (121), which blend to 109,
        /// 'm'. Math.Round rounds halves to even by default, so a length of 2.5 becomes 2.
        /// </summary>
        public static String Morph(String a, String b, double morph)
        {
            var count1 = a.Length;
            var count2 = b.Length;
            var countRes = (int) Math.Round(VMath.Lerp(count1, count2, morph));
            var charRes = new Char[countRes];
            for (int i = 0; i < countRes; i++)
            {
                // The modulo repeats the shorter string so that every result position has a source
                // character in both strings; an empty string takes the other's character.
                var char1 = count1 > 0 ? a[i % count1] : b[i % count2];
                var char2 = count2 > 0 ? b[i % count2] : char1;
                // Characters are blended as numeric codes, so the result can hold characters found
                // in neither input.
                var intRes = (int) Math.Round(VMath.Lerp(char1, char2, morph));
                charRes[i] = (char) intRes;
            }
            return new String(charRes);
        }

        /// <summary>
        /// The slice count is interpolated the same way as a string length, and each slice is then
        /// blended by the string overload with the same fraction.
        /// </summary>
        public static ISpread<String> Morph(ISpread<String> a, ISpread<String> b, double morph)
        {
            var count1 = a.SliceCount;
            var count2 = b.SliceCount;
            var countRes = (int) Math.Round(VMath.Lerp(count1, count2, morph));

            // A new spread is built, so neither input spread is changed.
            var res = new Spread<string>();
            
            for (int i = 0; i < countRes; i++)
            {
                res.Add(Morph(a[i], b[i], morph));
            }
            return res;
        }
        
    }
    
    [PluginInfo(Name = "InputMorph", Category="String")]
    public class InputMorphString : InputMorph<String>
    {
        protected override String Morph(String a, String b, double morph)
        {
            return MyStringHelper.Morph(a, b, morph);
        }
    }
    
    [PluginInfo(Name = "InputMorph", Category="Tranform")]
    public class InputMorphTransform : InputMorph<SlimDX.Matrix>
    {
        protected override SlimDX.Matrix Morph(SlimDX.Matrix a, SlimDX.Matrix b, double morph)
        {
            // SlimDX's Matrix.Lerp interpolates the sixteen entries one by one, with the fraction
            // narrowed to float.
            return SlimDX.Matrix.Lerp(a, b, (float) morph);
        }
    }
    
    [PluginInfo(Name = "InputMorph", Category="Color")]
    public class InputMorphColor : InputMorph<RGBAColor>
    {
        protected override RGBAColor Morph(RGBAColor a, RGBAColor b, double morph)
        {
            return VColor.LerpRGBA(a, b, morph);
        }
    }
    
    [PluginInfo(Name = "InputMorph", Category="Strings")]
    public class InputMorphStrings : InputMorph<ISpread<String>>
    {
        protected override ISpread<string> Morph(ISpread<string> a, ISpread<string> b, double morph)
        {
        	return MyStringHelper.Morph(a, b, morph);
        }
    }
    
    [PluginInfo(Name = "InputMorph", Category="Exhibit")]
    public class InputMorphExhibit : InputMorph<Exhibit>
    {
        protected override Exhibit Morph(Exhibit a, Exhibit b, double morph)
        {
            var c = new Exhibit();
            
            c.Color = VColor.LerpRGBA(a.Color, b.Color, morph);
            c.Transformation = SlimDX.Matrix.Lerp(a.Transformation, b.Transformation, (float) morph);
            // Going through the spread overload blends the number of words as well as each word's
            // length and characters.
            c.Words = MyStringHelper.Morph(a.Words, b.Words, morph);
            
            return c;
        }
    }
    
}

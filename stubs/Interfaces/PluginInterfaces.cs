// Stand-in for the host program's plug-in interfaces and its colour and maths helpers: only the
// members that the nodes and the host stand-in call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VVVV.PluginInterfaces.V1
{
    public interface IPluginEvaluate
    {
        void Evaluate(int spreadMax);
    }
}

namespace VVVV.PluginInterfaces.V2
{
    /// <summary>
    /// Only Name, Category and Version are kept here; vvvv's attribute also carries other details,
    /// such as Help, Tags and Author.
    /// </summary>
    public class PluginInfoAttribute : Attribute
    {
        public string Name { get; set; }
        public string Category { get; set; }
        public string Version { get; set; }
    }

    public class IOAttribute : Attribute
    {
        public IOAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class InputAttribute : IOAttribute
    {
        public InputAttribute(string name) : base(name)
        {
        }

        public bool IsPinGroup { get; set; }
    }

    public class OutputAttribute : IOAttribute
    {
        public OutputAttribute(string name) : base(name)
        {
        }
    }

    public interface ISpread : IEnumerable
    {
        int SliceCount { get; set; }
    }

    public interface ISpread<T> : ISpread, IEnumerable<T>
    {
        T this[int index] { get; set; }
    }

    public class Spread<T> : ISpread<T>
    {
        List<T> FSlices = new List<T>();

        public int SliceCount
        {
            get { return FSlices.Count; }
            set
            {
                FSlices.AddRange(new T[Math.Max(0, value - FSlices.Count)]);
                FSlices.RemoveRange(value, FSlices.Count - value);
            }
        }

        // The index wraps around the slice count, both ways: -1 is the last slice.
        public T this[int index]
        {
            get { return FSlices[Wrap(index)]; }
            set { FSlices[Wrap(index)] = value; }
        }

        int Wrap(int index)
        {
            return (index % FSlices.Count + FSlices.Count) % FSlices.Count;
        }

        public void Add(T slice)
        {
            FSlices.Add(slice);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return FSlices.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    // Shorter spreads repeat up to the largest slice count; an empty spread has no slice to
    // repeat, so it makes the count 0.
    public static class SpreadUtils
    {
        public static int SpreadMax(params ISpread[] spreads)
        {
            return spreads.SpreadMax();
        }

        public static int SpreadMax(this IEnumerable<ISpread> spreads)
        {
            return spreads.Any(s => s.SliceCount == 0) ? 0 : spreads.Max(s => s.SliceCount);
        }

        public static int CombineWith(this int spreadMax, ISpread spread)
        {
            return spreadMax == 0 || spread.SliceCount == 0 ? 0 : Math.Max(spreadMax, spread.SliceCount);
        }
    }
}

namespace VVVV.Utils.VMath
{
    public static class VMath
    {
        public static double Lerp(double from, double to, double x)
        {
            return from + (to - from) * x;
        }
    }
}

namespace VVVV.Utils.VColor
{
    public struct RGBAColor
    {
        public double R, G, B, A;
    }

    public static class VColor
    {
        public static RGBAColor LerpRGBA(RGBAColor a, RGBAColor b, double x)
        {
            return new RGBAColor
            {
                R = VMath.VMath.Lerp(a.R, b.R, x),
                G = VMath.VMath.Lerp(a.G, b.G, x),
                B = VMath.VMath.Lerp(a.B, b.B, x),
                A = VMath.VMath.Lerp(a.A, b.A, x)
            };
        }
    }
}

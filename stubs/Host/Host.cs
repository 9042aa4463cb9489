// Stand-in for the host program that loads the nodes: reads a patch, creates the nodes, binds and
// links their pins, evaluates each node once and prints its output pins.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using VVVV.Nodes;
using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;

public static class Host
{
    public static void Main()
    {
        Console.Write(Run(Console.In.ReadToEnd()));
    }

    public static string Run(string patch)
    {
        var nodes = new OrderedDictionary<string, object>();
        foreach (var line in patch.Split('\n'))
        {
            var sides = line.Split('=', 2, StringSplitOptions.TrimEntries);
            var target = sides[0].Split('.', 2);
            if (sides.Length < 2)
            {
                continue;
            }
            if (target.Length == 1)
            {
                nodes.Add(sides[0], Create(sides[1]));
                continue;
            }
            var node = nodes[target[0]];
            var (field, slot) = Pin(node, target[1]);
            var type = Element(field.FieldType);
            var source = sides[1].Split('.', 2);
            object value = source.Length == 2 && nodes.TryGetValue(source[0], out var from)
                ? Pin(from, source[1]).Field.GetValue(from)
                : NewSpread(slot < 0 ? type : Element(type), sides[1].Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
            if (slot < 0)
            {
                field.SetValue(node, value);
            }
            else
            {
                Group(node, field, slot + 1)[slot] = (dynamic)value;
            }
        }

        var output = new StringBuilder();
        // Each node is evaluated once, in the order the patch created it, and always with 0 as the
        // spread max; vvvv evaluates every frame and passes the largest slice count of the node's
        // inputs.
        foreach (var (name, node) in nodes)
        {
            ((IPluginEvaluate)node).Evaluate(0);
            foreach (var field in Pins(node.GetType()).Where(f => f.IsDefined(typeof(OutputAttribute))))
            {
                var slices = ((IEnumerable)field.GetValue(node)).Cast<object>().Select(Format);
                output.AppendLine($"{name}.{field.GetCustomAttribute<IOAttribute>().Name} = {string.Join("; ", slices)}");
            }
        }
        return output.ToString();
    }

    static object Create(string title)
    {
        var type = typeof(Exhibit).Assembly.GetTypes().First(t => t.GetCustomAttribute<PluginInfoAttribute>() is PluginInfoAttribute info
            && $"{info.Name} ({(info.Category + " " + info.Version).Trim()})" == title);
        var node = Activator.CreateInstance(type);
        // Every pin here starts with zero slices, and a group starts with two empty pins. In vvvv
        // an unconnected input holds one slice of its default value instead.
        foreach (var field in Pins(type))
        {
            field.SetValue(node, NewSpread(Element(field.FieldType)));
            if (field.GetCustomAttribute<InputAttribute>()?.IsPinGroup == true)
            {
                Group(node, field, 2);
            }
        }
        return node;
    }

    // A group starts with two pins, and naming a higher-numbered one adds pins up to it.
    static dynamic Group(object node, FieldInfo field, int count)
    {
        dynamic group = field.GetValue(node);
        while (group.SliceCount < count)
        {
            group.Add(NewSpread(Element(Element(field.FieldType))));
        }
        return group;
    }

    // Fields that a base class declares are pins too.
    static IEnumerable<FieldInfo> Pins(Type type)
    {
        for (; type != null; type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsDefined(typeof(IOAttribute)))
                {
                    yield return field;
                }
            }
        }
    }

    // Grouped pins are named "Input 1", "Input 2", ... for slots 0, 1, ...; other pins have slot -1.
    static (FieldInfo Field, int Slot) Pin(object node, string name)
    {
        foreach (var field in Pins(node.GetType()))
        {
            var pin = field.GetCustomAttribute<IOAttribute>();
            if (pin.Name == name)
            {
                return (field, -1);
            }
            if (pin is InputAttribute { IsPinGroup: true } && name.StartsWith(pin.Name + " "))
            {
                return (field, int.Parse(name.Substring(pin.Name.Length + 1)) - 1);
            }
        }
        throw new ArgumentException("No pin " + name);
    }

    static Type Element(Type spread)
    {
        return spread.GetGenericArguments()[0];
    }

    static dynamic NewSpread(Type type, params string[] slices)
    {
        dynamic spread = Activator.CreateInstance(typeof(Spread<>).MakeGenericType(type));
        foreach (var slice in slices)
        {
            spread.Add((dynamic)Parse(type, slice));
        }
        return spread;
    }

    // Parts of one slice are separated by commas: a colour's R,G,B,A, a matrix's 16 numbers, the
    // words of one Words slice.
    static object Parse(Type type, string text)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (type.IsPrimitive)
        {
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        var parts = text.Split(',', StringSplitOptions.TrimEntries);
        if (type.IsInterface)
        {
            return NewSpread(Element(type), parts);
        }
        var value = Activator.CreateInstance(type);
        var fields = type.GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            fields[i].SetValue(value, Parse(fields[i].FieldType, parts[i]));
        }
        return value;
    }

    // A record of numbers prints them separated by commas; a record of other fields, such as an
    // Exhibit, prints its fields separated by spaces.
    static string Format(object value)
    {
        switch (value)
        {
            case null:
                return "";
            case string text:
                return text;
            case IFormattable number:
                return number.ToString(null, CultureInfo.InvariantCulture);
            case IEnumerable parts:
                return string.Join(",", parts.Cast<object>().Select(Format));
        }
        var fields = value.GetType().GetFields();
        var separator = fields.All(f => f.FieldType.IsPrimitive) ? "," : " ";
        return string.Join(separator, fields.Select(f => Format(f.GetValue(value))));
    }
}

/*
 * Serialize walks a value tree recursively through Write, which picks the notation from the
 * runtime type and indents nested entries by depth. Deserialize hands the UTF-8 text to a Reader
 * that parses it by recursive descent from one cursor. ReadValue chooses the parser from the next
 * character. Bare tokens and parenthesised groups are converted by the type the caller expects, so
 * field types drive how an object's values come back. Objects are made by the factory or, failing
 * that, by the first type in the game's assembly whose simple name matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// 道路数据格式: the road data's own reversible text format. An object is written as
/// <c>{TypeName field value field value ... }</c> over its public fields (not [NonSerialized] ones),
/// an array as <c>[count value value ... ]</c>, null as <c>~</c>, text in double quotes, numbers in
/// invariant culture, enums by name, vectors and quaternions as <c>(x y z)</c> / <c>(x y z w)</c>,
/// colours as <c>(r g b a)</c>. Deserialize reads back what Serialize wrote; the factory makes the
/// objects by type name (a type of the game's own when the factory is null or does not know the
/// name).
/// </summary>
public static class DataSerializer
{
    public static byte[] Serialize(object data)
    {
        StringBuilder sb = new StringBuilder();
        Write(sb, data, 0);
        return Encoding.UTF8.GetBytes(sb.ToString());
    }

    public static object Deserialize(byte[] bytes, IDataSerializableFactory factory)
    {
        // Null, empty or whitespace-only input gives null rather than an error.
        if (bytes == null || bytes.Length == 0) return null;
        Reader reader = new Reader(Encoding.UTF8.GetString(bytes), factory);
        if (reader.AtEnd()) return null;
        // The top level expects object, so a bare token comes back as a string and an array as
        // object[].
        return reader.ReadValue(typeof(object));
    }

    #region 写
    static void Write(StringBuilder sb, object value, int depth)
    {
        if (value == null) { sb.Append('~'); return; }
        Type type = value.GetType();
        if (value is string)
        {
            // Backslashes are doubled before quotes are escaped; in the other order, the backslash
            // added before a quote would be doubled too. a"b is written "a\"b".
            sb.Append('"').Append(((string)value).Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
        }
        else if (value is bool)
        {
            sb.Append((bool)value ? "true" : "false");
        }
        else if (type.IsEnum)
        {
            sb.Append(value.ToString());
        }
        else if (type.IsPrimitive || value is decimal)
        {
            sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        else if (value is Vector3)
        {
            Vector3 v = (Vector3)value;
            sb.Append('(').Append(F(v.x)).Append(' ').Append(F(v.y)).Append(' ').Append(F(v.z)).Append(')');
        }
        else if (value is Quaternion)
        {
            Quaternion q = (Quaternion)value;
            sb.Append('(').Append(F(q.x)).Append(' ').Append(F(q.y)).Append(' ').Append(F(q.z)).Append(' ').Append(F(q.w)).Append(')');
        }
        else if (value is Color)
        {
            Color c = (Color)value;
            sb.Append('(').Append(F(c.r)).Append(' ').Append(F(c.g)).Append(' ').Append(F(c.b)).Append(' ').Append(F(c.a)).Append(')');
        }
        else if (value is Array)
        {
            Array arr = (Array)value;
            // The count comes first so the reader can size the array before reading items; int[]
            // {1, 2} becomes [2 1 2 ] with line breaks.
            sb.Append('[').Append(arr.Length);
            foreach (object item in arr)
            {
                sb.Append('\n').Append(' ', (depth + 1) * 2);
                Write(sb, item, depth + 1);
            }
            sb.Append(" ]");
        }
        else
        {
            // Only the simple type name is written, so reading matches it without a namespace.
            sb.Append('{').Append(type.Name);
            foreach (FieldInfo f in Fields(type))
            {
                sb.Append('\n').Append(' ', (depth + 1) * 2).Append(f.Name).Append(' ');
                Write(sb, f.GetValue(value), depth + 1);
            }
            sb.Append(" }");
        }
    }

    static string F(float f)
    {
        // The round-trip format keeps enough digits for the float to parse back to the same value.
        return f.ToString("R", CultureInfo.InvariantCulture);
    }

    static IEnumerable<FieldInfo> Fields(Type type)
    {
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Readonly and [NonSerialized] fields are skipped, and properties are never written
            // since only fields are listed.
            if (f.IsNotSerialized || f.IsInitOnly) continue;
            yield return f;
        }
    }
    #endregion

    #region 读
    class Reader
    {
        string s;
        int pos;
        IDataSerializableFactory factory;

        public Reader(string s, IDataSerializableFactory factory)
        {
            this.s = s;
            this.factory = factory;
        }

        void SkipSpace()
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
        }

        public bool AtEnd()
        {
            SkipSpace();
            return pos >= s.Length;
        }

        string Token()
        {
            SkipSpace();
            int start = pos;
            while (pos < s.Length && !char.IsWhiteSpace(s[pos]) && s[pos] != ')' && s[pos] != ']' && s[pos] != '}') pos++;
            if (pos == start) throw new FormatException("DataSerializer: value expected at " + pos);
            return s.Substring(start, pos - start);
        }

        void Expect(char c)
        {
            SkipSpace();
            if (pos >= s.Length || s[pos] != c) throw new FormatException("DataSerializer: '" + c + "' expected at " + pos);
            pos++;
        }

        float ReadFloat()
        {
            return float.Parse(Token(), CultureInfo.InvariantCulture);
        }

        public object ReadValue(Type type)
        {
            SkipSpace();
            if (pos >= s.Length) throw new FormatException("DataSerializer: unexpected end");
            char c = s[pos];
            if (c == '~') { pos++; return null; }
            if (c == '"') return ReadString();
            if (c == '[') return ReadArray(type);
            if (c == '{') return ReadObject();
            if (c == '(')
            {
                pos++;
                float x = ReadFloat(), y = ReadFloat(), z = ReadFloat();
                SkipSpace();
                object v;
                // A fourth number makes a Color only when the expected type is Color, otherwise a
                // Quaternion; (1 0 0 1) read into a Color field is opaque red, into object a
                // Quaternion.
                if (s[pos] != ')' && type == typeof(Color)) v = new Color(x, y, z, ReadFloat());
                else if (s[pos] != ')') v = new Quaternion(x, y, z, ReadFloat());
                else v = new Vector3(x, y, z);
                Expect(')');
                return v;
            }
            string token = Token();
            // Enums parse by name; only the exact token true reads as true, and a token expected
            // as object stays a string, so numbers inside object[] come back as text.
            if (type.IsEnum) return Enum.Parse(type, token);
            if (type == typeof(bool)) return token == "true";
            if (type == typeof(object)) return token;
            return Convert.ChangeType(token, type, CultureInfo.InvariantCulture);
        }

        string ReadString()
        {
            pos++;
            StringBuilder sb = new StringBuilder();
            while (s[pos] != '"')
            {
                // A backslash is dropped and the next character kept as written, undoing Write's
                // escaping.
                if (s[pos] == '\\') pos++;
                sb.Append(s[pos++]);
            }
            pos++;
            return sb.ToString();
        }

        Array ReadArray(Type type)
        {
            Expect('[');
            int count = int.Parse(Token(), CultureInfo.InvariantCulture);
            // Items take the array's element type when the caller expects an array, else object.
            Type element = type.IsArray ? type.GetElementType() : typeof(object);
            Array arr = Array.CreateInstance(element, count);
            for (int i = 0; i < count; i++)
            {
                arr.SetValue(ReadValue(element), i);
            }
            Expect(']');
            return arr;
        }

        object ReadObject()
        {
            Expect('{');
            string typeName = Token();
            // The factory gets the first chance; a null result falls back to FindType and
            // Activator, which needs a parameterless constructor.
            object obj = factory != null ? factory.Create(typeName) : null;
            if (obj == null)
            {
                Type t = FindType(typeName);
                if (t == null) throw new FormatException("DataSerializer: unknown type " + typeName);
                obj = Activator.CreateInstance(t);
            }
            Type type = obj.GetType();
            while (true)
            {
                SkipSpace();
                // Fields missing from the text keep whatever the new object's constructor gave
                // them.
                if (s[pos] == '}') { pos++; break; }
                string name = Token();
                FieldInfo f = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
                if (f == null) throw new FormatException("DataSerializer: " + typeName + " has no field " + name);
                // The field's declared type guides how the value is parsed.
                f.SetValue(obj, ReadValue(f.FieldType));
            }
            return obj;
        }
    }

    static Type FindType(string name)
    {
        // Scans every type in the assembly and returns the first whose simple name matches.
        foreach (Type t in typeof(DataSerializer).Assembly.GetTypes())
        {
            if (t.Name == name) return t;
        }
        return null;
    }
    #endregion
}

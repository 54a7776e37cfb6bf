// Stand-in for Unity's prefab serialization: parses the plain-text view format into an asset GameObject tree (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// One object a line, indented 2 spaces per level: `Name [!] [#Tag] Component(field=value; ...) ...` ("Name" when it holds spaces).
    public static class ViewFormat
    {
        internal static bool building;
        static Dictionary<string, Type> types;
        static int typesFrom;

        /// Builds the view as an asset (not in the scene); use Object.Instantiate to get a live copy.
        public static GameObject Parse(string text, string source = "view")
        {
            bool was = building;
            building = true;
            var stack = new List<GameObject>();
            var pending = new List<(Component comp, string member, string raw, int line)>();
            try
            {
                var lines = text.Replace("\r", "").Split('\n');
                for (int n = 0; n < lines.Length; n++)
                {
                    var line = lines[n].Replace("\t", "  ");
                    var body = line.Trim();
                    if (body.Length == 0 || body[0] == '#') continue;
                    int level = (line.Length - line.TrimStart(' ').Length) / 2;
                    if (stack.Count == 0 ? level != 0 : level < 1 || level > stack.Count)
                        throw new FormatException(source + ":" + (n + 1) + ": bad indentation");
                    int pos = 0;
                    var go = new GameObject(Word(body, ref pos));
                    if (stack.Count > 0)
                    {
                        stack.RemoveRange(level, stack.Count - level);
                        go.transform.AttachRaw(stack[level - 1].transform);
                    }
                    stack.Add(go);
                    while (true)
                    {
                        while (pos < body.Length && body[pos] == ' ') pos++;
                        if (pos >= body.Length) break;
                        if (body[pos] == '!') { go.SetActiveRaw(false); pos++; continue; }
                        if (body[pos] == '#') { pos++; go.tag = Word(body, ref pos); continue; }
                        int s = pos;
                        while (pos < body.Length && (char.IsLetterOrDigit(body[pos]) || body[pos] == '_' || body[pos] == '.')) pos++;
                        var typeName = body.Substring(s, pos - s);
                        if (typeName.Length == 0) throw new FormatException(source + ":" + (n + 1) + ": unexpected '" + body[pos] + "'");
                        string args = pos < body.Length && body[pos] == '(' ? Parens(body, ref pos, source, n + 1) : null;
                        Component comp = null;
                        if (typeName == "Transform") comp = go.transform;
                        else if (FindType(typeName) is Type t) comp = go.AddComponent(t);
                        else Debug.LogError(source + ":" + (n + 1) + ": no component type " + typeName);
                        if (comp != null && args != null)
                            foreach (var part in Split(args, ';'))
                            {
                                int eq = part.IndexOf('=');
                                if (part.Trim().Length == 0) continue;
                                if (eq < 0) throw new FormatException(source + ":" + (n + 1) + ": expected field=value in '" + part + "'");
                                pending.Add((comp, part.Substring(0, eq).Trim(), part.Substring(eq + 1).Trim(), n + 1));
                            }
                    }
                }
                if (stack.Count == 0) throw new FormatException(source + ": empty view");
                foreach (var (comp, member, raw, line) in pending)
                {
                    try { SetMember(comp, member, raw, stack[0]); }
                    catch (Exception e) { Debug.LogError(source + ":" + line + ": " + comp.GetType().Name + "." + member + ": " + (e.InnerException ?? e).Message); }
                }
                return stack[0];
            }
            finally { building = was; }
        }

        // A word up to the next space; a "quoted" name may hold spaces.
        static string Word(string s, ref int pos)
        {
            if (pos < s.Length && s[pos] == '"')
            {
                int close = s.IndexOf('"', pos + 1);
                if (close < 0) close = s.Length;
                var quoted = s.Substring(pos + 1, close - pos - 1);
                pos = Math.Min(close + 1, s.Length);
                return quoted;
            }
            int start = pos;
            while (pos < s.Length && s[pos] != ' ') pos++;
            return s.Substring(start, pos - start);
        }
        static string Parens(string s, ref int pos, string source, int line)
        {
            int depth = 0, start = pos + 1;
            bool quoted = false;
            for (; pos < s.Length; pos++)
            {
                char c = s[pos];
                if (quoted) { if (c == '\\') pos++; else if (c == '"') quoted = false; }
                else if (c == '"') quoted = true;
                else if (c == '(') depth++;
                else if (c == ')' && --depth == 0) return s.Substring(start, pos++ - start);
            }
            throw new FormatException(source + ":" + line + ": missing ')'");
        }
        // Splits on sep outside "quotes"; quotes are kept.
        static List<string> Split(string s, char sep)
        {
            var parts = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted && c == '\\' && i + 1 < s.Length) { sb.Append(c).Append(s[++i]); continue; }
                if (c == '"') quoted = !quoted;
                if (!quoted && (sep == ' ' ? char.IsWhiteSpace(c) : c == sep)) { if (sep != ' ' || sb.Length > 0) parts.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(c);
            }
            if (sb.Length > 0 || sep != ' ') parts.Add(sb.ToString());
            return parts;
        }
        static string Unquote(string raw)
        {
            if (raw.Length < 2 || raw[0] != '"' || raw[^1] != '"') return raw;
            var sb = new StringBuilder();
            for (int i = 1; i < raw.Length - 1; i++)
            {
                if (raw[i] == '\\' && i + 2 < raw.Length) { char c = raw[++i]; sb.Append(c == 'n' ? '\n' : c); }
                else sb.Append(raw[i]);
            }
            return sb.ToString();
        }

        static void SetMember(object target, string name, string raw, GameObject root)
        {
            // Any instance field, public or private, and any property with a setter can be set by
            // name, which is wider than Unity's prefab loading, since that fills only serialized
            // fields.
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, all);
                if (f != null) { f.SetValue(target, Convert(raw, f.FieldType, root)); return; }
                var p = t.GetProperty(name, all);
                if (p != null && p.GetSetMethod(true) != null) { p.SetValue(target, Convert(raw, p.PropertyType, root)); return; }
            }
            throw new MissingMemberException("no such field or property");
        }

        static float[] Numbers(string raw) => Split(raw, ' ').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();

        static object Convert(string raw, Type t, GameObject root)
        {
            if (t == typeof(string) || t == typeof(object)) return Unquote(raw);
            if (t == typeof(bool)) return bool.Parse(raw);
            if (t.IsEnum) return Enum.Parse(t, raw, true);
            if (t.IsPrimitive) return System.Convert.ChangeType(double.Parse(raw, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector3)) { var v = Numbers(raw); return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0); }
            if (t == typeof(Vector2)) { var v = Numbers(raw); return new Vector2(v[0], v[1]); }
            if (t == typeof(Quaternion)) { var v = Numbers(raw); return Quaternion.Euler(v[0], v[1], v[2]); }
            if (t == typeof(Dictionary<string, float>))
                return Split(raw, ' ').Select(i => i.Split(':')).ToDictionary(kv => kv[0], kv => float.Parse(kv[1], CultureInfo.InvariantCulture));
            if (t == typeof(AnimationCurve))
                return new AnimationCurve(Split(raw, ' ').Select(i => i.Split(':')).Select(kv => new Keyframe(
                    float.Parse(kv[0], CultureInfo.InvariantCulture), float.Parse(kv[1], CultureInfo.InvariantCulture))).ToArray());
            if (t.IsArray)
            {
                var items = Split(raw, ' ');
                var arr = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(Convert(items[i], t.GetElementType(), root), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in Split(raw, ' ')) list.Add(Convert(item, t.GetGenericArguments()[0], root));
                return list;
            }
            if (raw.StartsWith("@"))
            {
                var path = raw.Substring(1);
                var target = path.Length == 0 ? root.transform : root.transform.Find(path);
                if (target == null) throw new ArgumentException("no object at " + raw);
                return Adapt(target.gameObject, t, raw);
            }
            if (raw.StartsWith("res:"))
            {
                var asset = Resources.Load(raw.Substring(4));
                if (asset == null) throw new ArgumentException("no resource " + raw.Substring(4));
                return Adapt(asset, t, raw);
            }
            throw new NotSupportedException("cannot read '" + raw + "' as " + t.Name);
        }

        static object Adapt(Object o, Type t, string raw)
        {
            if (t.IsInstanceOfType(o)) return o;
            if (o is GameObject g && (typeof(Component).IsAssignableFrom(t) || t.IsInterface))
                return g.GetComponent(t) ?? throw new ArgumentException(raw + " has no " + t.Name);
            throw new ArgumentException(raw + " is not a " + t.Name);
        }

        // Component types by simple or full name, from every loaded assembly (game classes included).
        static Type FindType(string name)
        {
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (types == null || typesFrom != asms.Length || !types.ContainsKey(name))
            {
                if (!asms.Any(a => a.GetName().Name == "Assembly-CSharp"))
                    try { Assembly.Load("Assembly-CSharp"); asms = AppDomain.CurrentDomain.GetAssemblies(); } catch { }
                if (types == null || typesFrom != asms.Length)
                {
                    types = new Dictionary<string, Type>();
                    typesFrom = asms.Length;
                    foreach (var a in asms)
                    {
                        Type[] ts;
                        try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
                        foreach (var t in ts)
                            if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                            {
                                types.TryAdd(t.Name, t);
                                types.TryAdd(t.FullName, t);
                            }
                    }
                }
            }
            return types.TryGetValue(name, out var found) ? found : null;
        }
    }
}

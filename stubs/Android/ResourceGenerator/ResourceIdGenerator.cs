// Stands in for Xamarin.Android's Resource.designer.cs generation (aapt2 + the Xamarin build tasks).
// Reads the app's Resources/ as AdditionalFiles (Resources/<folder>/<file>) and emits
// VelriDor.Android.Resource.<Type> constants for every name the resources declare that the first
// commit's Resource*.Designer.cs pieces do not already hold; those keep their numbers.
// New numbers: 0x7fTT0000 + index in ordinal-sorted order. A type that the pieces already number
// keeps its TT and continues after the pieces' highest index; every other type gets the next TT
// (in the fixed order of Types below) that no existing constant uses. A name that values/public.xml
// pins (<public type="layout" name="x" id="0x7f0e0171"/>, as aapt's public.xml) gets that number.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace VelriDor.ResourceGenerator
{
    [Generator(LanguageNames.CSharp)]
    public sealed class ResourceIdGenerator : IIncrementalGenerator
    {
        const string Ns = "VelriDor.Android";
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        // resource type -> nested class name, in TT order
        static readonly string[][] Types =
        {
            new[] { "attr", "Attribute" }, new[] { "anim", "Animation" }, new[] { "animator", "Animator" },
            new[] { "array", "Array" }, new[] { "bool", "Boolean" }, new[] { "color", "Color" },
            new[] { "dimen", "Dimension" }, new[] { "drawable", "Drawable" }, new[] { "font", "Font" },
            new[] { "fraction", "Fraction" }, new[] { "id", "Id" }, new[] { "integer", "Integer" },
            new[] { "interpolator", "Interpolator" }, new[] { "layout", "Layout" }, new[] { "menu", "Menu" },
            new[] { "mipmap", "Mipmap" }, new[] { "navigation", "Navigation" }, new[] { "plurals", "Plurals" },
            new[] { "raw", "Raw" }, new[] { "string", "String" }, new[] { "style", "Style" },
            new[] { "transition", "Transition" }, new[] { "xml", "Xml" },
        };
        static readonly Dictionary<string, string> ClassOf = Types.ToDictionary(t => t[0], t => t[1]);

        static readonly DiagnosticDescriptor BadXml = new DiagnosticDescriptor("VDRES001",
            "Resource file not read", "Resource file '{0}' is not well-formed XML: {1}", "Resources",
            DiagnosticSeverity.Warning, true);

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            // One string per file: lines "Class|name" or "Styleable|name|attr,attr"; "!error" on bad XML.
            var declared = context.AdditionalTextsProvider
                .Select((text, ct) => ReadFile(text.Path, () => text.GetText(ct)?.ToString()))
                .Where(s => s.Length > 0)
                .Collect();
            // "Class|name|value" lines for the constants the designer pieces hold.
            var existing = context.CompilationProvider.Select((c, _) => ReadExisting(c));
            context.RegisterSourceOutput(declared.Combine(existing), (spc, pair) => Emit(spc, pair.Left, pair.Right));
        }

        static string ReadFile(string path, Func<string> read)
        {
            var parts = path.Replace('\\', '/').Split('/');
            int n = parts.Length;
            if (n < 3 || !parts[n - 3].Equals("Resources", StringComparison.OrdinalIgnoreCase)) return "";
            string folder = parts[n - 2].Split('-')[0], file = parts[n - 1];
            int dot = file.IndexOf('.');
            string name = dot < 0 ? file : file.Substring(0, dot);
            bool isXml = file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase);
            var lines = new List<string>();
            if (folder != "values" && ClassOf.TryGetValue(folder, out var cls) && name.Length > 0)
                lines.Add(cls + "|" + name);
            if (isXml && folder != "raw")
            {
                XDocument doc;
                try { doc = XDocument.Parse(read() ?? ""); }
                catch (Exception e) { return "!" + path + "|" + e.Message.Replace('\n', ' '); }
                foreach (var el in doc.Descendants())
                    foreach (var a in el.Attributes())
                    {
                        string v = a.Value.Trim();
                        if (v.StartsWith("@+id/")) lines.Add("Id|" + v.Substring(5));
                        else if (a.Name == AndroidNs + "id" && v.StartsWith("@id/")) lines.Add("Id|" + v.Substring(4));
                    }
                if (folder == "values" && doc.Root != null)
                    foreach (var el in doc.Root.Elements()) ReadValue(el, lines);
            }
            return string.Join("\n", lines);
        }

        static void ReadValue(XElement el, List<string> lines)
        {
            string kind = el.Name.LocalName, name = (string)el.Attribute("name");
            if (string.IsNullOrEmpty(name)) return;
            if (kind == "public")
            {
                if (ClassOf.TryGetValue((string)el.Attribute("type") ?? "", out var pinned))
                    lines.Add("Public|" + pinned + "|" + name + "|" + Convert.ToInt32((string)el.Attribute("id"), 16));
                return;
            }
            if (kind == "item") kind = (string)el.Attribute("type") ?? "";
            else if (kind == "string-array" || kind == "integer-array") kind = "array";
            if (kind == "declare-styleable")
            {
                var attrs = el.Elements("attr").Select(a => (string)a.Attribute("name")).Where(a => !string.IsNullOrEmpty(a)).ToList();
                foreach (var a in attrs.Where(a => !a.Contains(":"))) lines.Add("Attribute|" + a);
                lines.Add("Styleable|" + name + "|" + string.Join(",", attrs));
            }
            else if (ClassOf.TryGetValue(kind, out var cls))
                lines.Add(cls + "|" + (kind == "style" ? name.Replace('.', '_') : name));
        }

        static string ReadExisting(Compilation c)
        {
            var sb = new StringBuilder();
            var res = c.GetTypeByMetadataName(Ns + ".Resource");
            if (res == null) return "";
            foreach (var t in res.GetTypeMembers().OrderBy(t => t.Name, StringComparer.Ordinal))
                foreach (var f in t.GetMembers().OfType<IFieldSymbol>())
                    sb.Append(t.Name).Append('|').Append(f.Name).Append('|')
                      .Append(f.HasConstantValue && f.ConstantValue is int v ? v.ToString() : "").Append('\n');
            return sb.ToString();
        }

        static void Emit(SourceProductionContext spc, IEnumerable<string> files, string existingText)
        {
            var existing = new Dictionary<string, Dictionary<string, int?>>();
            foreach (var line in existingText.Split('\n').Where(l => l.Length > 0))
            {
                var p = line.Split('|');
                if (!existing.TryGetValue(p[0], out var d)) existing[p[0]] = d = new Dictionary<string, int?>();
                d[p[1]] = p[2].Length > 0 ? int.Parse(p[2]) : (int?)null;
            }
            var names = new Dictionary<string, SortedSet<string>>();
            var styleables = new SortedDictionary<string, List<string>>(StringComparer.Ordinal);
            var pins = new Dictionary<string, int>();
            foreach (var line in files.SelectMany(f => f.Split('\n')))
            {
                if (line.StartsWith("!"))
                {
                    var p2 = line.Substring(1).Split(new[] { '|' }, 2);
                    spc.ReportDiagnostic(Diagnostic.Create(BadXml, Location.None, p2[0], p2.Length > 1 ? p2[1] : ""));
                    continue;
                }
                var p = line.Split('|');
                if (p.Length < 2 || p[1].Length == 0) continue;
                string name = Ident(p[1]);
                if (p[0] == "Public") { pins[p[1] + "|" + Ident(p[2])] = int.Parse(p[3]); continue; }
                if (p[0] == "Styleable") { if (!styleables.ContainsKey(name)) styleables[name] = p[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList(); continue; }
                if (!names.TryGetValue(p[0], out var set)) names[p[0]] = set = new SortedSet<string>(StringComparer.Ordinal);
                set.Add(name);
            }

            var usedTT = new HashSet<int>(existing.Values.SelectMany(d => d.Values).Where(v => v.HasValue && (v.Value >> 24) == 0x7f).Select(v => (v.Value >> 16) & 0xff));
            var values = new Dictionary<string, Dictionary<string, int>>();
            int nextTT = 1;
            var sb = new StringBuilder("// <auto-generated/> by VelriDor.ResourceGenerator from Resources/\n#pragma warning disable 1591\nnamespace " + Ns + "\n{\n\tpublic partial class Resource\n\t{\n");
            foreach (var cls in Types.Select(t => t[1]))
            {
                existing.TryGetValue(cls, out var have);
                var held = (have?.Values ?? Enumerable.Empty<int?>()).Where(v => v.HasValue && (v.Value >> 24) == 0x7f).Select(v => v.Value).ToList();
                int tt, start = 0;
                if (held.Count > 0 && held.Select(v => (v >> 16) & 0xff).Distinct().Count() == 1)
                { tt = (held[0] >> 16) & 0xff; start = held.Max(v => v & 0xffff) + 1; }
                else { while (usedTT.Contains(nextTT)) nextTT++; tt = nextTT++; }
                var map = values[cls] = new Dictionary<string, int>();
                if (have != null) foreach (var kv in have) if (kv.Value.HasValue) map[kv.Key] = kv.Value.Value;
                if (!names.TryGetValue(cls, out var set)) continue;
                var fresh = set.Where(n => have == null || !have.ContainsKey(n.TrimStart('@'))).ToList();
                if (fresh.Count == 0) continue;
                sb.Append("\t\tpublic partial class ").Append(cls).Append("\n\t\t{\n");
                var pinnedValues = new HashSet<int>(fresh.Where(n => pins.ContainsKey(cls + "|" + n)).Select(n => pins[cls + "|" + n]));
                int next = start;
                for (int i = 0; i < fresh.Count; i++)
                {
                    if (!pins.TryGetValue(cls + "|" + fresh[i], out int v))
                    {
                        while (pinnedValues.Contains((0x7f << 24) | (tt << 16) | next)) next++;
                        v = (0x7f << 24) | (tt << 16) | next++;
                    }
                    map[fresh[i].TrimStart('@')] = v;
                    sb.Append("\t\t\tpublic const int ").Append(fresh[i]).Append(" = 0x").Append(v.ToString("x8")).Append(";\n");
                }
                sb.Append("\t\t}\n");
            }
            existing.TryGetValue("Styleable", out var haveStyleable);
            var styleSb = new StringBuilder();
            foreach (var kv in styleables)
            {
                if (haveStyleable != null && haveStyleable.ContainsKey(kv.Key.TrimStart('@'))) continue;
                var attrIds = kv.Value.Select(a => a.Contains(":") || !values["Attribute"].TryGetValue(a, out var id) ? 0 : id);
                styleSb.Append("\t\t\tpublic static int[] ").Append(kv.Key).Append(" = new int[] { ")
                       .Append(string.Join(", ", attrIds.Select(v => "0x" + v.ToString("x8")))).Append(" };\n");
                for (int i = 0; i < kv.Value.Count; i++)
                    styleSb.Append("\t\t\tpublic const int ").Append(Ident(kv.Key.TrimStart('@') + "_" + kv.Value[i].Replace(':', '_'))).Append(" = ").Append(i).Append(";\n");
            }
            if (styleSb.Length > 0) sb.Append("\t\tpublic partial class Styleable\n\t\t{\n").Append(styleSb).Append("\t\t}\n");
            sb.Append("\t}\n}\n");
            spc.AddSource("Resource.Designer.g.cs", sb.ToString());
        }

        static string Ident(string name)
        {
            var chars = name.Select(ch => char.IsLetterOrDigit(ch) || ch == '_' ? ch : '_').ToArray();
            var s = new string(chars);
            if (s.Length > 0 && char.IsDigit(s[0])) s = "_" + s;
            return SyntaxFacts.GetKeywordKind(s) != SyntaxKind.None ? "@" + s : s;
        }
    }
}

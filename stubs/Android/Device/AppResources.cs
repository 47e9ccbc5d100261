// Part of the stand-in device (what aapt and the package manager do on a phone): the app's resource
// ids, found by reflection on its generated Resource class, the resource files copied beside its
// assembly (Resources/layout, menu, drawable...) and its Properties/AndroidManifest.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.StandIn
{
    internal sealed class AppResources
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        private readonly string _dir;
        private readonly Type _resource;
        private readonly Dictionary<string, Dictionary<string, int>> _ids = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, XDocument> _files = new();

        internal string PackageName { get; } = "com.app";
        internal int VersionCode { get; } = 1;
        internal string Label { get; }

        internal AppResources(Assembly app)
        {
            _dir = Path.GetDirectoryName(app.Location);
            _resource = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            var manifestPath = Path.Combine(_dir, "Properties", "AndroidManifest.xml");
            if (File.Exists(manifestPath))
            {
                var manifest = XDocument.Load(manifestPath).Root;
                PackageName = (string)manifest.Attribute("package") ?? PackageName;
                VersionCode = int.TryParse((string)manifest.Attribute(AndroidNs + "versionCode"), out var code) ? code : VersionCode;
                Label = (string)manifest.Element("application")?.Attribute(AndroidNs + "label");
            }
        }

        /// <summary>Name to id for one kind of resource (Layout, Id, Drawable, Menu, Style).</summary>
        internal Dictionary<string, int> Ids(string kind)
        {
            if (!_ids.TryGetValue(kind, out var map))
            {
                map = new Dictionary<string, int>();
                var nested = _resource?.GetNestedTypes().FirstOrDefault(t => string.Equals(t.Name, kind, StringComparison.OrdinalIgnoreCase));
                if (nested != null)
                    foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        map[field.Name] = (int)field.GetValue(null);
                _ids[kind] = map;
            }
            return map;
        }

        internal int Id(string kind, string name) => name != null && Ids(kind).TryGetValue(name, out var id) ? id : 0;

        internal string Name(string kind, int id) => Ids(kind).FirstOrDefault(p => p.Value == id).Key;

        /// <summary>"@+id/name" or "@layout/name" to the bare name.</summary>
        internal static string RefName(string reference) => reference?.Substring(reference.IndexOf('/') + 1);

        /// <summary>Resources/&lt;folder&gt;/&lt;name&gt;.xml for a layout or menu id.</summary>
        internal XDocument Xml(string kind, int id)
        {
            var name = Name(kind, id) ?? throw new ArgumentException($"no Resource.{kind} has id {id}");
            var key = kind + "/" + name;
            if (!_files.TryGetValue(key, out var doc))
            {
                // Only the unqualified folder such as Resources/layout is searched, so a variant
                // like layout-land or drawable-hdpi is never chosen, unlike Android, which picks
                // the folder that matches the device configuration.
                var folder = Path.Combine(_dir, "Resources", kind.ToLowerInvariant());
                var path = Directory.Exists(folder)
                    ? Directory.GetFiles(folder).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                    : null;
                if (path == null) throw new FileNotFoundException($"Resources/{kind.ToLowerInvariant()}/{name}.xml not found beside the app");
                _files[key] = doc = XDocument.Load(path);
            }
            return doc;
        }
    }
}

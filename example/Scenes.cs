// The host's scene table: for every scene name the code loads, the GameObjects, names, tags and
// components that the code looks up, with blank placeholder art in their asset fields. The real
// scenes are not in the repo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Scenes {
	/// <summary>The first scene: the one the web build starts with.</summary>
	public const string First = "Preloader";
	/// <summary>The folder of room files ("LevelW-R"), also read as a Resources folder; by default the
	/// sample rooms beside the program.</summary>
	public static string RoomsFolder = Path.Combine(AppContext.BaseDirectory, "rooms");

	static readonly Dictionary<string, Action> _table = new Dictionary<string, Action> {
		{ "Preloader", () => Add<Preloader>("Preloader") },
		{ "SceneLanguage", () => Add<LanguageSelector>("LanguageSelector") },
	};

	/// <summary>The scene names in build order: the table's, then the rooms.</summary>
	public static IEnumerable<string> Names {
		get {
			foreach (string n in _table.Keys) yield return n;
			foreach (string n in RoomBuilder.Names) yield return n;
		}
	}

	public static void Build(string name) {
		Action build;
		if (_table.TryGetValue(name, out build)) build();
		else if (RoomBuilder.IsRoom(name)) RoomBuilder.Build(name, RoomsFolder);
		else Console.Error.WriteLine("error: the scene table has no scene " + name);
	}

	/// <summary>A new object of that name with the component, its asset fields given placeholder art.</summary>
	public static T Add<T>(string name) where T : Component { return Add<T>(new GameObject(name)); }

	public static T Add<T>(GameObject go) where T : Component {
		T c = go.AddComponent<T>();
		Art(c);
		return c;
	}

	/// <summary>Gives every empty asset field of the component blank placeholder art named after the field;
	/// arrays of art get the length given for them.</summary>
	public static void Art(Component c, params object[] arrayLengths) {
		Dictionary<string, int> lengths = new Dictionary<string, int>();
		for (int i = 0; i + 1 < arrayLengths.Length; i += 2) lengths[(string)arrayLengths[i]] = (int)arrayLengths[i + 1];
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			Type t = f.FieldType;
			if (t.IsArray && lengths.ContainsKey(f.Name)) {
				Array a = Array.CreateInstance(t.GetElementType(), lengths[f.Name]);
				for (int i = 0; i < a.Length; i++) a.SetValue(Placeholder(t.GetElementType(), f.Name + i), i);
				f.SetValue(c, a);
			} else if (f.GetValue(c) == null) {
				object v = Placeholder(t, f.Name);
				if (v != null) f.SetValue(c, v);
			}
		}
	}

	static object Placeholder(Type t, string name) {
		if (t == typeof(Texture) || t == typeof(Texture2D)) return Texture.Placeholder(name);
		if (t == typeof(Material)) return Material.Placeholder(name);
		if (t == typeof(AudioClip)) return AudioClip.Placeholder(name);
		if (t == typeof(GUISkin)) return new GUISkin { name = name };
		return null;
	}
}

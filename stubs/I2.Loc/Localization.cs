// Stand-in for the I2 localisation library (not rebuilt), written for this project: terms from Resources/Terms.txt ("Term<TAB>text" lines).
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace I2.Loc {
	/// <summary>
	/// Holds only one language, read from one text file, where I2 keeps several languages and can
	/// switch between them.
	/// </summary>
	public static class ScriptLocalization {
		static Dictionary<string, string> _terms;

		static ScriptLocalization() { Host.Resetting += () => _terms = null; }

		public static string Get(string term) {
			if (_terms == null) {
				_terms = new Dictionary<string, string>();
				var file = Resources.Load<TextAsset>("Terms");
				if (file != null)
					foreach (var line in file.text.Split('\n')) {
						int tab = line.IndexOf('\t');
						if (tab > 0) _terms[line[..tab]] = line[(tab + 1)..].TrimEnd('\r').Replace("\\n", "\n");
					}
			}
			return term != null && _terms.TryGetValue(term, out var text) ? text : term;
		}
	}

	[JsonConverter(typeof(LocalizedStringJson))]
	public struct LocalizedString {
		public string mTerm;

		public LocalizedString(string term) { mTerm = term; }

		public static implicit operator LocalizedString(string term) => new LocalizedString(term);
		public static implicit operator string(LocalizedString s) => s.ToString();
		public override string ToString() => ScriptLocalization.Get(mTerm);
	}

	class LocalizedStringJson : JsonConverter<LocalizedString> {
		public override LocalizedString Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) => r.GetString();
		public override void Write(Utf8JsonWriter w, LocalizedString v, JsonSerializerOptions o) => w.WriteStringValue(v.mTerm);
	}
}

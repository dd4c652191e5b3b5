// Part of the engine stand-in: reads the plain text prefab format into a GameObject tree that is an asset (not in the scene).
//
//   # a comment
//   Root tag=MainCamera pos=0,10,0 active=false
//   	+UIPanel
//   	+MessagePopup titleLabel=@Title okButton=@Buttons/OK clip=$Sound/click names=a;b;c
//   	Title pos=0,120
//   		+UILabel text="Hello world" color=1,0,0
//
// An object line names a child of the object above it with less indentation; a "+Type" line adds that component (a type of
// the engine, the plug-ins or the game) and sets its serialized fields. Values are read by the field's type: numbers, bools,
// strings (quoted when they hold spaces), enum names, vectors and colours as "x,y[,z[,w]]", arrays as "a;b;c",
// "@path" a part of this prefab (a GameObject, its Transform or a component of the field's type; "@" is the root),
// "$path" an asset loaded with Resources.Load (a prefab, or a component of the field's type on it), clips as "name:length".
// The lines under a "+PlayMakerFSM" line (or those of a text asset named by its template=path, as PlayMaker's FSM templates
// are shared) define its state machine: "state Name" starts a state (the first is the start state), "on EVENT State" is a
// transition of the state, "any EVENT State" a global one, and any other line an action of the state (a type of
// HutongGames.PlayMaker.Actions, Reset() first) with its fields: FsmEvent by name, FsmString/FsmBool/FsmFloat by value,
// FsmOwnerDefault as "@path", others as above.
//   	+PlayMakerFSM
//   		state Walk
//   			SetMoveDirection moveDirection=Right
//   			on ATTACK Attack
//   		any GO_TO_HELL Dead
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using HutongGames.PlayMaker;

namespace UnityEngine
{
	internal static class PrefabLoader
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		sealed class Pending
		{
			public object target;
			public FieldInfo field;
			public string value;
		}

		internal static GameObject Parse(string text, string name)
		{
			List<KeyValuePair<int, GameObject>> stack = new List<KeyValuePair<int, GameObject>>();
			List<Pending> pending = new List<Pending>();
			GameObject root = null;
			PlayMakerFSM machine = null;
			int machineIndent = 0;
			int lineNumber = 0;
			foreach (string rawLine in text.Replace("\r", "").Split('\n')) {
				lineNumber++;
				string line = rawLine.TrimEnd();
				string trimmed = line.TrimStart();
				if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
				int indent = line.Length - trimmed.Length;
				while (stack.Count > 0 && stack[stack.Count - 1].Key >= indent) stack.RemoveAt(stack.Count - 1);
				List<string> tokens = Tokenize(trimmed);
				try {
					if ((object)machine != null && indent > machineIndent) {
						AddFsmLine(machine.Fsm, tokens, pending);
						continue;
					}
					if (tokens[0].StartsWith("+")) {
						if (stack.Count == 0) throw new FormatException("a component needs an object above it");
						machine = AddComponent(stack[stack.Count - 1].Value, tokens, pending) as PlayMakerFSM;
						machineIndent = indent;
						continue;
					}
					machine = null;
					GameObject go = new GameObject(tokens[0], true);
					if (stack.Count > 0) go.transform.SetParent(stack[stack.Count - 1].Value.transform, false);
					else if ((object)root == null) root = go;
					else throw new FormatException("a prefab has one root");
					for (int i = 1; i < tokens.Count; i++) SetObjectValue(go, tokens[i]);
					stack.Add(new KeyValuePair<int, GameObject>(indent, go));
				} catch (Exception e) {
					throw new FormatException("prefab " + name + " line " + lineNumber + ": " + e.Message, e);
				}
			}
			if ((object)root == null) throw new FormatException("prefab " + name + " is empty");
			foreach (Pending p in pending) p.field.SetValue(p.target, ParseValue(p.value, p.field.FieldType, root));
			return root;
		}

		static void SetObjectValue(GameObject go, string token)
		{
			string key, value;
			Split(token, out key, out value);
			switch (key) {
				case "active": go.activeSelf = bool.Parse(value); break;
				case "tag": go.tag = value; break;
				case "pos": go.transform.localPosition = (Vector3)ParseValue(value, typeof(Vector3), null); break;
				case "layer": go.layer = int.Parse(value); break;
				default: throw new FormatException("unknown object setting " + key);
			}
		}

		static Component AddComponent(GameObject go, List<string> tokens, List<Pending> pending)
		{
			string typeName = tokens[0].Substring(1);
			Type type = FindType(typeName, typeof(Component), "UnityEngine.");
			if (type == null) throw new FormatException("unknown component type " + typeName);
			Component c = go.AddComponent(type);
			for (int i = 1; i < tokens.Count; i++) {
				string key, value;
				Split(tokens[i], out key, out value);
				if (key == "enabled" && c is Behaviour) {
					((Behaviour)c).enabledSelf = bool.Parse(value);
				} else if (key == "template" && c is PlayMakerFSM) {
					TextAsset template = (TextAsset)Resources.Load(value, typeof(TextAsset));
					if ((object)template == null) throw new FormatException("no template " + value);
					foreach (string line in template.text.Replace("\r", "").Split('\n')) {
						if (line.Trim().Length > 0 && !line.Trim().StartsWith("#")) AddFsmLine(((PlayMakerFSM)c).Fsm, Tokenize(line.Trim()), pending);
					}
				} else {
					SetField(c, key, value, pending);
				}
			}
			return c;
		}

		static void SetField(object target, string key, string value, List<Pending> pending)
		{
			FieldInfo field = FindField(target.GetType(), key);
			if (field == null) throw new FormatException(target.GetType().Name + " has no serialized field " + key);
			if (field.FieldType == typeof(FsmOwnerDefault)) {
				FsmOwnerDefault owner = new FsmOwnerDefault();
				field.SetValue(target, owner);
				SetField(owner, "gameObject", value, pending);
				return;
			}
			Pending p = new Pending();
			p.target = target;
			p.field = field;
			p.value = value;
			pending.Add(p);
		}

		// A line of a state machine: a state, a transition or an action of the last state.
		static void AddFsmLine(Fsm fsm, List<string> tokens, List<Pending> pending)
		{
			FsmState state = fsm.States.Count > 0 ? fsm.States[fsm.States.Count - 1] : null;
			if (tokens[0] == "state") {
				state = new FsmState();
				state.Name = tokens[1];
				fsm.States.Add(state);
			} else if (tokens[0] == "any") {
				fsm.GlobalTransitions.AddTransition(tokens[1], tokens[2]);
			} else if (state == null) {
				throw new FormatException("a state first: " + tokens[0]);
			} else if (tokens[0] == "on") {
				state.AddTransition(tokens[1], tokens[2]);
			} else {
				Type type = FindType(tokens[0], typeof(FsmStateAction), "HutongGames.PlayMaker.Actions.");
				if (type == null) throw new FormatException("unknown action " + tokens[0]);
				FsmStateAction action = (FsmStateAction)Activator.CreateInstance(type);
				action.Reset();
				for (int i = 1; i < tokens.Count; i++) {
					string key, value;
					Split(tokens[i], out key, out value);
					SetField(action, key, value, pending);
				}
				state.Actions.Add(action);
			}
		}

		internal static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
				if (f != null) return Cloner.IsSerialized(f) ? f : null;
			}
			return null;
		}

		static Type FindType(string name, Type kind, string space)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name) ?? a.GetType(space + name);
				if (t != null && kind.IsAssignableFrom(t)) return t;
			}
			return null;
		}

		static void Split(string token, out string key, out string value)
		{
			int eq = token.IndexOf('=');
			if (eq < 0) throw new FormatException("expected key=value, not " + token);
			key = token.Substring(0, eq);
			value = token.Substring(eq + 1);
		}

		static List<string> Tokenize(string line)
		{
			List<string> tokens = new List<string>();
			StringBuilder current = new StringBuilder();
			bool quoted = false, any = false;
			for (int i = 0; i < line.Length; i++) {
				char ch = line[i];
				if (ch == '"') {
					quoted = !quoted;
					any = true;
				} else if (char.IsWhiteSpace(ch) && !quoted) {
					if (any || current.Length > 0) tokens.Add(current.ToString());
					current.Length = 0;
					any = false;
				} else {
					current.Append(ch);
				}
			}
			if (any || current.Length > 0) tokens.Add(current.ToString());
			return tokens;
		}

		internal static object ParseValue(string value, Type type, GameObject root)
		{
			if (type.IsArray) {
				string[] parts = value.Length == 0 ? new string[0] : value.Split(';');
				Array array = Array.CreateInstance(type.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++) array.SetValue(ParseValue(parts[i], type.GetElementType(), root), i);
				return array;
			}
			if (type == typeof(string)) return value;
			if (type == typeof(FsmEvent)) return new FsmEvent { Name = value };
			if (type == typeof(FsmString)) return (FsmString)value;
			if (type == typeof(FsmBool)) return (FsmBool)bool.Parse(value);
			if (type == typeof(FsmFloat)) return (FsmFloat)float.Parse(value, CultureInfo.InvariantCulture);
			if (type.IsEnum) return Enum.Parse(type, value, true);
			if (type.IsPrimitive) return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color)) {
				float[] f = Floats(value);
				if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
				if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
				return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
			}
			if (type == typeof(AnimationClip)) return AnimationClip.Parse(value);
			if (typeof(Object).IsAssignableFrom(type)) {
				GameObject go;
				if (value.StartsWith("@")) {
					go = value.Length == 1 ? root : ((object)root.transform.Find(value.Substring(1)) == null ? null : root.transform.Find(value.Substring(1)).gameObject);
					if ((object)go == null) throw new FormatException("no part " + value + " in the prefab");
				} else if (value.StartsWith("$")) {
					Object asset = Resources.Load(value.Substring(1), typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type);
					if ((object)asset == null) throw new FormatException("no asset " + value);
					go = asset as GameObject;
					if ((object)go == null) return asset;
				} else {
					throw new FormatException("a reference starts with @ or $: " + value);
				}
				if (type.IsAssignableFrom(typeof(GameObject))) return go;
				Component c = go.GetComponent(type);
				if ((object)c == null) throw new FormatException(value + " has no " + type.Name);
				return c;
			}
			throw new FormatException("cannot read a " + type.Name + " from prefab data");
		}

		static float[] Floats(string value)
		{
			string[] parts = value.Split(',');
			float[] f = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++) f[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
			return f;
		}
	}
}

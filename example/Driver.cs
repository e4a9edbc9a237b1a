// The example start, driver part: does the engine's and the player's part at run time. It runs one typed command
// (a tap on a button's handler, typing into a field, a key, the app resuming, waiting), steps frames until the game
// is idle (no download pending, no server request queued), then prints the screen: every visible UILabel as
// `path: text`, followed by what the app reported (opened URLs, shares, ads, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Example
{
	public class Driver
	{
		const int SettleFrames = 5, MaxFrames = 3000;
		const double MaxSeconds = 30;
		static readonly MethodInfo findAll = typeof(Engine).GetMethod("FindAll");

		public Driver() { }

		/// <summary>Runs one command line, steps until idle and returns the screen (or an error line and the screen).</summary>
		public string Execute(string line)
		{
			string error = null;
			try { error = Run((line ?? "").Trim()); }
			catch (Exception ex) { error = "error: " + ex.GetType().Name + ": " + ex.Message; }
			string screen = Screen();
			return error == null ? screen : error + "\n" + screen;
		}

		string Run(string line)
		{
			string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string rest = words.Length > 1 ? words[1] : "";
			switch (words.Length == 0 ? "show" : words[0])
			{
				case "tap": return Tap(rest);
				case "type": return TypeText(rest);
				case "key":
					KeyCode key;
					if (!Enum.TryParse(rest.Trim(), out key)) return "error: unknown key " + rest;
					Input.PressKey(key);
					break;
				case "resume":
					Engine.Broadcast("OnApplicationFocus", true);
					Engine.Broadcast("OnApplicationPause", false);
					break;
				case "wait":
					float seconds;
					if (!float.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
						return "error: wait needs seconds";
					for (int i = 0; i < (int)Math.Ceiling(seconds / Engine.frameTime); i++) Frame();
					break;
				case "show": case "quit": break;
				default: return "error: unknown command " + words[0];
			}
			StepUntilIdle();
			return null;
		}

		/// <summary>Steps frames until no download or server request is pending, then a few more so coroutines settle.</summary>
		static void StepUntilIdle()
		{
			Stopwatch clock = Stopwatch.StartNew();
			int quiet = 0;
			for (int frame = 0; frame < MaxFrames && quiet < SettleFrames && clock.Elapsed.TotalSeconds < MaxSeconds; frame++)
			{
				bool busy = Busy();
				Frame();
				quiet = busy || Busy() ? 0 : quiet + 1;
			}
		}

		// While a download is pending, a frame lasts up to its real time (until the download is done), so the game's
		// timeouts (counted in Time.time) never run ahead of the network.
		static void Frame()
		{
			Stopwatch frameClock = Stopwatch.StartNew();
			while (Engine.HasPendingWork() && frameClock.Elapsed.TotalSeconds < Engine.frameTime) Thread.Sleep(1);
			Engine.Step();
		}

		static bool Busy()
		{
			ServerManager sm = ServerManager.instance;
			return Engine.HasPendingWork() || (sm != null && (sm.GetConnectionListCount() > 0 || sm.GetInitialConnectionListCount() > 0));
		}

		// "Type[#n].Member" -> the n-th live instance of the game type (prefab templates left out) and the member name.
		static object Target(string spec, out string member, out string error)
		{
			member = null;
			error = null;
			int dot = spec.LastIndexOf('.');
			if (dot < 0) { error = "error: expected Type[#n].Member, got " + spec; return null; }
			member = spec.Substring(dot + 1);
			string typeName = spec.Substring(0, dot);
			int n = 0, hash = typeName.IndexOf('#');
			if (hash >= 0 && !int.TryParse(typeName.Substring(hash + 1), out n)) { error = "error: bad index in " + spec; return null; }
			if (hash >= 0) typeName = typeName.Substring(0, hash);
			Type type = typeof(GlobalManager).Assembly.GetType(typeName);
			if (type == null || !typeof(Component).IsAssignableFrom(type)) { error = "error: unknown type " + typeName; return null; }
			List<object> all = new List<object>();
			foreach (Component c in (IList)findAll.MakeGenericMethod(type).Invoke(null, null))
				if (!Scene.IsPrefab(c.gameObject)) all.Add(c);
			if (n >= all.Count) { error = "error: no " + typeName + "#" + n + " (" + all.Count + " live)"; return null; }
			return all[n];
		}

		string Tap(string rest)
		{
			string[] parts = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string name, error;
			object target = Target(parts.Length > 0 ? parts[0] : "", out name, out error);
			if (target == null) return error;
			MethodInfo method = null;
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
				if (m.Name == name && m.GetParameters().Length == (parts.Length > 1 ? 1 : 0)) method = m;
			if (method == null) return "error: no method " + target.GetType().Name + "." + name + (parts.Length > 1 ? "(arg)" : "()");
			object[] args = null;
			if (parts.Length > 1)
			{
				Type p = method.GetParameters()[0].ParameterType;
				try { args = new[] { p.IsEnum ? Enum.Parse(p, parts[1]) : Convert.ChangeType(parts[1], p, System.Globalization.CultureInfo.InvariantCulture) }; }
				catch (Exception) { return "error: cannot read '" + parts[1] + "' as " + p.Name; }
			}
			string result = null;
			try
			{
				object value = method.Invoke(target, args);
				if (value is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException ex)
			{
				Exception inner = ex.InnerException ?? ex;
				string at = (inner.StackTrace ?? "").Split('\n')[0].Trim();
				result = "error: " + inner.GetType().Name + ": " + inner.Message + (at.Length > 0 ? " (" + at + ")" : "");
			}
			StepUntilIdle();
			return result;
		}

		string TypeText(string rest)
		{
			string[] parts = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string name, error;
			object target = Target(parts.Length > 0 ? parts[0] : "", out name, out error);
			if (target == null) return error;
			FieldInfo field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
			object widget = field == null ? null : field.GetValue(target);
			string text = parts.Length > 1 ? parts[1] : "";
			if (widget is UIInput input) input.value = text;
			else if (widget is UILabel label) label.text = text;
			else return "error: " + target.GetType().Name + "." + name + " is not a UIInput or UILabel";
			StepUntilIdle();
			return null;
		}

		/// <summary>Every active UILabel with text, in hierarchy order, then the app's reports (which it clears).</summary>
		public string Screen()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject g in Engine.FindAll<GameObject>())
				if (g.transform.parent == null) Walk(g, null, sb);
			foreach (string report in Engine.reports) sb.Append(report).Append('\n');
			Engine.reports.Clear();
			return sb.ToString();
		}

		static void Walk(GameObject g, string path, StringBuilder sb)
		{
			if (!g.activeInHierarchy) return;
			UILabel label = g.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text))
				sb.Append(path ?? g.name).Append(": ").Append(label.text.Replace("\r", "").Replace("\n", "\\n")).Append('\n');
			for (int i = 0; i < g.transform.childCount; i++)
			{
				GameObject child = g.transform.GetChild(i).gameObject;
				Walk(child, path == null ? child.name : path + "/" + child.name, sb);
			}
		}
	}
}

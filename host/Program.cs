/*
 * The start: does the Unity player's part. Loads the main scene, runs frames, and reads commands
 * on standard input, one a line:
 *   wait SECONDS                 run the frames of that much game time
 *   call TYPE[#N].METHOD [ARG...] a tapped button: call a public method of the N-th live TYPE
 *   press TYPE[#N] [SECONDS]     OnPress(true), that many seconds of frames held (none by default), then OnPress(false)
 *   key NAME                     a key (ESCAPE: the back key) down during the next frame
 *   pause SECONDS                the app to the background and back: OnApplicationPause(true), that many seconds
 *                                pass on the game's clock without frames, then OnApplicationPause(false)
 *   screen                       the text of every active label, and the open popups
 *   quit                         OnApplicationQuit, the scene unloads, then exit (as after Application.Quit, the exit popup's yes)
 * Errors the engine logs are printed as they appear.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class GameHost
{
	public static string SceneFile = Path.Combine(AppContext.BaseDirectory, "Main.scene");

	TextWriter m_Out;
	int m_nErrorCount = 0;

	public GameHost(TextWriter output)
	{
		m_Out = output;
	}

	// 플레이어처럼 메인 씬을 읽고, 로딩 화면이 걷히고(1.1초) 첫 실행의 환영 팝업이 뜰(1초 뒤) 때까지 돌린다.
	public void Boot()
	{
		m_nErrorCount = Engine.Errors.Count;
		Engine.Start(SceneFile);
		Engine.Run(2.5f);
		PrintErrors();
	}

	// Returns false after quit.
	public bool Execute(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;

		string arg = words.Length > 1 ? words[1].Trim() : null;
		try
		{
			switch (words[0])
			{
			case "wait":
				Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "call":
				Call(arg);
				break;
			case "press":
				Press(arg);
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Engine.Frame(1f / 30f);
				break;
			case "pause":
				Engine.Pause(true);
				Engine.ClockOffset += TimeSpan.FromSeconds(double.Parse(arg, CultureInfo.InvariantCulture));
				Engine.Pause(false);
				break;
			case "screen":
				Screen();
				break;
			case "quit":
				Engine.Quit();
				PrintErrors();
				Engine.Shutdown();
				return false;
			default:
				m_Out.WriteLine("unknown command: " + words[0]);
				break;
			}
		}
		catch (TargetInvocationException e)
		{
			// 버튼 처리 중 예외는 Unity처럼 로그에 남고 게임은 계속된다.
			Debug.LogException(e.InnerException);
		}
		catch (Exception e)
		{
			m_Out.WriteLine("bad command: " + line + " (" + e.Message + ")");
		}
		PrintErrors();
		// Application.Quit (the exit popup's yes) ends the run as the player would: OnApplicationQuit saves first.
		return Engine.QuitRequested ? Execute("quit") : true;
	}

	// TYPE or TYPE#N: the N-th live component of that type (active objects, as a tap finds them).
	public static Component Find(string name)
	{
		int index = 0;
		int sharp = name.IndexOf('#');
		if (sharp >= 0)
		{
			index = int.Parse(name.Substring(sharp + 1));
			name = name.Substring(0, sharp);
		}
		Type type = new Assembly[] { typeof(GameMain).Assembly, typeof(Component).Assembly }.SelectMany(a => a.GetTypes())
			.First(t => typeof(Component).IsAssignableFrom(t) && (t.Name == name || t.FullName == name));
		return (Component)UnityEngine.Object.FindObjectsOfType(type)[index];
	}

	void Call(string arg)
	{
		string[] parts = arg.Split(new char[] { ' ' }, 2);
		int dot = parts[0].LastIndexOf('.');
		Component target = Find(parts[0].Substring(0, dot));
		string methodName = parts[0].Substring(dot + 1);
		// 인자 여럿은 빈칸으로 나눈다 (NGUI가 인스펙터에 적힌 인자로 부르듯); 맞는 메서드가 없으면 통째로 한 인자.
		string[] args = parts.Length > 1 ? parts[1].Split(' ') : new string[0];
		Func<int, MethodInfo> find = count => target.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= count && m.GetParameters().Count(p => !p.IsOptional) <= count);
		MethodInfo method = find(args.Length);
		if (method == null)
		{
			args = new string[] { parts[1] };
			method = find(1);
		}

		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[parameters.Length];
		for (int i = 0; i < values.Length; ++i)
		{
			Type type = parameters[i].ParameterType;
			if (i >= args.Length)
				values[i] = Type.Missing;
			else if (type.IsEnum)
				values[i] = Enum.Parse(type, args[i], true);
			else
				values[i] = System.Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
		}
		method.Invoke(target, values);
	}

	void Press(string arg)
	{
		string[] parts = arg.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float seconds = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 0f;
		Component target = Find(parts[0]);
		MethodInfo method = target.GetType().GetMethod("OnPress", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		method.Invoke(target, new object[] { true });
		Engine.Run(seconds);
		method.Invoke(target, new object[] { false });
	}

	void Screen()
	{
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
		{
			Transform t = label.transform;
			while (t != null && t.GetComponent<UIPanel>() == null)
				t = t.parent;
			if (!string.IsNullOrEmpty(label.text) && (t == null || t.GetComponent<UIPanel>().alpha > 0))
				m_Out.WriteLine(label.gameObject.name + ": " + label.text.Replace("\n", "\\n"));
		}
		foreach (DormeBex.PopupBase popup in UnityEngine.Object.FindObjectsOfType<DormeBex.PopupBase>())
		{
			m_Out.WriteLine("popup " + popup.gameObject.name);
		}
	}

	void PrintErrors()
	{
		for (; m_nErrorCount < Engine.Errors.Count; ++m_nErrorCount)
		{
			m_Out.WriteLine("error: " + Engine.Errors[m_nErrorCount]);
		}
	}
}

public class Program
{
	public static void Main(string[] args)
	{
		GameHost host = new GameHost(Console.Out);
		host.Boot();

		string line;
		while ((line = Console.ReadLine()) != null && host.Execute(line))
		{
		}
	}
}

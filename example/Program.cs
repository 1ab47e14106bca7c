// Does the host's part: loads GameMgr's scene, runs the frames and reads commands.
using System;
using System.Reflection;
using UnityEngine;

public class Program {

	static UIPanel[] panels;
	static GoogleMobileADScript ads;

	/// <summary>
	/// Reflection gives each public GameObject field of GameMgr a fresh object named after it, and
	/// each Component-typed field a new object carrying that type; the lines below dereference
	/// these fields, so they must come after.
	/// </summary>
	public static GameMgr load()
	{
		// Clears every object and pending coroutine, so a second load, as the tests do, starts
		// from an empty scene.
		Engine.unload();
		GameMgr game = new GameObject("GameMgr").AddComponent<GameMgr>();
		foreach(FieldInfo field in typeof(GameMgr).GetFields())
		{
			if(field.FieldType == typeof(GameObject))
			{
				field.SetValue(game, new GameObject(field.Name));
			}
			else if(field.FieldType.IsSubclassOf(typeof(Component)))
			{
				field.SetValue(game, new GameObject(field.Name).AddComponent(field.FieldType));
			}
		}
		game.targetMan.AddComponent<Moveing>();
		game.apple.AddComponent<CreateOnDestroy>();
		// (23, 5, -19) is the apple's standing place; the apple and man commands drop it to y 0.
		game.apple.transform.position = new Vector3(23, 5, -19);
		game.bowobject.AddComponent<Bow>();
		game.comboText.AddComponent<TextMesh>();
		game.comboText.AddComponent<ComboObject>();
		// Clones named comboText(Clone) copy these components, which status and the tests read.
		game.comboText.AddComponent<Rigidbody>();
		panels = new UIPanel[] { game.menuboard, game.gameoverpanel, game.levelupPanel, game.nextbuttonPanel };
		foreach(UIPanel panel in panels)
		{
			TweenPosition tween = panel.gameObject.AddComponent<TweenPosition>();
			// Each panel starts off screen at tween.from while tween.to stays at the origin, where
			// status counts it as in.
			panel.transform.position = tween.from = new Vector3(0, 1000, 0);
		}
		game.targetpointup.transform.position = new Vector3(0, 1.5f, 0);
		game.targetpointdown.transform.position = new Vector3(0, 1.0f, 0);
		game.levelsscore = new[] { 20, 40, 60, 80, 100 };
		game.levelsarrow = new[] { 10, 9, 8, 7, 6 };
		ads = new GameObject("GoogleADMob").AddComponent<GoogleMobileADScript>();
		// One frame lets every script run Awake and Start before the first command.
		Engine.frame();
		return game;
	}
	
	public static string command(GameMgr game, string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Bow bow = game.bowobject.GetComponent<Bow>();
		switch(words.Length == 0 ? "" : words[0])
		{
			case "start":
				game.enableUI();
				break;
			case "shoot" when words.Length == 4:
				// The arrow is spent before the hit is reported.
				bow.arrowCount--;
				game.hitSomething(new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3])));
				break;
			case "apple":
			case "man":
				bow.arrowCount--;
				game.apple.transform.position = new Vector3(23, 0, -19);
				game.apple.transform.rotation = new Quaternion { x = 1 };
				game.apple.GetComponent<CreateOnDestroy>().killed = true;
				if(words[0] == "apple")
				{
					game.hitApple();
				}
				else
				{
					game.hitMan();
				}
				break;
			case "next":
				game.startnextlevel();
				break;
			case "wait" when words.Length == 2:
				// Advances game time in frames of Time.deltaTime until the seconds have passed.
				Engine.run(float.Parse(words[1]));
				break;
			default:
				return "commands: start, shoot X Y Z, apple, man, next, wait SECONDS";
		}
		// Only handled commands reach this frame; wrong words or word counts return the help text
		// without advancing time.
		Engine.frame();
		return status(game);
	}
	
	public static string status(GameMgr game)
	{
		string panelsin = "";
		foreach(UIPanel panel in panels)
		{
			if(Vector3.Distance(panel.transform.position, panel.GetComponent<TweenPosition>().to) == 0)
			{
				panelsin += " " + panel.gameObject.name;
			}
		}
		// FindLast gives the newest popup, since objects are appended to GameObject.all as they
		// are created.
		GameObject popup = GameObject.all.FindLast(found => found.name == "comboText(Clone)");
		return game.stagelabel.text + ", " + game.targetlabel.text + ", score " + game.scorelabel.text + ", best " + game.bestlabel.text
			+ ", arrows " + game.bownum.text + ", HUD " + (game.bownum.enabled ? "shown" : "hidden")
			+ ", player " + (game.player.activeSelf ? "shown " : "hidden ") + game.player.transform.position
			+ ", man " + game.targetMan.transform.position + ", apple " + game.apple.transform.position
			+ (game.apple.GetComponent<CreateOnDestroy>().killed ? " killed" : "") + ", panels in:" + panelsin
			+ ", banner " + (ads.GetBanner().shown ? "shown" : "hidden") + ", interstitials " + ads.interstitials
			+ ", popup " + (popup == null ? "none" : popup.GetComponent<TextMesh>().text);
	}
	
	public static void Main()
	{
		GameMgr game = load();
		Console.WriteLine(status(game));
		string line;
		while((line = Console.ReadLine()) != null)
		{
			Console.WriteLine(command(game, line));
		}
	}
}

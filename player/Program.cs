// The start: plays the Unity player's part for the scripts, and no more. It registers a builder for
// each scene the scripts load (the scenes themselves are not written), loads a first scene holding
// BootStrap, runs frames at 60 a second of stand-in time and reads commands from standard input:
//   tap NAME                  pointer down, up and click on the active object of that name
//   drag NAME X1 Y1 X2 Y2     pointer down, begin drag, drag, end drag, up, in screen pixels
//   move NAME X Y Z           physics' part: place an object (colliders it now meets are sent a collision)
//   wait SECONDS              run frames
// End of input quits (OnApplicationQuit). Debug.Log lines are its output.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Scenes.Boot();
		EngineLoop.RunFrame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Run(line);
		}
		EngineLoop.Quit();
	}

	/// <summary>One command line, followed by its frames.</summary>
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		float[] n = words.Skip(2).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
		switch (words[0])
		{
			case "tap": Pointer.Tap(words[1]); break;
			case "drag": Pointer.Drag(words[1], n[0], n[1], n[2], n[3]); break;
			case "move": Pointer.Move(words[1], new Vector3(n[0], n[1], n[2])); break;
			case "wait": EngineLoop.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			default: Console.WriteLine("Unknown command: " + line); break;
		}
	}
}

/// <summary>The scene builders, standing in for the scenes of the Unity project.</summary>
public static class Scenes
{
	public static void Register()
	{
		EngineLoop.RegisterScene("Home", () => Screen<HomeUI>("HomeUI"));
		EngineLoop.RegisterScene("Stage", () => Screen<StageUI>("StageUI"));
		EngineLoop.RegisterScene("Loading", () => Screen<LoadingUI>("LoadingUI"));
		for (int i = 1; i <= ConstantRes.GAME_MAX_LEVEL; i++)
		{
			EngineLoop.RegisterScene("Game_" + i, Game);
		}
	}

	/// <summary>The first scene: a camera and BootStrap, which opens Home.</summary>
	public static void Boot()
	{
		MainCamera();
		new GameObject("BootStrap").AddComponent<BootStrap>();
	}

	public static GameObject MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 2, -6);
		camera.AddComponent<Camera>();
		camera.AddComponent<AdstirPlugin>();
		return camera;
	}

	private static void Screen<T>(string name) where T : Component
	{
		MainCamera();
		new GameObject(name).AddComponent<T>();
	}

	/// <summary>A level: GameUI, a ball under its parent, a block in view, the spawn point, the
	/// touch panels (layer 8 under the ball, layer 9 ahead for shots) and StageManager.</summary>
	public static void Game()
	{
		MainCamera();
		new GameObject("GameUI").AddComponent<GameUI>();

		GameObject bullets = new GameObject("Bullets");
		GameObject ball = Body("Bullet", ConstantRes.TAG_BULLET, new Vector3(0, 0.5f, 0), Vector3.one);
		ball.AddComponent<SphereCollider>();
		ball.AddComponent<Bullet>();
		ball.transform.SetParent(bullets.transform);

		GameObject block = Body("Block", ConstantRes.TAG_TARGET, new Vector3(0, 0.5f, 10), Vector3.one);
		block.AddComponent<BoxCollider>();
		block.AddComponent<MeshRenderer>();
		block.AddComponent<TargetNormal>();

		GameObject respawn = new GameObject("Respawn");
		respawn.tag = "Respawn";
		respawn.transform.position = new Vector3(0, 0.5f, 0);

		GameObject centre = Panel("PlayerPanel", ConstantRes.LAYER_PANEL_RAYCAST, new Vector3(0, 0, 0), new Vector3(8, 0.1f, 12));
		GameObject left = Panel("PlayerPanelL", ConstantRes.LAYER_PANEL_RAYCAST, new Vector3(-7, 0, 0), new Vector3(6, 0.1f, 12));
		GameObject right = Panel("PlayerPanelR", ConstantRes.LAYER_PANEL_RAYCAST, new Vector3(7, 0, 0), new Vector3(6, 0.1f, 12));
		Panel("ShootPanel", ConstantRes.LAYER_SHOOT_RAYCAST, new Vector3(0, 0, 15), new Vector3(200, 200, 0.1f));

		// As in a loaded scene, the fields are set before StageManager wakes.
		GameObject manager = new GameObject("StageManager");
		manager.SetActive(false);
		StageManager stageManager = manager.AddComponent<StageManager>();
		stageManager._playerPanelCentre = centre;
		stageManager._playerPanelL = left;
		stageManager._playerPanelR = right;
		manager.SetActive(true);
	}

	private static GameObject Body(string name, string tag, Vector3 position, Vector3 scale)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = position;
		go.transform.localScale = scale;
		go.AddComponent<Rigidbody>();
		return go;
	}

	private static GameObject Panel(string name, int layer, Vector3 position, Vector3 size)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = position;
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}
}

/// <summary>The touch screen and physics' part, as the start program's commands play them.</summary>
public static class Pointer
{
	public static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) Console.WriteLine("No active object named " + name);
		return go;
	}

	private static PointerEventData Event(Vector2 position, Vector2 delta)
	{
		PointerEventData data = new PointerEventData(null);
		data.position = position;
		data.delta = delta;
		RaycastHit hit;
		Camera camera = Camera.main;
		if (camera != null && Physics.Raycast(camera.ScreenPointToRay(position), out hit))
			data.pointerCurrentRaycast = new RaycastResult { worldPosition = hit.point };
		return data;
	}

	private static void Send<T>(GameObject go, Action<T> handler)
	{
		foreach (T h in go.GetComponents<T>()) handler(h);
	}

	public static bool Tap(string name)
	{
		GameObject go = Find(name);
		return go != null && Tap(go);
	}

	/// <summary>A tap on that object, for a name several objects share (the stage buttons).</summary>
	public static bool Tap(GameObject go)
	{
		Vector2 centre = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		Input.mousePosition = centre;
		Input.mouseDown = true;
		PointerEventData data = Event(centre, Vector2.zero);
		Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
		Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
		Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
		EngineLoop.RunFrame();
		return true;
	}

	/// <summary>Five drag steps from the first point to the second, a frame after each.</summary>
	public static bool Drag(string name, float x1, float y1, float x2, float y2)
	{
		GameObject go = Find(name);
		if (go == null) return false;
		const int steps = 5;
		Vector2 from = new Vector2(x1, y1);
		Vector2 step = (new Vector2(x2, y2) - from) / steps;
		PointerEventData data = Event(from, Vector2.zero);
		Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
		Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
		EngineLoop.RunFrame();
		for (int i = 1; i <= steps; i++)
		{
			data = Event(from + step * i, step);
			Send<IDragHandler>(go, h => h.OnDrag(data));
			EngineLoop.RunFrame();
		}
		Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
		Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
		EngineLoop.RunFrame();
		return true;
	}

	/// <summary>Places the object; every collider its own now meets gets a collision from it, and it
	/// one from each, with the move as the relative velocity.</summary>
	public static bool Move(string name, Vector3 position)
	{
		GameObject go = Find(name);
		if (go == null) return false;
		Vector3 moved = position - go.transform.position;
		go.transform.position = position;
		Collider own = go.GetComponent<Collider>();
		if (own != null)
		{
			foreach (Collider other in Physics.OverlapSphere(position, own.bounds.extents.magnitude))
			{
				if (other.gameObject == go || !other.bounds.Intersects(own.bounds)) continue;
				string message = own.isTrigger || other.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter";
				go.SendMessage(message, message == "OnTriggerEnter" ? (object)other : new Collision(other.gameObject, moved), SendMessageOptions.DontRequireReceiver);
				other.gameObject.SendMessage(message, message == "OnTriggerEnter" ? (object)own : new Collision(go, -moved), SendMessageOptions.DontRequireReceiver);
			}
		}
		EngineLoop.RunFrame();
		return true;
	}
}

// UIControls bindings (every scene): axes "Vertical" and "Horizontal" move the selection;
// fire = Return / JoystickButton0, back = Backspace / JoystickButton1, pause = Escape / JoystickButton7.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// These indices are what Application.loadedLevel reports and what Program checks; Program
	/// starts the run with LoadScene(0), the splash.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(0, BuildSplash);
		Engine.RegisterScene(1, BuildMainMenu);
		Engine.RegisterScene(2, BuildLoading);
		Engine.RegisterScene(3, BuildLevel);
		Engine.RegisterScene(4, BuildEnd);
	}

	/// <summary>
	/// Places the object at the origin of its parent, or of the world when parent is null.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null)
	{
		return Obj(name, Vector3.zero, parent);
	}

	// position is local to parent
	public static GameObject Obj(string name, Vector3 position, Transform parent = null)
	{
		var go = new GameObject(name);
		// The parent is set before localPosition so the position is taken relative to it.
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// set runs right after AddComponent returns, letting callers fill fields in one expression;
	/// the component is returned for chaining.
	/// </summary>
	public static T Add<T>(GameObject go, System.Action<T> set = null) where T : Component
	{
		var c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	/// <summary>
	/// Returns the same object so it can be marked and still used inline.
	/// </summary>
	public static GameObject Prefab(GameObject go)
	{
		Engine.MakeAsset(go);
		return go;
	}

	public static AnimationClip Clip(string name, float length = 1f)
	{
		return new AnimationClip { name = name, length = length };
	}

	public static AudioClip Sound(string name, float length = 1f)
	{
		return new AudioClip { name = name, length = length };
	}

	public static Texture Tex(string name)
	{
		return new Texture { name = name };
	}

	public static Animation Anim(GameObject go, params string[] clipNames)
	{
		var a = Add<Animation>(go);
		foreach (var n in clipNames) {
			var c = Clip(n);
			a.AddClip(c, n);
			// The first name given becomes the default clip.
			if (a.clip == null) a.clip = c;
		}
		return a;
	}

	public static AudioSource Audio(GameObject go, string clipName, float length = 1f)
	{
		// playOnAwake is turned off so the source stays silent until a script plays it.
		return Add<AudioSource>(go, s => { s.clip = Sound(clipName, length); s.playOnAwake = false; });
	}

	// Placeholder art: an object with a renderer showing a blank texture named after it.
	public static GameObject Sprite(string name, Vector3 position, Transform parent = null)
	{
		var go = Obj(name, position, parent);
		// Every sprite gets its own Material, so changing one sprite's texture leaves the others
		// unchanged.
		Add<Renderer>(go).material = new Material { mainTexture = Tex(name) };
		return go;
	}

	public static GameObject MainCamera(Vector3 position)
	{
		var go = Obj("Main Camera", position);
		// The tag is what lets Camera.main find this camera.
		go.tag = "MainCamera";
		Add<Camera>(go);
		// The letterbox starts closed. CameraSystem copies the starting overlay values as its
		// targets in Awake, so nothing moves until a job sets new ones.
		Add<CameraSystem>(go, c => c.overlayDetails.letterBoxWidth = 0f);
		return go;
	}

	public static UIControls Controls(GameObject go)
	{
		return Add<UIControls>(go, c => {
			// Keyboard and joystick read the same axis name, so either input moves the selection.
			c.cycleUpDown.keyBoard = c.cycleUpDown.joystick = "Vertical";
			c.cycleRightLeft.keyBoard = c.cycleRightLeft.joystick = "Horizontal";
			c.fire.keyBoard = KeyCode.Return;
			c.fire.joystick = KeyCode.JoystickButton0;
			c.back.keyBoard = KeyCode.Backspace;
			c.back.joystick = KeyCode.JoystickButton1;
			c.pause.keyBoard = KeyCode.Escape;
			c.pause.joystick = KeyCode.JoystickButton7;
		});
	}

	// A hidden canvas; with scroll, its open and close play on two scroll animations.
	public static UICanvas Canvas(string name, Transform parent, bool scroll)
	{
		var go = Obj(name, parent);
		// Built inactive, so the canvas stays hidden until something shows it.
		go.SetActive(false);
		return Add<UICanvas>(go, c => {
			c.isPlayAnimation = scroll;
			// Non-scroll canvases get no scroll objects or clips at all.
			if (!scroll) return;
			// Each clip is registered under its own name in Scroll, so a canvas can play them by
			// these names.
			c.rScroll = Scroll(go, "RightScroll", c.rScrollOpen = Clip("a_RScrollOpen", 0.5f), c.rScrollClose = Clip("a_RScrollClose", 0.5f));
			c.lScroll = Scroll(go, "LeftScroll", c.lScrollOpen = Clip("a_LScrollOpen", 0.5f), c.lScrollClose = Clip("a_LScrollClose", 0.5f));
		});
	}

	static Animation Scroll(GameObject canvas, string name, AnimationClip open, AnimationClip close)
	{
		var a = Add<Animation>(Sprite(name, Vector3.zero, canvas.transform));
		a.AddClip(open, open.name);
		a.AddClip(close, close.name);
		return a;
	}

	/// <summary>
	/// A single button-effect schedule is made on the first MenuButton call and shared by every
	/// button built after it.
	/// </summary>
	static EventorSchedule _uiEffect;

	// An indexed button at (row, column) sending each message to its target when pressed.
	public static Button MenuButton(string name, Transform canvas, int row, int column, params (GameObject target, string message)[] press)
	{
		if (_uiEffect == null) {
			// The effect runs on start and plays a sparkle sound at its own position; it is then
			// marked as a prefab.
			_uiEffect = Schedule("UIButtonEffect", true);
			SoundJob(_uiEffect, 0f, "ui_sparkle", _uiEffect.transform);
			Prefab(_uiEffect.gameObject);
		}
		// Columns are 3 units apart on x and rows step down on y; for example, row 2, column 1
		// sits at (3, -2, 0).
		return Add<Button>(Sprite(name, new Vector3(column * 3f, -row, 0f), canvas), b => {
			b.isIndexed = true;
			b.rowIndex = row;
			b.columnIndex = column;
			// The default texture is the sprite's own blank texture; the hover texture is named
			// after the button plus "Hover".
			b.defaultTexture = b.renderer.material.mainTexture;
			b.hoverTexture = Tex(name + "Hover");
			// Targets and messages are parallel arrays, so the i-th message goes to the i-th
			// target; no pairs gives empty arrays.
			b.buttonPresstargets = press.Select(p => p.target).ToArray();
			b.buttonPressmessages = press.Select(p => p.message).ToArray();
			// Hover and press both trigger the same shared effect.
			b.eventButtonHover = b.eventButtonPress = _uiEffect;
			b.buttonChange = Sound("ui_change", 0.2f);
			b.buttonActivate = Sound("ui_activate", 0.3f);
			b.isScaleOnHover = true;
			b.scaleBy = 1.1f;
		});
	}

	public static EventorSchedule Schedule(string name, bool runOnStart = false, Transform parent = null)
	{
		// runOnStart is false by default, so the schedule waits until something else starts it.
		return Add<EventorSchedule>(Obj(name, parent), s => s.runOnStart = runOnStart);
	}

	public static EventorMessage Message(EventorSchedule s, float delay, params (GameObject target, string message)[] messages)
	{
		return Add<EventorMessage>(s.gameObject, j => {
			j.initialDelay = delay;
			// Each (target, message) pair becomes one package, in the given order.
			j.messages = messages.Select(m => new EventorMessagePackageDetails { target = m.target, message = m.message }).ToArray();
		});
	}

	// Overlay toward alpha (0 clears it: FadeOut).
	public static EventorCameraLetterBox Fade(EventorSchedule s, float delay, float alpha, float speed)
	{
		return Add<EventorCameraLetterBox>(s.gameObject, j => {
			j.initialDelay = delay;
			j.isFade = true;
			// A positive alpha fades in toward it; 0 or less is a FadeOut that clears the overlay.
			j.fadeType = alpha > 0f ? EventorCameraLetterBox.LetterBoxJob.FadeIn : EventorCameraLetterBox.LetterBoxJob.FadeOut;
			j.fadeAlpha = alpha;
			j.fadeSpeed = speed;
		});
	}

	public static EventorCameraLetterBox LetterBox(EventorSchedule s, float delay, float width, float speed)
	{
		return Add<EventorCameraLetterBox>(s.gameObject, j => {
			j.initialDelay = delay;
			j.isLetterBox = true;
			// letterBoxPosition is the width the letterbox moves toward.
			j.letterBoxPosition = width;
			j.letterBoxSpeed = speed;
		});
	}

	public static EventorAudio SoundJob(EventorSchedule s, float delay, string clip, Transform target, float length = 1f)
	{
		return Add<EventorAudio>(s.gameObject, j => {
			j.initialDelay = delay;
			j.clip = Sound(clip, length);
			j.target = target;
		});
	}

	static void BuildSplash()
	{
		// The overlay starts fully opaque, so the splash begins black.
		MainCamera(new Vector3(0f, 0f, -10f)).GetComponent<CameraSystem>().overlayDetails.alpha = 1f;
		var splash = Obj("SplashSceneManager");
		Add<SplashSceneManager>(splash);
		Add<AlphaAnimation>(Sprite("SplashLogo", Vector3.zero), a => {
			a.useInstanceMaterial = true;
			a.resetValueOnStart = true;
			a.startAlpha = 0f;
			a.endAlpha = 1f;
		});
		var s = Schedule("SplashSchedule", true);
		// The schedule first clears the overlay, then fades back to opaque from 3 s, and sends
		// LoadMainMenu to the splash manager at 3.5 s.
		Fade(s, 0f, 0f, 1f);
		Fade(s, 3f, 1f, 2f);
		Message(s, 3.5f, (splash, "LoadMainMenu"));
	}

	static void BuildMainMenu()
	{
		var cam = MainCamera(new Vector3(0f, 1f, -10f));
		Add<UIAudioManager>(Obj("UIAudioManager"));
		var menu = Obj("MainMenu");
		Add<InputProperties>(menu);
		var mainParent = Obj("MainCanvasParent");
		var creditsParent = Obj("CreditsCanvasParent");
		Add<UICanvasParent>(mainParent);
		Add<UICanvasParent>(creditsParent);
		var main = Canvas("MainCanvas", mainParent.transform, true);
		var credits = Canvas("CreditsCanvas", creditsParent.transform, true);
		MenuButton("Play", main.transform, 1, 1, (menu, "PlayMenuEvent"));
		// Credits hides the main canvas parent and shows the credits parent, swapping which canvas
		// is visible.
		MenuButton("Credits", main.transform, 2, 1, (mainParent, "Hide"), (creditsParent, "Show"));
		MenuButton("Quit", main.transform, 3, 1, (menu, "QuitGame"));
		var news = MenuButton("News", credits.transform, 1, 1);
		Add<OpenWebpage>(news.gameObject);
		// These replace the empty arrays MenuButton built, so pressing News sends OpenIndie to its
		// own object, where OpenWebpage sits.
		news.buttonPresstargets = new[] { news.gameObject };
		news.buttonPressmessages = new[] { "OpenIndie" };
		Add<Rotater>(Sprite("SunDisc", new Vector3(0f, 3f, 5f)), r => { r.axis = Vector3.forward; r.speed = 10f; });
		Add<SinWaveScript>(Sprite("Title", new Vector3(0f, 3f, 0f)), w => { w.speed = 1f; w.positionOffset = 0.1f; w.floatAroundPosition = 3f; });

		var play = Schedule("PlayMenuSchedule");
		// The message names are sent as written, so each reaches only a method with exactly that
		// name.
		Message(play, 0f, (menu, "DisbaleUIControls"), (mainParent, "Hide"));
		// The intro shot is a child of the play schedule at (0, 2, -6); the camera job moves there
		// over 5 s.
		var shot = Add<CameraJobContainer>(Obj("IntroShot", new Vector3(0f, 2f, -6f), play.transform), c => c.job.transition.transitionToJobTime = 5f);
		// At 0.5 s this job runs the intro camera job rather than a fade or letterbox.
		Add<EventorCameraLetterBox>(play.gameObject, j => {
			j.initialDelay = 0.5f;
			j.isRunJob = true;
			j.jobContainer = shot;
		});
		// Together with the following jobs, the letterbox opens to 0.12 at 0.5 s, narration plays
		// from 1 s for 5 s, and the overlay fades to opaque from 6 s.
		LetterBox(play, 0.5f, 0.12f, 0.2f);
		SoundJob(play, 1f, "intro_narration", cam.transform, 5f);
		Fade(play, 6f, 1f, 0.5f);

		// The menu manager receives the controls, the canvas to show first and the play schedule.
		Add<MainMenuUIManager>(menu, m => {
			m.uiControls = Controls(menu);
			m.initialActiveCanvas = main;
			m.playMenu = play;
		});
	}

	static void BuildLoading()
	{
		MainCamera(new Vector3(0f, 0f, -10f));
		var go = Obj("LoadingScreenManager");
		var controls = Controls(go);
		Add<UIManager>(go, u => u.uiControls = controls);
		// This canvas has no parent and no scroll animations.
		var canvas = Canvas("LoadingCanvas", null, false);
		Sprite("LoadingArt", Vector3.zero, canvas.transform);
		Add<TintAnimator>(Sprite("PressFire", new Vector3(0f, -3f, 0f), canvas.transform), t => {
			t.playOnAwake = true;
			t.isPingPong = true;
			t.endAlpha = 0.2f;
		});
		Add<LoadingScreenManager>(go, m => {
			m.loadingScreen = canvas;
			m.uiControls = controls;
			// Controller and keyboard hints share one position, so only one should be active at a
			// time; Status reads the first keyboard entry.
			m.controllerCanvases = new[] { Sprite("ControllerHints", new Vector3(0f, -2f, 0f), canvas.transform) };
			m.keyboardCanvases = new[] { Sprite("KeyboardHints", new Vector3(0f, -2f, 0f), canvas.transform) };
		});
	}

	static void BuildEnd()
	{
		MainCamera(new Vector3(0f, 0f, -10f));
		var go = Obj("WinSceneManager");
		var fadeOut = Schedule("FadeOutSchedule");
		// The schedule fades to opaque and then sends LoadMainMenu to the manager at 1.5 s; it
		// does not run on start.
		Fade(fadeOut, 0f, 1f, 1f);
		Message(fadeOut, 1.5f, (go, "LoadMainMenu"));
		Add<AlphaCutoutAnimation>(Sprite("TheEnd", new Vector3(0f, 2f, 0f)), a => { a.minAlphaValue = 1f; a.timeToLerp = 2f; });
		Add<WinSceneManager>(go, w => {
			w.fadeOut = fadeOut;
			w.uiControls = Controls(go);
			// Unlike the loading scene, these hint sprites have no parent canvas.
			w.controllerCanvases = new[] { Sprite("ControllerHints", new Vector3(0f, -2f, 0f)) };
			w.keyboardCanvases = new[] { Sprite("KeyboardHints", new Vector3(0f, -2f, 0f)) };
		});
	}
}

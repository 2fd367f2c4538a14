using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The four scenes of the build list, built in code as Unity would load them from its scene
/// files (see shared/scenes.md). Sprites are blank placeholders.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// These names are what Start and Application.LoadLevel look scenes up by.
		Engine.RegisterScene("StartScene", StartScene);
		Engine.RegisterScene("FightScene", FightScene);
		Engine.RegisterScene("MainScene", MainScene);
		Engine.RegisterScene("LoadScene", LoadScene);
	}

	static GameObject Make(string name, string tag = null, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		// Parent first, then the local position, so x, y and z are relative to the parent;
		// SetParent keeps the world position the object had before.
		go.transform.SetParent(parent?.transform);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Physics2D reports a pair only if at least one box is a trigger and the two boxes are under
	/// different Rigidbody2Ds, found on the object or an ancestor.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	static Text Label(GameObject parent, string name, string text = "", string tag = null)
	{
		Text label = Make(name, tag, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Button Press(GameObject parent, string name, Action click)
	{
		Button button = Make(name, null, parent).AddComponent<Button>();
		button.onClick.AddListener(click);
		return button;
	}

	/// <summary>
	/// Names run from name0 upward: Sprites("fish", 42) gives fish0 to fish41.
	/// </summary>
	static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

	static GameObject Fish()
	{
		GameObject fish = Make("Cod", "Fish");
		fish.AddComponent<SpriteRenderer>();
		Rigidbody2D body = fish.AddComponent<Rigidbody2D>();
		// No gravity, so the fish keeps its height unless something moves it.
		body.gravityScale = 0;
		// A solid box, so it only produces trigger messages against trigger boxes.
		Box(fish, 4, 2, false);
		fish.AddComponent<FishScript>();
		Make("Sprite2", null, fish).AddComponent<SpriteRenderer>();
		Engine.Prefab(fish);
		return fish;
	}

	static GameObject Camera(float x)
	{
		GameObject cam = Make("Main Camera", "MainCamera", null, x, 0, -10);
		cam.AddComponent<Camera>();
		return cam;
	}

	/// <summary>
	/// Edges are children of the camera and move with it; their triggers use the camera's body when
	/// it has one.
	/// </summary>
	static GameObject Edge(GameObject cam, string name, float x, float y, float width, float height, string tag = null)
	{
		GameObject edge = Make(name, tag, cam, x, y);
		Box(edge, width, height, true);
		return edge;
	}

	static void StartScene()
	{
		GameObject cam = Camera(0);
		StartSceneCamera spawner = cam.AddComponent<StartSceneCamera>();
		spawner.fish = Fish();
		spawner.fishSprites = Sprites("fish", 42);
		// Kinematic, so gravity never moves the camera, yet its edge colliders have a body for
		// trigger checks.
		cam.AddComponent<Rigidbody2D>().isKinematic = true;
		// Trigger edges 26 apart, at x = ±13 from the camera.
		Edge(cam, "RightCollider", 13, 0, 1, 12).AddComponent<FishCollision>();
		Edge(cam, "LeftCollider", -13, 0, 1, 12).AddComponent<FishCollision>();

		GameObject canvas = Make("Canvas");
		canvas.AddComponent<Canvas>();
		StartSceneCanvas start = canvas.AddComponent<StartSceneCanvas>();
		canvas.AddComponent<SimpleAds>();
		Label(canvas, "PleaseWaitText");
		DataPersistence data = Make("DataPersistence", "DataPersistence").AddComponent<DataPersistence>();
		Press(canvas, "StartButton", start.StartGame);
		Press(canvas, "ContinueButton", data.ContinueGameButton);
	}

	static void FightScene()
	{
		Camera(0).AddComponent<FightCamera>();

		GameObject canvas = Make("MainCanvas", "MainCanvas");
		canvas.AddComponent<Canvas>();
		FightScene2 fight = canvas.AddComponent<FightScene2>();
		fight.opponent = Fish();
		fight.fishSprites = Sprites("fish", 42);
		canvas.AddComponent<AudioSource>();
		Make("ScreenFader", null, canvas).AddComponent<Image>().color = Color.black;
		Label(canvas, "OpponentText");
		Label(canvas, "PlayerHealthText");
		Label(canvas, "OpponentHealthText");
		Make("YourSlider", null, canvas).AddComponent<Slider>();
		Make("OpponentSlider", null, canvas).AddComponent<Slider>();
		Label(canvas, "WinnerText", "", "WinnerText").gameObject.AddComponent<Animator>();
		Press(canvas, "BackButton", fight.LoadMainScene);

		// Neither trigger has a body, so each only meets boxes that do.
		Box(Make("Trigger", "Trigger", null, 3, 0), 1, 1, true).gameObject.AddComponent<Trigger>();
		Box(Make("OpponentTrigger", "OpponentTrigger", null, -3, 0), 1, 1, true).gameObject.AddComponent<Trigger>();
		Make("SlapAudio", "SlapAudio").AddComponent<AudioSource>();
	}

	static void MainScene()
	{
		Sprite[] fishSprites = Sprites("fish", 42);
		GameObject cam = Camera(-8.5f);
		MainCamera mainCamera = cam.AddComponent<MainCamera>();
		mainCamera.cod = Fish();
		mainCamera.fishSprites = fishSprites;
		cam.AddComponent<Rigidbody2D>().isKinematic = true;
		Edge(cam, "ColliderTop", 0, 7.5f, 0.2f, 0.2f).AddComponent<ColliderTop>();
		GameObject bottom = Edge(cam, "ColliderBottom", 0, -7.5f, 0.2f, 0.2f, "ColliderBottom");
		bottom.AddComponent<ColliderBottom>();
		// Disabled colliders are left out of trigger checks until enabled again.
		bottom.GetComponent<BoxCollider2D>().enabled = false;
		GameObject left = Edge(cam, "ColliderLeft", -15, 0, 1, 12);
		left.AddComponent<ColliderLeft>();
		left.AddComponent<FishCollision>();
		Edge(cam, "ColliderRight", 15, 0, 1, 12).AddComponent<ColliderRight>();

		// Two groups of water 14 apart; the edge colliders meet a group's surface tile at its
		// centre and move the group 28 ahead. Rows A-F lie 2 apart below it.
		GameObject water = Make("WaterGroups", "WaterGroups");
		// One list per row; each ends up with one tile per group, group 0 first.
		List<GameObject>[] rows = Enumerable.Range(0, 6).Select(i => new List<GameObject>()).ToArray();
		for (int g = 0; g < 2; g++)
		{
			GameObject group = Make("WaterGroup" + g, null, water, -14 + 14 * g);
			Box(Make("Water", "Water", group), 1, 1, false);
			for (int r = 0; r < 6; r++)
			{
				// Tags run WaterBottomA to WaterBottomF, and each tile's name equals its tag.
				string tag = "WaterBottom" + "ABCDEF"[r];
				GameObject tile = Make(tag, tag, group, 0, -2 * (r + 1));
				Box(tile, 14, 2, false);
				rows[r].Add(tile);
			}
		}
		mainCamera.waterBottomA = rows[0].ToArray();
		mainCamera.waterBottomB = rows[1].ToArray();
		mainCamera.waterBottomC = rows[2].ToArray();
		mainCamera.waterBottomD = rows[3].ToArray();
		mainCamera.waterBottomE = rows[4].ToArray();
		mainCamera.waterBottomF = rows[5].ToArray();

		Make("Dock", "Dock", null, 12, 0);
		// Only ChillDude's text carries a tag; BlackGuy has no tag at all.
		Person("ChillDude", "ChillDude", -7.5f, "ChillDudeText", "ChillDudeText").AddComponent<ChillDude>().gameObject.AddComponent<AudioSource>();
		Person("BlackGuy", null, -3, "BlackGuyText").AddComponent<BlackGuy>();
		Person("AsianGuy", "AsianGuy", 1.5f, "AsianGuyText").AddComponent<AsianGuy>().boatSprites = Sprites("boat", 6);
		Person("Dude", "Dude", 6, "DudeText").AddComponent<Dude>().rodSprites = Sprites("rod", 28);
		Make("DudeDing", "DudeDing").AddComponent<AudioSource>();

		GameObject playa = Make("Playa", "Playa", null, -7.5f, 0.36f, 2.23f);
		PlayerScript player = playa.AddComponent<PlayerScript>();
		Rigidbody2D boat = playa.AddComponent<Rigidbody2D>();
		boat.gravityScale = 0;
		// Drag scales the velocity by 1 / (1 + 2 × 0.02) ≈ 0.96 each step.
		boat.drag = 2;
		Box(playa, 2, 1, false);
		Animator rowing = playa.AddComponent<Animator>();
		rowing.AddEvent("Fishing", true, "ShowHook");
		rowing.AddEvent("Fishing", false, "HideHook");
		playa.AddComponent<AudioSource>();
		Make("PopAudio", null, playa).AddComponent<AudioSource>();
		Make("RowingAudio", null, playa).AddComponent<AudioSource>();
		GameObject playerText = Make("PlayerText", null, playa, 0, 1.5f);
		// Hidden renderer: Look shows a TextMesh only while its MeshRenderer is enabled.
		playerText.AddComponent<MeshRenderer>().enabled = false;
		playerText.AddComponent<TextMesh>();
		Make("FrontBoat", null, playa).AddComponent<SpriteRenderer>();
		Make("Rod", null, playa).AddComponent<SpriteRenderer>();
		Make("Line", null, playa).AddComponent<LineRenderer>();
		// No Rigidbody2D of its own, so its trigger uses Playa's body and hook and boat never
		// trigger each other.
		GameObject hook = Make("Hook", "Hook", playa, -0.43f, 0.49f, -0.94f);
		hook.AddComponent<Hook>();
		hook.AddComponent<SpriteRenderer>();
		Box(hook, 1, 1, true);
		hook.AddComponent<AudioSource>();
		GameObject worm = Make("Worm", "Worm", hook);
		worm.AddComponent<SpriteRenderer>();
		worm.AddComponent<AudioSource>();
		// The catch window, 3 units wide under the hook, that the arrow sweeps.
		Make("WhiteLine1", "WhiteLine1", playa, -1.93f, -1).AddComponent<SpriteRenderer>();
		Make("WhiteLine2", "WhiteLine2", playa, 1.07f, -1).AddComponent<SpriteRenderer>();
		Make("WhiteArrow", "WhiteArrow", playa, -1.93f, -1).AddComponent<SpriteRenderer>();

		GameObject fishParent = Make("FishParent", "FishParent");
		fishParent.AddComponent<FishParent>().fishSprites = fishSprites;
		fishParent.AddComponent<CurrentFighter>();

		GameObject canvas = Make("MainCanvas", "MainCanvas");
		canvas.AddComponent<Canvas>();
		UIScript ui = canvas.AddComponent<UIScript>();
		AdManager ads = canvas.AddComponent<AdManager>();
		canvas.AddComponent<Animator>().AddEvent("Menu", true, "PauseTime");
		foreach (string name in new[] { "AchievementsText", "BiggestCatchText", "DeepestCatchText", "WarningText", "StorageText", "MoneyText", "RodText", "DistanceText", "DebthText" })
			Label(canvas, name);
		Label(canvas, "KeepOrThrowText").enabled = false;
		Make("ScreenFaderPanel", null, canvas).AddComponent<Image>().color = Color.clear;
		Make("PlusFishImage", null, canvas).AddComponent<Image>().enabled = false;
		player.infoText = Label(canvas, "InfoText", "Touch the right or left half of the screen to row. Swipe down to fish.").gameObject;
		// Inactive at load; PlayerScript holds the only reference made here.
		player.infoText.SetActive(false);
		Label(Press(canvas, "SoundButton", ui.SoundButton).gameObject, "SoundButtonText", "Sound");
		Press(canvas, "MenuButton", ui.MenuButton);
		Label(Press(canvas, "ChangeFighterButton", ui.ChangeFighterButton).gameObject, "CurrentFighterText", "", "CurrentFighterText");
		ui.adButton = Press(canvas, "AdButton", () => ads.ShowAd("")).gameObject;

		GameObject bonus = Make("BonusButtons", null, canvas);
		// Each lambda captures its own choice, since a foreach variable is fresh on every
		// iteration.
		foreach (string choice in new[] { "Rod", "Boat", "Money" })
			Press(bonus, choice + "Button", () => ui.BonusButtons(choice)).gameObject.AddComponent<Image>();
		// With the group inactive, its buttons are inactive in hierarchy, so press and Look skip
		// them.
		bonus.SetActive(false);

		ui.menuButtons = Make("MenuButtons", null, canvas);
		Press(ui.menuButtons, "ResumeButton", ui.ResumeGameButton);
		Press(ui.menuButtons, "MainMenuButton", ui.MainMenuButton);
		Press(ui.menuButtons, "AchievementsButton", ui.AchievementsButton);
		Press(ui.menuButtons, "FishesCaughtButton", ui.FishesCaughtButton);
		Press(ui.menuButtons, "SaveButton", ui.SaveGame);
		ui.gameSavedText = Label(ui.menuButtons, "GameSavedText");

		ui.scrollRect = Make("ScrollRect", null, canvas);
		ui.achievementsList = Label(ui.scrollRect, "AchievementsList");
		ui.achievementsList2 = Label(ui.scrollRect, "AchievementsList2");
		// Both scroll rects hold a ReturnButton; press takes the first active one by name, so only
		// the shown rect's button answers.
		Press(ui.scrollRect, "ReturnButton", ui.ReturnToMenuButton);
		ui.scrollRect.SetActive(false);
		ui.scrollRectFishesCaught = Make("ScrollRectFishesCaught", null, canvas);
		ui.fishList = Label(ui.scrollRectFishesCaught, "FishList");
		Press(ui.scrollRectFishesCaught, "ReturnButton", ui.ReturnToMenuButton);
		ui.scrollRectFishesCaught.SetActive(false);
	}

	// A dock person with a trigger a few units wide and a hidden text above.
	static GameObject Person(string name, string tag, float x, string textName, string textTag = null)
	{
		GameObject person = Make(name, tag, null, x, 1.5f);
		person.AddComponent<SpriteRenderer>();
		person.AddComponent<Animator>();
		// A 3 by 4 trigger with no body; it meets only boxes that have one, such as the boat's.
		Box(person, 3, 4, true);
		GameObject text = Make(textName, textTag, person, 0, 2.5f);
		text.AddComponent<MeshRenderer>().enabled = false;
		text.AddComponent<TextMesh>();
		text.AddComponent<AudioSource>();
		return person;
	}

	static void LoadScene()
	{
		Make("Loader").AddComponent<LoadScript>();
		// DataPersistence is built here as in StartScene, with the same tag.
		Make("DataPersistence", "DataPersistence").AddComponent<DataPersistence>();
	}
}

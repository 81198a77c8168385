using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds each test's scene from the game's real scripts, as a loaded scene holds them, and plays the
// host's part: trigger and collision messages, and the player's input.
static class Scene
{
	// An empty world in the named scene, no saved progress, and the scene's managers.
	public static void New(string name = "Test")
	{
		Frames.Reset();
		SceneManager.LoadScene(name);
		foreach (IList list in new IList[] { GameManager.events, GameManager.buttons, GameManager.rings, GameManager.fruits, GameManager.quests, GameManager.collectedAnimals })
			list.Clear();
		GameManager.singleplayer = true;
		GameManager.twoplayercoop = GameManager.controller = GameManager.nightLevel = GameManager.backathangout = false;
		GameManager.heartsUnlocked = 1;
		Obj("GameManager", g => g.AddComponent<GameManager>().flashMaterial = new Material());
		Obj("AudioManager", g => g.AddComponent<AudioManager>());
		Obj("Music", g => g.AddComponent<Music>());
		Obj("Canvas", g => { g.AddComponent<Image>(); g.AddComponent<FadeToBlack>(); });
		Obj("Dialogue", g => g.AddComponent<GlobalDialogueManager>());
		Obj("DialogueText", g => g.AddComponent<TextMeshProUGUI>(), GameObject.Find("Dialogue"));
	}

	// Built inactive, so its scripts wake with their fields set, as in a loaded scene.
	public static GameObject Obj(string name, Action<GameObject> build = null, GameObject parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y);
		build?.Invoke(go);
		go.SetActive(true);
		return go;
	}

	public static GameObject Prefab(string name, Action<GameObject> build = null)
	{
		GameObject prefab = Frames.Prefab(name);
		build?.Invoke(prefab);
		return prefab;
	}

	// A sound or a music track: a child of the AudioManager or of Music, named after it.
	public static AudioSource Sound(string name, string holder = "AudioManager") =>
		Obj(name, g => g.AddComponent<AudioSource>(), GameObject.Find(holder)).GetComponent<AudioSource>();

	public static GameObject Character(string name, float x = 0, float y = 0, bool bot = false) => Obj(name, g =>
	{
		g.tag = "character";
		g.AddComponent<Rigidbody2D>();
		g.AddComponent<BoxCollider2D>();
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Animator>();
		g.AddComponent<PlayerMovement>().isBot = bot;
		g.AddComponent<CharacterController2D>();
	}, null, x, y);

	// The camera holder, following target at once (smoothSpeed 1).
	public static CameraFollow CameraRig(GameObject target = null) => Obj("CameraHolder", g =>
	{
		g.AddComponent<Camera>();
		g.AddComponent<PixelPerfectCamera>();
		g.AddComponent<CameraZoomEffect>();
		CameraFollow follow = g.AddComponent<CameraFollow>();
		follow.smoothSpeed = 1;
		follow.target = target?.transform;
	}).GetComponent<CameraFollow>();

	public static GameObject Trigger(string name, float x = 0, float y = 0) => Obj(name, g => g.AddComponent<BoxCollider2D>().isTrigger = true, null, x, y);

	public static PlayerMovement Player(this GameObject g) => g.GetComponent<PlayerMovement>();
	public static Animator Anim(this GameObject g) => g.GetComponent<Animator>();

	// The host's physics messages: who touches what, or lands on it.
	public static void Touch(GameObject who, GameObject what, string message = "OnTriggerEnter2D") => who.SendMessage(message, what.GetComponent<Collider2D>());
	public static void Land(GameObject who, GameObject what, string message = "OnCollisionEnter2D") => who.SendMessage(message, new Collision2D(what.GetComponent<Collider2D>()));
	public static void Crush(GameObject target) => Touch(target, Trigger("DestructionZone"));

	// Interact pressed; the Range runs its component's Interact a frame later.
	public static void Interact()
	{
		Input.Press("Interact");
		Frames.Run(0.05f);
	}

	public static void Near(float expected, float actual, float within = 0.3f) => Assert.InRange(actual, expected - within, expected + within);

	public static string Said => GameObject.Find("DialogueText").GetComponent<TextMeshProUGUI>().text;
}

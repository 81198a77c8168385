// The start: does the engine's part for one small scene built from the game's real scripts, plays a
// few seconds of input through the stand-in's loop and prints what happened.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;

// Loading the scene first lets GameManager.Awake, which runs as the component is added, record
// "Hangout Spot" as currentSceneName.
SceneManager.LoadScene("Hangout Spot");
new GameObject("GameManager").AddComponent<GameManager>();
// GameManager.GetCanvas finds this object by its name alone.
new GameObject("Canvas");

var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
// AudioManager.FindSound looks sounds up as children by name, so each name here becomes a child
// holding an AudioSource.
foreach (string sound in new[] { "ButtonDown", "OpenMetalDoor" })
    Child(audio.gameObject, sound).AddComponent<AudioSource>();
var music = new GameObject("Music").AddComponent<Music>();
Child(music.gameObject, "Industrial Theme").AddComponent<AudioSource>();

var cameraHolder = new GameObject("CameraHolder");
cameraHolder.AddComponent<Camera>();
cameraHolder.AddComponent<PixelPerfectCamera>();
cameraHolder.AddComponent<CameraZoomEffect>();
var follow = cameraHolder.AddComponent<CameraFollow>();
follow.smoothSpeed = 0.1f;
follow.offset = new Vector3(0, 0, -10);

// GameManager.GetRick finds Rick by this name, and the tag puts him among GetAllCharacters.
var rick = new GameObject("Rick") { tag = "character" };
rick.AddComponent<Rigidbody2D>();
rick.AddComponent<Animator>();
rick.AddComponent<PlayerMovement>();
rick.AddComponent<CharacterController2D>();
follow.target = rick.transform;

var prompt = Frames.Prefab("KeyboardPrompt");
prompt.AddComponent<Animator>();

var bar = new GameObject("BarItem");
// The object stays inactive while its components are added and set, so they wake with their fields
// already filled in; the garbage can is built the same way.
bar.SetActive(false);
bar.transform.position = new Vector3(6, 0);
bar.AddComponent<Animator>();
var barRange = bar.AddComponent<Range>();
barRange.component = "BarItem";
barRange.keyboardPrompt = prompt;
barRange.promptHeight = 3;
bar.AddComponent<BarItem>().id = 7;
bar.AddComponent<BoxCollider2D>().isTrigger = true;
bar.SetActive(true);

var can = new GameObject("GarbageCan");
can.SetActive(false);
can.transform.position = new Vector3(12, 0);
var canRange = can.AddComponent<Range>();
canRange.component = "GarbageCan";
canRange.keyboardPrompt = prompt;
can.AddComponent<GarbageCan>();
can.AddComponent<BoxCollider2D>().isTrigger = true;
can.SetActive(true);

var door = new GameObject("Door");
door.AddComponent<Animator>();
door.AddComponent<Door>();
var button = new GameObject("Button");
var buttonScript = button.AddComponent<ButtonScript>();
buttonScript.bridgeToClose = door;
buttonScript.function = "";
buttonScript.save = true;
buttonScript.saveid = "ExampleButton";
// PlayerMovement reacts only to a collider on an object named ButtonMain, and it reaches
// ButtonScript through GetComponentInParent, so the collider must sit on this child.
var buttonMain = Child(button, "ButtonMain");
buttonMain.transform.localPosition = new Vector3(0, -2.125f);
var buttonCollider = buttonMain.AddComponent<BoxCollider2D>();

Frames.Step();
Console.WriteLine($"Scene '{SceneManager.GetActiveScene().name}': Rick at {rick.transform.position}, camera at {cameraHolder.transform.position}");

// PlayerMovement.Update reads this axis each frame and passes it to CharacterController2D.Move;
// setting it back to 0 stops the walk.
Input.SetAxis("Horizontal", 1);
Frames.Run(0.5f);
Input.SetAxis("Horizontal", 0);
Frames.Step();
Console.WriteLine($"Walked right for 0.5 s: Rick at {rick.transform.position}, camera at {cameraHolder.transform.position}");

rick.SendMessage("OnTriggerEnter2D", bar.GetComponent<BoxCollider2D>());
// Instantiate names its copy after the prefab with "(Clone)" appended, which is the name searched
// for here.
Console.WriteLine($"At the bar item: prompt shown = {GameObject.Find("KeyboardPrompt(Clone)") != null}");
Input.Press("Interact");
Frames.Run(1.5f);
Console.WriteLine($"Interact: Rick carries item {rick.GetComponent<PlayerMovement>().carrying}; bar item still there = {bar != null}");

// Rick's kept Range becomes the can's, and GarbageCan.Interact sets carrying back to 0.
rick.SendMessage("OnTriggerEnter2D", can.GetComponent<BoxCollider2D>());
Input.Press("Interact");
Frames.Run(0.2f);
Console.WriteLine($"Interact at the garbage can: Rick carries item {rick.GetComponent<PlayerMovement>().carrying}");
// Exiting clears Rick's Range because it is the can's, so later Interact presses reach nothing.
rick.SendMessage("OnTriggerExit2D", can.GetComponent<BoxCollider2D>());

rick.SendMessage("OnCollisionEnter2D", new Collision2D(buttonCollider));
Frames.Run(1f);
Console.WriteLine($"Stood on the button: down = {buttonScript.isDown}; door open = {door.GetComponent<Animator>().GetBool("open")}");

Console.WriteLine($"Saved buttons: [{string.Join(", ", GameManager.buttons)}]; events: [{string.Join(", ", GameManager.events)}]");
var played = new List<string>();
// isPlaying is set by Play and cleared only by Stop, so this lists each source that was started
// and not stopped.
foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
    if (source.isPlaying)
        played.Add(source.gameObject.name);
Console.WriteLine($"Sounds played: [{string.Join(", ", played)}]");

static GameObject Child(GameObject parent, string name)
{
    var child = new GameObject(name);
    child.transform.parent = parent.transform;
    return child;
}

/*
 * Xunit facts for world objects the player interacts with. Each fact builds a small scene through
 * the Scene helpers, delivers trigger and collision messages with Touch and Land, uses Crush and
 * Interact, and advances time with Frames. It then asserts on positions, animator states,
 * components, and the events and buttons saved in GameManager. Private helpers build the recurring
 * pieces: interactable triggers holding a Range and the component under test, doors whose openness
 * is read from an Animator bool, buttons with a pressable ButtonMain child, and wind objects.
 * Several facts rebuild an object after its save entry exists, to show it restores or removes
 * itself on its first frame.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using Xunit;
using static Scene;

// Jobs, section A: interaction and world objects.
public class InteractionTests
{
	/// <summary>
	/// A prefab with an Animator, used as a prompt; shown copies get Unity's "(Clone)" suffix,
	/// which is how the facts find them.
	/// </summary>
	static GameObject Prompt(string name) => Prefab(name, g => g.AddComponent<Animator>());

	// What the player interacts with: a trigger with a Range naming the component T.
	static GameObject Interactable<T>(string name, GameObject prompt = null, float x = 0, System.Action<GameObject> build = null, GameObject parent = null) where T : Component, new() => Obj(name, g =>
	{
		Range range = g.AddComponent<Range>();
		range.component = typeof(T).Name;
		range.keyboardPrompt = prompt;
		g.AddComponent<BoxCollider2D>().isTrigger = true;
		g.AddComponent<Animator>();
		g.AddComponent<T>();
		// build runs last, so it can adjust components already added, such as the Range's
		// promptHeight or fields of T.
		build?.Invoke(g);
	}, parent, x);

	static GameObject DoorObj(string name = "Door", System.Action<Door> set = null) => Obj(name, g =>
	{
		g.AddComponent<Animator>();
		Door door = g.AddComponent<Door>();
		set?.Invoke(door);
	});

	/// <summary>
	/// Door state is read only through the animator: a door counts as open when its "open" bool is
	/// set.
	/// </summary>
	static bool Open(GameObject door) => door.Anim().GetBool("open");

	/// <summary>
	/// A saved button whose saveid is its name, with a ButtonMain child collider at local y -2.125;
	/// characters and boxes land on that child, and the facts expect it at -3 when fully pressed.
	/// </summary>
	static ButtonScript Button(string name, GameObject door = null, string function = "", string tag = "Untagged") => Obj(name, g =>
	{
		g.tag = tag;
		ButtonScript button = g.AddComponent<ButtonScript>();
		button.bridgeToClose = door;
		button.function = function;
		button.save = true;
		button.saveid = name;
		Obj("ButtonMain", m => m.AddComponent<BoxCollider2D>(), g, 0, -2.125f);
	}).GetComponent<ButtonScript>();

	static GameObject ButtonMain(ButtonScript button) => button.transform.Find("ButtonMain").gameObject;

	[Fact]
	public void RangePromptsNonBotsAboveItAndClosesWhenTheyLeave()
	{
		New();
		// With Gamepad.current set, the controllerPrompt is the one expected to appear.
		Gamepad.current = new Gamepad();
		// The item sits at x = 4 with promptHeight 3, so the prompt is expected at (4, 3).
		GameObject item = Interactable<BarItem>("Item", null, 4, g => g.GetComponent<Range>().promptHeight = 3);
		item.GetComponent<Range>().controllerPrompt = Prompt("Pad");
		GameObject bot = Character("Bot", bot: true), rick = Character("Rick");
		Frames.Step();
		Touch(bot, item);
		Assert.Null(GameObject.Find("Pad(Clone)"));
		Touch(rick, item);
		GameObject shown = GameObject.Find("Pad(Clone)");
		Assert.Equal(new Vector2(4, 3), (Vector2)shown.transform.position);
		// A bot leaving leaves the prompt untouched, with its animator state still null; the
		// player leaving plays "disappear", and the prompt is destroyed within 1.1 seconds.
		Touch(bot, item, "OnTriggerExit2D");
		Assert.Null(shown.Anim().state);
		Touch(rick, item, "OnTriggerExit2D");
		Assert.Equal("disappear", shown.Anim().state);
		Frames.Run(1.1f);
		Assert.True(shown == null);
	}

	[Fact]
	public void BarItemIsCarriedByThePlayerAndGoes()
	{
		New();
		GameObject rick = Character("Rick");
		GameObject item = Interactable<BarItem>("Item", build: g => g.GetComponent<BarItem>().id = 4);
		Touch(rick, item);
		// Interacting hands the item's id 4 to Rick's carrying and removes the Range at once. The
		// item plays "destroy" and is gone within a second.
		Interact();
		Assert.Equal(4, rick.Player().carrying);
		Assert.Equal("destroy", item.Anim().state);
		Assert.True(item.GetComponent<Range>() == null);
		Frames.Run(1f);
		Assert.True(item == null);
	}

	[Fact]
	public void GarbageCanPromptsOnlyACarrierAndEmptiesItsHands()
	{
		New();
		GameObject rick = Character("Rick");
		GameObject can = Interactable<GarbageCan>("Can", Prompt("Key"));
		// With empty hands no Key prompt shows; Rick leaves and re-enters after Carry(2) so the
		// check runs again with something carried.
		Touch(rick, can);
		Assert.Null(GameObject.Find("Key(Clone)"));
		Touch(rick, can, "OnTriggerExit2D");
		rick.Player().Carry(2);
		Touch(rick, can);
		Assert.NotNull(GameObject.Find("Key(Clone)"));
		Interact();
		Assert.Equal(0, rick.Player().carrying);
	}

	[Fact]
	public void ControlPhoneHandsMikeToThePlayerAndBack()
	{
		New();
		GameObject talk = Prompt("Talk"), stop = Prompt("Stop");
		GameObject phone = Interactable<ControlPhone>("Phone", talk, build: g =>
		{
			g.GetComponent<ControlPhone>().talkPromptKeyboard = talk;
			g.GetComponent<ControlPhone>().stopPromptKeyboard = stop;
		});
		Obj("ControlPhoneTrigger", g => g.AddComponent<DialogueTrigger>().conversation = "ControlPhoneTrigger");
		Character("Bob", bot: true);
		// Mike starts at x = 30; after a second of Horizontal held at 1 he is expected near 42,
		// about 12 units per second, with the camera following Mike rather than Rick.
		GameObject mike = Obj("Mike", g => g.AddComponent<Rigidbody2D>(), null, 30);
		GameObject rick = Character("Rick");
		CameraFollow cam = CameraRig(rick);

		Touch(rick, phone);
		Interact();
		Assert.True(rick.Player().controllingMike);
		Assert.NotNull(GameObject.Find("Stop(Clone)"));
		// Taking the phone starts the ControlPhoneTrigger object's conversation, which Said
		// reports in parentheses.
		Assert.Equal("(ControlPhoneTrigger)", Said);
		Input.SetAxis("Horizontal", 1);
		Frames.Run(1f);
		Near(42, mike.transform.position.x, 0.5f);
		Near(mike.transform.position.x, cam.transform.position.x, 0.5f);

		Input.SetAxis("Horizontal", 0);
		Frames.Run(3f);
		// After three idle seconds, Interact hands control back, and currentTransform points at
		// Rick again.
		Interact();
		Assert.False(rick.Player().controllingMike);
		Assert.True(rick.Player().currentTransform == rick.transform);
		// A further Interact is expected to leave Said empty.
		Interact();
		Assert.Equal("", Said);
	}

	[Fact]
	public void GrabTriggerLetsOnlyErnCarryAndBothCarriedStartQPiesFlight()
	{
		New();
		CameraRig();
		GameObject qpie = Obj("Q-Pie", g =>
		{
			g.AddComponent<Animator>();
			g.AddComponent<Rigidbody2D>();
			g.AddComponent<QPieChase>().enabled = false;
			g.AddComponent<QPieBoss>();
		});
		GameObject ern = Character("Ern"), bob = Character("Bob"), rick = Character("Rick");
		foreach (GameObject c in new[] { bob, rick })
		{
			Obj("Hearts", null, c);
			Interactable<GrabTrigger>("Grab" + c.name, parent: c);
		}
		Obj("piggyback", g => g.AddComponent<BoxCollider2D>(), rick);

		// Rick's Interact on GrabBob grabs nothing, while Ern's on GrabRick carries Rick.
		Touch(rick, GameObject.Find("GrabBob"));
		Interact();
		Assert.False(bob.Player().grabbed);
		Touch(rick, GameObject.Find("GrabBob"), "OnTriggerExit2D");
		Touch(ern, GameObject.Find("GrabRick"));
		Interact();
		Assert.True(rick.transform.parent == ern.transform);
		// The carried Rick is parented to Ern at local (1.24, -2.04), and held Horizontal input
		// doesn't move him off that spot.
		Assert.Equal(new Vector2(1.24f, -2.04f), (Vector2)rick.transform.localPosition);
		Input.SetAxis("Horizontal", 1);
		Frames.Run(0.1f);
		Near(1.24f, rick.transform.localPosition.x, 0.01f);
		Input.SetAxis("Horizontal", 0);
		// Once Ern carries both Rick and Bob, Q-Pie switches to its "fly" animation and its
		// disabled QPieChase is enabled.
		Touch(ern, GameObject.Find("GrabBob"));
		Interact();
		Assert.Equal("fly", qpie.Anim().state);
		Assert.True(qpie.GetComponent<QPieChase>().enabled);
	}

	[Fact]
	public void TeleporterBringsTheOtherTwoInChapter4Only()
	{
		New();
		// Without "Chapter 4" in events, a teleporter deactivates itself on its first frame.
		GameObject early = Interactable<Teleporter>("Early");
		Frames.Step();
		Assert.False(early.activeSelf);

		GameManager.events.Add("Chapter 4");
		GameObject teleporter = Interactable<Teleporter>("Teleporter", x: 20);
		GameObject bob = Character("Bob", bot: true), ern = Character("Ern", bot: true), rick = Character("Rick");
		GameObject water = Trigger("Water");
		water.AddComponent<Water>();
		Touch(bob, water);
		Assert.True(bob.Player().isSwimming);
		// Rick entering and then leaving the water shows that the exit clears isSwimming.
		Touch(rick, water);
		Touch(rick, water, "OnTriggerExit2D");
		Assert.False(rick.Player().isSwimming);
		bob.transform.eulerAngles = new Vector3(0, 0, 90);
		Touch(rick, teleporter);
		Interact();
		// The teleporter at x = 20 places Ern at 15 and Bob at 25, five units either side. It also
		// clears Bob's swimming and his 90 degree tilt.
		Assert.Equal(new Vector2(15, 0), (Vector2)ern.transform.position);
		Assert.Equal(new Vector2(25, 0), (Vector2)bob.transform.position);
		Assert.False(bob.Player().isSwimming);
		Assert.Equal(0, bob.transform.eulerAngles.z);
	}

	[Fact]
	public void WaterDrainDropsThePipeHeadAndDrainsTheWaterTo15()
	{
		New();
		// WaterDrain is given no references, so these objects are built under the names it
		// expects.
		GameObject pipe = Obj("PipeHead", g => g.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static);
		GameObject wall = Obj("WaterCol");
		Water water = Obj("WaterNoDrownEffect", g => g.AddComponent<Water>().baseheight = 30).GetComponent<Water>();
		Obj("Q-Pie");
		GameObject rick = Character("Rick");
		GameObject drain = Interactable<WaterDrain>("Drain");
		Touch(rick, drain);
		Interact();
		Assert.Equal(RigidbodyType2D.Dynamic, pipe.GetComponent<Rigidbody2D>().bodyType);
		Assert.False(wall.activeSelf);
		Frames.Run(1f);
		// baseheight starts at 30 and is near 24 a second after the drain, about 6 per second.
		// After about 3.1 seconds in all, ErnExperimentEnd has started and the water sits near y =
		// 15.
		Near(24, water.baseheight);
		Frames.Run(2.1f);
		Assert.Equal("(ErnExperimentEnd)", Said);
		Near(15, water.transform.position.y, 0.15f);
	}

	[Fact]
	public void CageDoorLocksUnlocksAndOpensItsLevel()
	{
		New();
		Sprite locked = new Sprite(), unlocked = new Sprite();
		CageDoor cage = Obj("Cage", g =>
		{
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<BoxCollider2D>().enabled = false;
			CageDoor door = g.AddComponent<CageDoor>();
			door.locked = locked;
			door.unlocked = unlocked;
			// startUnlocked makes the first frame show the unlocked sprite and enable the
			// collider, which was built disabled.
			door.startUnlocked = true;
			g.AddComponent<SwitchLevel>().level = "Chapter 2";
			g.AddComponent<Range>().component = "CageDoor";
		}).GetComponent<CageDoor>();
		CageDoor industrial = Obj("Industrial", g =>
		{
			g.AddComponent<BoxCollider2D>();
			Obj("Red", r => r.AddComponent<SpriteRenderer>(), g);
			Obj("Green", r => r.AddComponent<SpriteRenderer>(), g);
			CageDoor door = g.AddComponent<CageDoor>();
			door.industrialDoor = true;
			door.red = Color.red;
		}).GetComponent<CageDoor>();
		Frames.Step();
		Assert.True(cage.GetComponent<SpriteRenderer>().sprite == unlocked);
		Assert.True(cage.GetComponent<BoxCollider2D>().enabled);
		// Lock swaps the cage to the locked sprite and disables its collider, while the industrial
		// door tints its Red child with its red colour.
		cage.Lock();
		industrial.Lock();
		Assert.True(cage.GetComponent<SpriteRenderer>().sprite == locked);
		Assert.False(cage.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(Color.red, industrial.transform.Find("Red").GetComponent<SpriteRenderer>().color);

		// Interacting with the unlocked cage loads its SwitchLevel level within 0.6 seconds, and
		// the scene change destroys the cage.
		cage.Unlock();
		Touch(Character("Rick"), cage.gameObject);
		Interact();
		Frames.Run(0.6f);
		Assert.Equal("Chapter 2", SceneManager.GetActiveScene().name);
		Assert.True(cage == null);
	}

	[Fact]
	public void CharacterSinksAButtonThatOpensItsDoorStaysDownAndIsSaved()
	{
		New();
		GameObject door = DoorObj();
		ButtonScript button = Button("B1", door);
		GameObject rick = Character("Rick");
		Frames.Step();
		Land(rick, ButtonMain(button));
		Frames.Run(0.5f);
		// Rick lands and then leaves. A second later the button is still down at local y -3, Rick
		// has sunk below -0.8 with it, the door is open and B1 is recorded in GameManager.buttons.
		Land(rick, ButtonMain(button), "OnCollisionExit2D");
		Frames.Run(0.5f);
		Assert.True(button.isDown);
		Assert.Equal(-3, ButtonMain(button).transform.localPosition.y, 1);
		Assert.True(rick.transform.position.y < -0.8f);
		Assert.True(Open(door));
		Assert.Contains("B1", GameManager.buttons);
	}

	[Fact]
	public void SavedPressIsReplayedAtLoad()
	{
		New();
		// B1 is in buttons before the button's first frame, so it starts fully pressed at -3 with
		// its door open, without anyone landing on it.
		GameManager.buttons.Add("B1");
		GameObject door = DoorObj();
		ButtonScript button = Button("B1", door);
		Frames.Step();
		Assert.True(button.isDown);
		Assert.Equal(-3, ButtonMain(button).transform.localPosition.y);
		Assert.True(Open(door));
	}

	[Fact]
	public void BlueButtonRisesAndReversesItsDoorWhenTheBoxLeaves()
	{
		New();
		GameObject door = DoorObj();
		// The BlueButton tag makes the button rise back to -2.125 when the box leaves, and closes
		// the door it opened.
		ButtonScript button = Button("Blue", door, "", "BlueButton");
		GameObject box = Obj("Box", g => g.AddComponent<Box>());
		Frames.Step();
		Land(box, ButtonMain(button));
		Frames.Run(0.5f);
		Assert.True(Open(door));
		Land(box, ButtonMain(button), "OnCollisionExit2D");
		Frames.Run(0.5f);
		Assert.False(button.isDown);
		Assert.False(Open(door));
		Assert.Equal(-2.125f, ButtonMain(button).transform.localPosition.y);
	}

	/// <summary>
	/// Wind's particle system, effector and collider fields point at components on the same object,
	/// and startDisabled sets whether it starts off.
	/// </summary>
	static Wind WindObj(string name, bool startDisabled) => Obj(name, g =>
	{
		Wind wind = g.AddComponent<Wind>();
		wind.ps = g.AddComponent<ParticleSystem>();
		wind.ae = g.AddComponent<AreaEffector2D>();
		wind.bc = g.AddComponent<BoxCollider2D>();
		wind.startDisabled = startDisabled;
		g.AddComponent<Animator>();
	}).GetComponent<Wind>();

	[Fact]
	public void ButtonFunctionsRunTheirTargets()
	{
		New();
		GameObject rick = Character("Rick", 60);
		BoxSpawner spawner = Obj("BoxSpawner", g => g.AddComponent<BoxSpawner>().prefab = Prefab("Crate", p => p.AddComponent<SpriteRenderer>())).GetComponent<BoxSpawner>();
		MovingPlatform platform = Obj("Platform", g => g.AddComponent<MovingPlatform>().point2 = new Vector2(10, 0)).GetComponent<MovingPlatform>();
		Wind windOff = WindObj("WindA", false), windOn = WindObj("WindB", true);
		Sentry sentry = Obj("Sentry", g =>
		{
			Sentry s = g.AddComponent<Sentry>();
			s.light2D = g.AddComponent<Light2D>();
			s.hurtTrigger = g.AddComponent<BoxCollider2D>();
		}).GetComponent<Sentry>();
		MetalClaw claw = Obj("Claw", g => g.AddComponent<MetalClaw>().enabled = false).GetComponent<MetalClaw>();
		// Each button's function string picks its action, and Rick lands on every one, which makes
		// him the claw's target. WindToggle gets the running wind and stops it, while WindEnable
		// gets the disabled one and starts it.
		foreach (string function in new[] { "SpawnBox", "TreetopsButton", "StartStopMovingPlatform", "WindToggle", "WindEnable", "DisableSentry", "BoxSpawner", "MetalClaw" })
		{
			ButtonScript button = Button(function, null, function);
			button.movingPlatform = platform;
			button.wind = function == "WindToggle" ? windOff : windOn;
			button.sentry = sentry;
			button.boxSpawner = spawner;
			button.metalClaw = claw;
			Land(rick, ButtonMain(button));
		}
		Frames.Run(0.5f);
		Assert.NotNull(GameObject.Find("Crate(Clone)"));
		Assert.Contains("TreetopsButton", GameManager.events);
		Assert.True(platform.transform.position.x > 0);
		Assert.False(windOff.ps.isPlaying);
		Assert.True(windOn.ps.isPlaying);
		Assert.False(sentry.light2D.enabled || sentry.hurtTrigger.enabled);
		Assert.True(claw.on && claw.target == rick);
	}

	[Fact]
	public void DoorTakesItsSavedStateAtLoadAndIgnoresCallsWhenStuck()
	{
		New();
		// With both events saved, a door with only openEvent loads straight into alreadyOpened,
		// while one that also has closeEvent loads into alreadyClosed.
		GameManager.events.AddRange(new[] { "Opened", "Closed" });
		GameObject opened = DoorObj("D1", d => d.openEvent = "Opened");
		GameObject both = DoorObj("D2", d => { d.openEvent = "Opened"; d.closeEvent = "Closed"; });
		// closes = true makes the door start open.
		GameObject closing = DoorObj("D3", d => d.closes = true);
		Frames.Step();
		Assert.Equal("alreadyOpened", opened.Anim().state);
		Assert.Equal("alreadyClosed", both.Anim().state);
		Assert.True(Open(closing));
		Door door = closing.GetComponent<Door>();
		door.Close();
		Assert.False(Open(closing));
		// A stuck door ignores both Open and InstaOpen and stays closed.
		door.stuck = true;
		door.Open();
		door.InstaOpen();
		Assert.False(Open(closing));
	}

	[Fact]
	public void PowerCellOpensAndJamsItsDoorsOrPressesItsButton()
	{
		New();
		GameObject door = DoorObj("D1"), door2 = DoorObj("D2");
		GameObject cell = Obj("Cell", g =>
		{
			g.AddComponent<Animator>();
			g.AddComponent<BoxCollider2D>();
			// The null entry in doors is passed over without failing the crush.
			g.AddComponent<PowerCell>().doors = new[] { door, null };
		});
		GameObject buttonCell = Obj("ButtonCell", g =>
		{
			g.AddComponent<Animator>();
			g.AddComponent<ButtonScript>().bridgeToClose = door2;
			g.AddComponent<PowerCell>().useButtonScript = true;
		});
		Frames.Step();
		Crush(cell);
		Crush(buttonCell);
		Frames.Step();
		// A crushed cell jams its door open, so Close no longer shuts it.
		door.GetComponent<Door>().Close();
		Assert.True(Open(door));
		// useButtonScript presses the cell's own ButtonScript instead, which opens door2.
		Assert.True(Open(door2));
		Assert.Equal("switch", cell.Anim().state);
		// After switching, the cell loses its PowerCell and its collider.
		Assert.True(cell.GetComponent<PowerCell>() == null && cell.GetComponent<BoxCollider2D>() == null);
	}

	[Fact]
	public void KeypadIsDownWhileMikeIsOnIt()
	{
		New();
		GameObject door = DoorObj();
		GameObject keypad = Obj("Keypad", g =>
		{
			g.AddComponent<ButtonScript>().bridgeToClose = door;
			g.AddComponent<ControllableKeypad>();
		});
		GameObject mike = Trigger("Mike");
		Frames.Step();
		// Mike inside the keypad's trigger holds the ButtonScript down and opens the door; leaving
		// releases it and closes the door.
		Touch(keypad, mike);
		Assert.True(keypad.GetComponent<ButtonScript>().isDown);
		Assert.True(Open(door));
		Touch(keypad, mike, "OnTriggerExit2D");
		Assert.False(Open(door));
	}

	[Fact]
	public void LightSensorLightsWhenRednoseHasAClearRayToACharacter()
	{
		New();
		GameObject door = DoorObj();
		LightSensor sensor = Obj("Sensor", g =>
		{
			g.layer = 2;
			g.AddComponent<BoxCollider2D>().isTrigger = true;
			g.AddComponent<ButtonScript>().bridgeToClose = door;
			LightSensor s = g.AddComponent<LightSensor>();
			// The mask leaves out layer 2 (the sensor) and layer 8 (Rednose), so the ray's own
			// endpoints can't block it and only the wall on the default layer can.
			s.layerMask = ~(1 << 2 | 1 << 8);
			s.sprite = g.AddComponent<SpriteRenderer>();
		}).GetComponent<LightSensor>();
		GameObject rick = Character("Rick", 10);
		GameObject nose = Obj("Rednose", g => { g.layer = 8; g.AddComponent<BoxCollider2D>(); }, rick);
		// The wall at x = 5 lies between the sensor at 0 and Rednose on Rick at 10, so the first
		// ray is blocked and the sensor stays dark.
		GameObject wall = Obj("Wall", g => g.AddComponent<BoxCollider2D>(), null, 5);

		Touch(sensor.gameObject, nose, "OnTriggerStay2D");
		Assert.False(sensor.lit);
		wall.SetActive(false);
		Touch(sensor.gameObject, nose, "OnTriggerStay2D");
		// With a clear ray, the sensor is lit, turns red and opens its door; Rednose leaving
		// unlights it and closes the door.
		Assert.True(sensor.lit);
		Assert.Equal(Color.red, sensor.sprite.color);
		Assert.True(Open(door));
		Touch(sensor.gameObject, nose, "OnTriggerExit2D");
		Assert.False(sensor.lit);
		Assert.False(Open(door));
	}

	[Fact]
	public void TheLastLampLitOpensTheLightUpDoor()
	{
		New();
		GameObject door = DoorObj("LightUpDoor");
		GameObject nose = Trigger("Rednose");
		GameObject[] lamps = new GameObject[2];
		for (int i = 0; i < 2; i++)
			lamps[i] = Obj("Lamp", g => { g.tag = "LightUp"; g.AddComponent<Animator>(); g.AddComponent<LightUp>(); });
		Touch(lamps[0], nose);
		Assert.False(Open(door));
		Touch(lamps[1], nose);
		Assert.True(Open(door));
	}

	[Fact]
	public void BoxShattersIsSavedAndStaysBrokenOnReload()
	{
		New();
		Gamepad.current = new Gamepad();
		Character("Rick");
		System.Action<GameObject> build = g =>
		{
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<BoxCollider2D>();
			g.AddComponent<Rigidbody2D>();
			Box box = g.AddComponent<Box>();
			box.save = true;
			box.destroyEvent = "Box1";
			// The shard starts as an inactive child, so it stays hidden until the box breaks.
			GameObject piece = Obj("Piece", p => { p.AddComponent<SpriteRenderer>(); p.AddComponent<Rigidbody2D>(); p.AddComponent<SlowlyFadeAway>(); }, g);
			piece.SetActive(false);
			box.pieces = new[] { piece };
		};
		GameObject crate = Obj("Box", build);
		Frames.Step();
		Crush(crate);
		GameObject shard = crate.GetComponent<Box>().pieces[0];
		Assert.True(shard.activeSelf);
		// The crush activates the shard and flings it with an x velocity in -19..20, and the shard
		// fades away within 4.5 seconds. It records Box1 in events and rumbles the gamepad at low
		// frequency 0.5.
		Assert.InRange(shard.GetComponent<Rigidbody2D>().velocity.x, -19, 20);
		Assert.Contains("Box1", GameManager.events);
		Assert.Equal(0.5f, Gamepad.current.lowFrequency);
		Frames.Run(4.5f);
		Assert.True(shard == null);

		// With Box1 in events, a box built with the same destroyEvent destroys itself on its first
		// frame.
		GameObject reloaded = Obj("Box", build);
		Frames.Step();
		Assert.True(reloaded == null);
	}

	[Fact]
	public void BoxSpawnerKeepsOnlyTheNewestBox()
	{
		New();
		GameObject crate = Prefab("Crate", p => { p.AddComponent<SpriteRenderer>(); p.AddComponent<Rigidbody2D>(); p.AddComponent<BoxCollider2D>(); });
		BoxSpawner spawner = Obj("Spawner", g => g.AddComponent<BoxSpawner>().prefab = crate, null, 3, 4).GetComponent<BoxSpawner>();
		spawner.Spawn();
		GameObject first = GameObject.Find("Crate(Clone)");
		Assert.Equal(new Vector2(3, 4), (Vector2)first.transform.position);
		// The second Spawn retires the first crate: within 0.4 seconds its Rigidbody2D is gone and
		// its alpha is 0, and by 0.9 seconds it is destroyed.
		spawner.Spawn();
		Frames.Run(0.4f);
		Assert.True(first.GetComponent<Rigidbody2D>() == null);
		Assert.Equal(0, first.GetComponent<SpriteRenderer>().color.a);
		Frames.Run(0.5f);
		Assert.True(first == null);
	}

	[Fact]
	public void WallAndDestructibleBreakOnTheDestructionZone()
	{
		New();
		GameObject wall = Obj("Wall", g =>
		{
			g.AddComponent<BreakableWall>().destroyedEvent = "WallDown";
			GameObject piece = Obj("Piece", p => { p.AddComponent<Rigidbody2D>(); p.AddComponent<SlowlyFadeAway>(); p.AddComponent<SpriteRenderer>(); }, g);
			piece.SetActive(false);
			g.GetComponent<BreakableWall>().pieces = new[] { piece };
		});
		GameObject rock = Obj("Rock", g => g.AddComponent<Destructible>());
		GameObject piece = wall.GetComponent<BreakableWall>().pieces[0];
		Crush(wall);
		Crush(rock);
		Frames.Step();
		Assert.True(wall == null && rock == null);
		// The wall's piece is unparented and activated, so it outlives the destroyed wall.
		Assert.True(piece.activeSelf && piece.transform.parent == null);
		Assert.Contains("WallDown", GameManager.events);

		// A wall whose destroyedEvent is already saved removes itself on load, while the wall
		// without one is kept.
		GameObject reloaded = Obj("Wall", g => g.AddComponent<BreakableWall>().destroyedEvent = "WallDown");
		GameObject unsaved = Obj("Other", g => g.AddComponent<BreakableWall>());
		GameManager.events.Add("");
		Frames.Step();
		Assert.True(reloaded == null);
		Assert.True(unsaved != null);
	}

	[Fact]
	public void TestTubeBreaksOnce()
	{
		New();
		Sprite broken = new Sprite();
		TestTube tube = Obj("Tube", g =>
		{
			g.AddComponent<SpriteRenderer>();
			TestTube t = g.AddComponent<TestTube>();
			t.broken = broken;
			t.ps = g.AddComponent<ParticleSystem>();
		}).GetComponent<TestTube>();
		tube.ps.Play();
		Crush(tube.gameObject);
		Assert.True(tube.destroyed);
		Assert.False(tube.ps.isPlaying);
		Assert.True(tube.GetComponent<SpriteRenderer>().sprite == broken);
		// A second crush changes nothing: the replayed particles keep playing.
		tube.ps.Play();
		Crush(tube.gameObject);
		Assert.True(tube.ps.isPlaying);
	}

	[Fact]
	public void CrushedAppleFallsAndJimmyIsSmashedAndBothStaySoOnReload()
	{
		New();
		GameObject screams = Obj("ScreamCanvas");
		Obj("JimmySmashed", g => g.AddComponent<DialogueTrigger>().conversation = "JimmySmashed");
		System.Action<GameObject, string> crushable = (g, function) =>
		{
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
			g.AddComponent<BoxCollider2D>();
			g.AddComponent<Crushable>().function = function;
		};
		GameObject apple = Obj("Apple", g => crushable(g, "AppleFallDown"));
		GameObject jimmy = Obj("Jimmy", g => { crushable(g, "JimmyTestingQuarters"); Obj("Barrier", b => b.AddComponent<BoxCollider2D>(), g); });
		Frames.Step();
		Crush(apple);
		Crush(jimmy);
		Frames.Step();
		// AppleFallDown makes the apple dynamic and its collider a trigger. JimmyTestingQuarters
		// destroys ScreamCanvas, disables Jimmy's Barrier and starts the JimmySmashed
		// conversation.
		Assert.Equal(RigidbodyType2D.Dynamic, apple.GetComponent<Rigidbody2D>().bodyType);
		Assert.True(apple.GetComponent<BoxCollider2D>().isTrigger);
		Assert.True(screams == null);
		Assert.False(jimmy.transform.Find("Barrier").GetComponent<BoxCollider2D>().enabled);
		Assert.Equal("(JimmySmashed)", Said);

		GameObject chapter4 = Obj("JimmyChapter4");
		GameObject apple2 = Obj("Apple", g => crushable(g, "AppleFallDown"));
		GameObject jimmy2 = Obj("Jimmy", g => crushable(g, "JimmyTestingQuarters"));
		Frames.Step();
		// After those crushes, a rebuilt apple and Jimmy and the JimmyChapter4 object are all
		// removed on their first frame.
		Assert.True(apple2 == null && jimmy2 == null && chapter4 == null);
	}

	[Fact]
	public void ElevatorCarriesItsRiderWhileUpIsHeldUntilTheTopUnlessLocked()
	{
		New();
		Elevator lift = Obj("Elevator", g =>
		{
			g.AddComponent<BoxCollider2D>().isTrigger = true;
			g.AddComponent<Elevator>().top = 5;
		}).GetComponent<Elevator>();
		GameObject rick = Character("Rick");
		Frames.Step();
		Touch(lift.gameObject, rick);
		Touch(lift.gameObject, rick);
		Input.SetAxis("Vertical", 1);
		Frames.Run(0.3f);
		// With top = 5, 0.3 seconds of Up bring the lift near 2.8, with Rick riding at its height.
		Near(2.8f, lift.transform.position.y);
		Near(lift.transform.position.y, rick.transform.position.y, 0.01f);
		// Leaving the trigger mid-ride keeps the player's elevator reference, so the lift climbs
		// on and stops near 5.
		Touch(lift.gameObject, rick, "OnTriggerExit2D");
		Assert.Equal(lift, rick.Player().elevator);
		Frames.Run(1f);
		Near(5, lift.transform.position.y, 0.2f);
		// A locked lift ignores Down and stays at the top.
		lift.locked = true;
		Input.SetAxis("Vertical", -1);
		Frames.Run(0.5f);
		Near(5, lift.transform.position.y, 0.2f);
	}

	[Fact]
	public void MovingPlatformCarriesDynamicRidersAndStopsAtTheFarEndWithoutLooping()
	{
		New();
		GameObject platform = Obj("Platform", g =>
		{
			MovingPlatform p = g.AddComponent<MovingPlatform>();
			p.point2 = new Vector2(10, 0);
			p.startMoving = p.dontLoop = true;
		});
		GameObject rick = Character("Rick");
		GameObject crate = Obj("Crate", g => { g.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static; g.AddComponent<BoxCollider2D>(); });
		// Rick, with a dynamic body, rides along, while the static crate stays at x = 0.
		Touch(platform, rick);
		Touch(platform, crate);
		Frames.Run(3f);
		float x = platform.transform.position.x;
		// After 3 seconds the platform is between 9.6 and 10, and with dontLoop a further second
		// leaves it exactly where it stopped.
		Assert.InRange(x, 9.6f, 10f);
		Near(x, rick.transform.position.x, 0.01f);
		Assert.Equal(0, crate.transform.position.x);
		Frames.Run(1f);
		Assert.Equal(x, platform.transform.position.x);
	}

	[Fact]
	public void WindSwitchesParticlesEffectorColliderAndAnimatorTogether()
	{
		New();
		Wind wind = WindObj("Wind", true);
		Frames.Step();
		Assert.False(wind.ps.isPlaying || wind.ae.enabled || wind.bc.enabled);
		// A disabled wind holds its Animator in playback; On starts the particles, enables the
		// effector and collider, and leaves playback.
		Assert.True(wind.GetComponent<Animator>().playback);
		wind.On();
		Assert.True(wind.ps.isPlaying && wind.ae.enabled && wind.bc.enabled);
		Assert.False(wind.GetComponent<Animator>().playback);
	}

	[Fact]
	public void WaterSwitchStopsTheFlowAndOpensThePipe()
	{
		New();
		GameObject pipe = Obj("Pipe", g => g.AddComponent<BoxCollider2D>().enabled = false);
		GameObject flow = Obj("Water Flow", g => g.AddComponent<Animator>());
		Character("Bob", bot: true);
		GameObject lever = Obj("Switch", g => { g.AddComponent<Animator>(); g.AddComponent<BoxCollider2D>(); g.AddComponent<WaterSwitch>(); });
		// WaterSwitch has no references set, so Pipe and Water Flow are built under the names it
		// expects. Crushing it enables the pipe collider, stops the flow, starts ErnExperiment3
		// and removes the lever's own collider.
		Crush(lever);
		Frames.Step();
		Assert.True(pipe.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal("stop", flow.Anim().state);
		Assert.Equal("(ErnExperiment3)", Said);
		Assert.True(lever.GetComponent<BoxCollider2D>() == null);
	}

	[Fact]
	public void SecretTriggerFadesItsTilemapAndObjectEnablerTogglesItsObject()
	{
		New();
		Tilemap tiles = Obj("Tiles", g => g.AddComponent<Tilemap>()).GetComponent<Tilemap>();
		GameObject secret = Trigger("Secret");
		secret.AddComponent<SecretTrigger>().t = tiles;
		// Rick entering fades the tilemap to about half alpha in 0.5 seconds, and by 1.1 seconds
		// the trigger has destroyed itself while the tilemap stays.
		Touch(Character("Rick"), secret);
		Frames.Run(0.5f);
		Near(0.5f, tiles.color.a, 0.05f);
		Frames.Run(0.6f);
		Assert.True(secret == null && tiles != null);

		ObjectEnabler enabler = Obj("Enabler", g => g.AddComponent<ObjectEnabler>().objectToEnable = tiles.gameObject).GetComponent<ObjectEnabler>();
		enabler.Disable();
		Assert.False(tiles.gameObject.activeSelf);
		enabler.Enable();
		Assert.True(tiles.gameObject.activeSelf);
	}

	[Fact]
	public void EnabledClawCatchesItsTargetRewindsAndReleasesIt()
	{
		New();
		GameObject rick = Character("Rick", 10);
		GameObject claw = Obj("Claw", g =>
		{
			MetalClaw c = g.AddComponent<MetalClaw>();
			c.enabled = false;
			c.on = c.releaseWhenFinished = true;
			c.sectionPre = Prefab("Section", p => p.AddComponent<SpriteRenderer>());
			Obj("Gfx", h => { h.AddComponent<Animator>(); h.AddComponent<SpriteRenderer>(); }, g);
		});
		// Enable turns on the disabled claw, which moves from 0 toward Rick at x = 10. It reaches
		// about x = 4 in 0.5 seconds and lays Section segments as it goes.
		Obj("Enabler", g => g.AddComponent<EnableClaw>().claw = claw).GetComponent<EnableClaw>().Enable();
		Frames.Run(0.5f);
		Near(4, claw.transform.position.x);
		Assert.NotNull(GameObject.Find("Section(Clone)"));
		// The catch marks Rick dead and clawCaptured and parents him to the claw. In the next
		// second the claw rewinds to 0 and, with releaseWhenFinished, unparents him, clears
		// clawCaptured and leaves his body dynamic.
		Touch(claw, rick);
		Assert.True(rick.Player().dead && rick.Player().clawCaptured);
		Assert.True(rick.transform.parent == claw.transform);
		Frames.Run(1f);
		Near(0, claw.transform.position.x);
		Assert.True(rick.transform.parent == null);
		Assert.False(rick.Player().clawCaptured);
		Assert.Equal(RigidbodyType2D.Dynamic, rick.GetComponent<Rigidbody2D>().bodyType);

		// A second run aimed at Rick ends with on cleared within half a second.
		MetalClaw c = claw.GetComponent<MetalClaw>();
		c.target = rick;
		c.on = true;
		Frames.Run(0.5f);
		Assert.False(c.on);
	}
}

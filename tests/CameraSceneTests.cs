/*
 * Runs the game's camera, scene and effect components through the stub engine and checks what they
 * leave behind. Each test calls New, sometimes with a scene name, and builds its objects with the
 * Scene helpers such as Obj, Character, CameraRig, Trigger, Sound and Prefab. It fires contacts
 * with Touch, advances the frame loop with Frames.Step or Frames.Run, and asserts on positions,
 * component fields, played sounds, Said and static GameManager state. Some tests set GameManager
 * fields directly before building, and two call SceneManager.LoadScene midway to check what
 * carries over.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;
using static Scene;

// Jobs, section B: camera, scene and effects.
public class CameraSceneTests
{
	/// <summary>
	/// Builds an object named Options carrying a LevelOptions component and runs the optional
	/// setter on it while the object is built; a null setter leaves the component as added.
	/// </summary>
	static LevelOptions Options(System.Action<LevelOptions> set = null) => Obj("Options", g =>
	{
		LevelOptions options = g.AddComponent<LevelOptions>();
		set?.Invoke(options);
	}).GetComponent<LevelOptions>();

	[Fact]
	public void CameraFollowsItsTargetThenANonPlayerTargetAndFreezes()
	{
		New();
		GameObject rick = Character("Rick", 10, 5);
		CameraFollow cam = CameraRig(Character("Bob", bot: true));
		cam.offset = new Vector3(0, 0, -10);
		// The rig is aimed at the bot Bob, yet after Follow is pressed the camera is expected
		// exactly on Rick's (10, 5), with the offset's -10 as z.
		Input.Press("Follow");
		Frames.Run(0.1f);
		Assert.Equal(new Vector3(10, 5, -10), cam.transform.position);
		// The non-player target at x = -20 is expected to draw the camera there within 0.1 s, and
		// FreezeAt then pins the camera's x and y to (3, 4).
		cam.StartFollowingNonPlayerTarget(Obj("Point", null, null, -20).transform);
		Frames.Run(0.1f);
		Near(-20, cam.transform.position.x);
		cam.FreezeAt(new Vector2(3, 4));
		Frames.Run(0.1f);
		Assert.Equal(new Vector2(3, 4), (Vector2)cam.transform.position);
	}

	[Theory, InlineData(true), InlineData(false)]
	public void CoopCameraCentresOnThePlayersAndZoomsOutWhenTheySpread(bool withOptions)
	{
		New();
		// Coop framing comes from clearing singleplayer; the Theory runs it with and without a
		// LevelOptions object, and both must give the same result.
		GameManager.singleplayer = false;
		if (withOptions)
			Options();
		Character("Rick");
		Character("Bob", 100);
		// Ern is a bot far out at x = -300; the expected centre of 50 is halfway between Rick at
		// the origin and Bob at 100, so the bot is left out of the framing.
		Character("Ern", -300, 0, true);
		CameraFollow cam = CameraRig();
		cam.GetComponent<Camera>().orthographicSize = 22.5f;
		Frames.Run(0.1f);
		Near(50, cam.transform.position.x);
		Frames.Run(3f);
		// 33.75 is 1.5 times the starting 22.5, reached by 3.1 s, while the pixel-perfect camera
		// stays on with a 600 by 450 reference.
		Assert.Equal(33.75f, cam.GetComponent<Camera>().orthographicSize);
		PixelPerfectCamera pixels = cam.GetComponent<PixelPerfectCamera>();
		Assert.True(pixels.enabled && pixels.refResolutionX == 600 && pixels.refResolutionY == 450);
	}

	[Fact]
	public void CoopCameraInRicksHomeFollowsTheSingleTarget()
	{
		New("Rick's Home");
		GameManager.singleplayer = false;
		Options();
		GameObject rick = Character("Rick");
		Character("Bob", 40);
		// In Rick's Home the camera is expected to stay on its single target Rick at x = 0, not at
		// 20, the midpoint with Bob at 40.
		CameraFollow cam = CameraRig(rick);
		Frames.Run(0.1f);
		Near(0, cam.transform.position.x);
	}

	[Fact]
	public void LevelOptionsLockTheCameraAndSetItsZoom()
	{
		New();
		// Only lockedX is set, so lockedPosition's x of 5 holds the camera exactly while its y of
		// 7 goes unused and the camera follows Rick's y of 2.
		Options(o => { o.lockedX = true; o.lockedPosition = new Vector2(5, 7); o.zoomout = -1; });
		GameObject rick = Character("Rick", 30, 2);
		CameraFollow cam = CameraRig(rick);
		Frames.Run(0.1f);
		Assert.Equal(5, cam.transform.position.x);
		Near(2, cam.transform.position.y);
		Assert.Equal(254, cam.GetComponent<PixelPerfectCamera>().refResolutionX);
	}

	[Fact]
	public void CameraShakesThenSettlesAndTheTitleCameraDrifts()
	{
		New();
		CameraShake shake = Obj("Shake", g => g.AddComponent<CameraShake>(), CameraRig().gameObject).GetComponent<CameraShake>();
		GameObject title = Obj("Title", g => g.AddComponent<CameraTitleScreenMove>());
		shake.ShakeDefault();
		Frames.Step();
		// One step after ShakeDefault the offset is nonzero but within one unit in x, and 0.3 s
		// later it is expected back at exactly zero; the shake is a child of the rig, hence
		// localPosition.
		Assert.InRange(shake.transform.localPosition.x, -1, 1);
		Assert.NotEqual(Vector3.zero, shake.transform.localPosition);
		Frames.Run(0.3f);
		Assert.Equal(Vector3.zero, shake.transform.localPosition);
		Frames.Run(0.7f);
		Near(1, title.transform.position.x, 0.05f);
	}

	[Fact]
	public void CameraZoomEffectZoomsInThenEasesBackOrStaysZoomed()
	{
		New();
		AudioSource jingle = Sound("PositiveJingle");
		CameraFollow rig = CameraRig();
		Camera cam = rig.GetComponent<Camera>();
		cam.orthographicSize = 10;
		Frames.Step();
		CameraZoomEffect zoom = rig.GetComponent<CameraZoomEffect>();
		// The jingle named in the call must already be playing, and the pixel-perfect camera
		// switched off, before any frame runs.
		zoom.StartZoom(1, 2, "PositiveJingle");
		Assert.True(jingle.isPlaying);
		Assert.False(rig.GetComponent<PixelPerfectCamera>().enabled);
		Frames.Run(1f);
		// From the size of 10 the camera is about 8 after one second and back within 0.06 of 10
		// after the next, with pixel-perfect on again.
		Near(8, cam.orthographicSize, 0.1f);
		Frames.Run(1f);
		Near(10, cam.orthographicSize, 0.06f);
		Assert.True(rig.GetComponent<PixelPerfectCamera>().enabled);

		zoom.StartZoom(0.5f, 20, null, true);
		Frames.Run(2f);
		// 10 - 10 - 5 evaluates to -5, so after 2 s this zoom is expected to sit near -5 rather
		// than back at the starting 10.
		Near(10 - 10 - 5, cam.orthographicSize, 0.5f);
	}

	[Fact]
	public void CameraTargetEventsPlayBobsPrologue()
	{
		New();
		GameObject bob = Character("Bob");
		Obj("Mom", null, null, 5);
		Obj("GoodMorningBobTrigger", g => g.AddComponent<DialogueTrigger>().conversation = "GoodMorningBobTrigger");
		AudioSource theme = Sound("Underwater Theme", "Music");
		CameraTarget target = Obj("CameraTarget", g => g.AddComponent<CameraTarget>()).GetComponent<CameraTarget>();
		target.BobPrologueStart();
		Assert.True(GameManager.GetInstance().talkFrozen);
		Assert.Equal(180, bob.transform.eulerAngles.z, 2);
		// BobPrologue starts the GoodMorningBobTrigger conversation, which Said reports in
		// parentheses, and the dialogue text is expected at (5, 6), six units above Mom at x = 5.
		target.BobPrologue();
		Assert.Equal("(GoodMorningBobTrigger)", Said);
		Assert.Equal(new Vector2(5, 6), (Vector2)GameObject.Find("DialogueText").transform.position);
		// After SlowFade the underwater theme is playing at about 0.1 volume one second in, and
		// talking is released by 3.1 s.
		target.SlowFade();
		Frames.Run(1f);
		Assert.True(theme.isPlaying);
		Near(0.1f, theme.volume, 0.01f);
		Frames.Run(2.1f);
		Assert.False(GameManager.GetInstance().talkFrozen);
	}

	[Fact]
	public void FreezeCameraHoldsAPointFreesTheAxesAndUnfreezes()
	{
		New();
		GameObject rick = Character("Rick");
		CameraFollow cam = CameraRig(rick);
		GameObject point = Obj("Point", null, null, 30);
		GameObject freeze = Trigger("Freeze"), free = Trigger("Free");
		freeze.AddComponent<FreezeCamera>().position = point.transform;
		free.AddComponent<FreezeCamera>().setCameraFree = true;
		Touch(rick, freeze);
		Frames.Run(0.1f);
		Near(30, cam.transform.position.x);
		// Both locks are set by hand so that the free trigger can be seen clearing them at once,
		// without a frame.
		cam.lockedX = cam.lockedY = true;
		Touch(rick, free);
		Assert.False(cam.lockedX || cam.lockedY);
		freeze.GetComponent<FreezeCamera>().Unfreeze();
		Assert.True(cam.target == point.transform);
	}

	[Theory]
	[InlineData(0, "Industrial Theme")]
	[InlineData(10, "TheLab2")]
	[InlineData(20, "TheLab3")]
	public void LevelOptionsApplyOnceAtTheFirstLateUpdate(int animals, string theme)
	{
		New();
		// collectedAnimals only supplies a count; with 0, 10 or 20 entries the test expects
		// Industrial Theme, TheLab2 or TheLab3 to play, so the higher counts override the
		// defaultMusic of Industrial Theme.
		GameManager.collectedAnimals.AddRange(Enumerable.Range(0, animals));
		foreach (string track in new[] { "Industrial Theme", "TheLab2", "TheLab3" })
			Sound(track, "Music");
		GameObject rick = Character("Rick"), bob = Character("Bob", 20);
		CameraFollow cam = CameraRig(bob);
		GameManager.GetInstance().currentCharacterGO = rick;
		GameObject special = Obj("Special", null, null, -40);
		Options(o =>
		{
			o.defaultMusic = "Industrial Theme";
			o.cantToggleFollow = o.forceFollow = true;
			o.additionalOffset = new Vector3(0, 2);
			o.specialTarget = special.transform;
		});
		Frames.Run(0.1f);
		Assert.True(GameObject.Find(theme).GetComponent<AudioSource>().isPlaying);
		// The rig was built on Bob with Rick as the current character; one frame later the
		// offset's y is additionalOffset's 2, the special object is the non-player target and the
		// camera is on Rick, where a Follow press leaves it with cantToggleFollow set.
		Assert.Equal(2, cam.offset.y);
		Assert.True(cam.nonPlayerTarget == special.transform);
		Assert.True(cam.target == rick.transform);
		Input.Press("Follow");
		Frames.Step();
		Assert.True(cam.target == rick.transform);

		// Holds whichever track the first part started: it must keep playing into Lab, where
		// defaultMusic is Industrial Theme again, and stop in Docks, where the Docks track takes
		// over.
		AudioSource playing = GameObject.Find(theme).GetComponent<AudioSource>();
		Sound("Docks", "Music");
		SceneManager.LoadScene("Lab");
		Obj("Music", g => g.AddComponent<Music>());
		Options(o => o.defaultMusic = "Industrial Theme");
		Frames.Step();
		Assert.True(playing.isPlaying && playing.volume > 0.05f);
		SceneManager.LoadScene("Docks");
		Options(o => o.defaultMusic = "Docks");
		Frames.Step();
		Assert.False(playing.isPlaying);
		Assert.True(GameObject.Find("Docks").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ParallaxLayersMoveAgainstTheCamera()
	{
		New();
		GameObject layer = Obj("Far", g => g.tag = "parallax");
		layer.transform.position = new Vector3(0, 0, -5);
		GameObject cam = Obj("Cam", g => g.AddComponent<Parallaxing>().smoothing = 10);
		// The first step runs with the camera at the origin; one step after it moves 1 to the
		// right, the layer at z = -5 is expected 0.5 to the left, to three decimals.
		Frames.Step();
		cam.transform.position = new Vector3(1, 0);
		Frames.Step();
		Assert.Equal(-0.5f, layer.transform.position.x, 3);
	}

	[Fact]
	public void OutdoorsFaderCrossfadesOutAndBack()
	{
		New();
		Material snow = new Material();
		Tilemap indoors = Obj("In", g => g.AddComponent<Tilemap>()).GetComponent<Tilemap>();
		Tilemap outdoors = Obj("Out", g => g.AddComponent<Tilemap>().color = new Color(1, 1, 1, 0)).GetComponent<Tilemap>();
		Light2D lamp = Obj("Lamp", g => g.AddComponent<Light2D>()).GetComponent<Light2D>();
		SpriteRenderer flakes = Obj("Flakes", g => g.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0)).GetComponent<SpriteRenderer>();
		OutdoorsFader fader = Obj("Fader", g =>
		{
			OutdoorsFader f = g.AddComponent<OutdoorsFader>();
			f.speed = 2;
			f.snow = snow;
			f.indoorsTilemap = indoors;
			f.outdoorsTilemap = outdoors;
			f.lights = new[] { lamp };
			f.spritesIn = new[] { flakes };
		}).GetComponent<OutdoorsFader>();
		// With back false the fade runs outwards; after 0.6 s the fader has turned on off by
		// itself, with the snow fully shown and the indoor tiles and lamp faded to zero.
		fader.back = false;
		fader.on = true;
		Frames.Run(0.6f);
		Assert.False(fader.on);
		Near(1, snow.color.a, 0.05f);
		Near(0, indoors.color.a, 0.05f);
		Near(0, lamp.intensity, 0.05f);
		// Setting back and on together runs the fade the other way, restoring the indoor tiles and
		// hiding the outdoor ones within another 0.6 s.
		fader.back = fader.on = true;
		Frames.Run(0.6f);
		Assert.False(fader.on);
		Near(1, indoors.color.a, 0.05f);
		Near(0, outdoors.color.a, 0.05f);
	}

	[Fact]
	public void ConversationTimerPlaysTheNightCutsceneAndTheBranchStaysSnapped()
	{
		New("Cage");
		Sprite main = new Sprite(), trunk = new Sprite();
		// Builds the branch and Erns Nest; it runs once now and again after Cage is reloaded
		// below, so the second half can check the same tree.
		System.Action tree = () =>
		{
			Obj("snappingBranch", g => { g.AddComponent<SpriteRenderer>(); g.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static; });
			Obj("Erns Nest", g => { g.AddComponent<SpriteRenderer>(); ErnsNest n = g.AddComponent<ErnsNest>(); n.treeMain = main; n.treeBase = trunk; });
		};
		tree();
		GameObject overlay = Obj("Overlay");
		overlay.SetActive(false);
		GameObject timer = Trigger("ConversationTimer");
		GameObject cage = Obj("CageDoor", g => { g.AddComponent<SpriteRenderer>(); g.AddComponent<BoxCollider2D>().enabled = false; g.AddComponent<CageDoor>(); });
		GameObject ern = Character("Ern"), bob = Character("Bob", 0, 0, true);
		bob.GetComponent<SpriteRenderer>().enabled = false;
		GameObject glass = Obj("Water Glass", g => g.AddComponent<Animator>());
		GameObject night = Obj("Night", g => g.AddComponent<SetNight>().overlay = overlay);
		Frames.Step();
		Touch(night, timer);
		// Touching the timer with the Night object freezes talking at once; by 0.6 s the night is
		// on and the timer compares equal to null.
		Assert.True(GameManager.GetInstance().talkFrozen);
		Frames.Run(0.6f);
		Assert.True(GameManager.nightLevel && overlay.activeSelf && timer == null);
		Assert.True(cage.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal("sleep", ern.Anim().state);
		// By 6.6 s the branch has snapped: the event is recorded, the nest shows its trunk sprite,
		// Ern's body is Dynamic, Cage4 is said and the hidden Bob reappears with x scale -1.
		Frames.Run(6f);
		Assert.Contains("BranchSnapped", GameManager.events);
		Assert.True(GameObject.Find("Erns Nest").GetComponent<SpriteRenderer>().sprite == trunk);
		Assert.Equal(RigidbodyType2D.Dynamic, ern.GetComponent<Rigidbody2D>().bodyType);
		Assert.Equal("(Cage4)", Said);
		Assert.Equal("water glass_idle", glass.Anim().state);
		Assert.True(bob.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(-1, bob.transform.localScale.x);

		// BranchSnapped stays in GameManager.events from the first half, so the rebuilt scene is
		// expected to start with the branch already snapped.
		GameManager.nightLevel = false;
		SceneManager.LoadScene("Cage");
		Frames.Step();
		tree();
		Obj("Night", g => g.AddComponent<SetNight>());
		Frames.Step();
		GameObject branch = GameObject.Find("snappingBranch");
		Assert.True(branch.GetComponent<SpriteRenderer>().sprite == main);
		// eulerAngles.z is reported in [0, 360), so subtracting 360 turns the expected 305.565
		// degrees into a tilt of -54.435.
		Near(-54.435f, branch.transform.eulerAngles.z - 360, 0.01f);
	}

	[Fact]
	public void NightAtTheHangoutParksAndLocksTheElevator()
	{
		New("Hangout Spot");
		GameObject block = Obj("TestingQuartersBlock"), employee = Obj("Employee");
		GameObject overlay = Obj("overlaynight", g => g.AddComponent<SpriteRenderer>().enabled = false);
		Elevator lift = Obj("Elevator", g => g.AddComponent<Elevator>().top = 12).GetComponent<Elevator>();
		Obj("Night", g => g.AddComponent<SetNight>()).GetComponent<SetNight>().Night();
		Frames.Step();
		Assert.True(block == null && overlay.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(new Vector2(-264.25f, 119.06f), (Vector2)employee.transform.position);
		Assert.True(lift.locked);
		Assert.Equal(12, lift.transform.position.y);
	}

	[Fact]
	public void LightBeamStretchesToWhereItsRayHits()
	{
		New();
		Light2D light = Obj("Light", g => g.AddComponent<Light2D>().shapePath = new Vector3[] { default, default, new Vector3(2, 0), new Vector3(2, -30) }).GetComponent<Light2D>();
		// Layer 2 is the one the plain Physics2D.Raycast skips, so the beam's own trigger collider
		// cannot stop its ray.
		GameObject beam = Obj("Beam", g => { g.layer = 2; g.AddComponent<BoxCollider2D>().isTrigger = true; g.AddComponent<LightBeam>().beam = light; });
		GameObject box = Obj("Box", g => g.AddComponent<BoxCollider2D>(), null, 0, -10);
		Touch(beam, box);
		Frames.Step();
		// The box has the default 1 by 1 size at y = -10, so its top face is at -9.5, where the
		// last shape point is expected to end.
		Assert.Equal(new Vector3(2, -9.5f), light.shapePath[3]);
	}

	[Fact]
	public void SmallEffectsPlaySpinFadeAndAnimate()
	{
		New();
		AudioSource spark = Sound("Spark");
		ParticleSystem sparks = Obj("Sparks", g =>
		{
			g.AddComponent<ParticleSystem>();
			ParticlesPlayInterval p = g.AddComponent<ParticlesPlayInterval>();
			// With minTime and maxTime both 0.5 the particles must not have played by 0.4 s but
			// must be playing, with the Spark sound, by 1.0 s.
			p.minTime = p.maxTime = 0.5f;
			p.sound = "Spark";
		}).GetComponent<ParticleSystem>();
		GameObject spin = Obj("Spin", g => g.AddComponent<Spin>().dir = new Vector3(0, 0, 1));
		GameObject fade = Obj("Fade", g => { g.AddComponent<SpriteRenderer>(); g.AddComponent<SlowlyFadeAway>().lifetime = 0.5f; });
		GameObject speed = Obj("Speed", g => { g.AddComponent<Animator>(); g.AddComponent<AnimationSpeedSetter>(); });
		GameObject wave = Obj("Wave", g => { g.AddComponent<Animator>(); StartAnimation s = g.AddComponent<StartAnimation>(); s.animationName = "wave"; s.boolTrue = "happy"; });
		Frames.Run(0.4f);
		Assert.False(sparks.isPlaying);
		Frames.Run(0.6f);
		Assert.True(sparks.isPlaying && spark.isPlaying);
		// After 1.0 s of frames the Spin with dir (0, 0, 1) is expected near 100 degrees about z.
		Near(100, spin.transform.eulerAngles.z, 2);
		Assert.Equal(0.3f, speed.Anim().speed);
		Assert.Equal("wave", wave.Anim().state);
		Assert.True(wave.Anim().GetBool("happy"));
		// The fading object is expected to outlast the first 1.0 s and to be destroyed by 1.6 s.
		Assert.True(fade != null);
		Frames.Run(0.6f);
		Assert.True(fade == null);
	}

	[Fact]
	public void StoryEventsShowAndHideSceneObjects()
	{
		New("Rick's Home");
		// With Chapter 4 and GreeceDrunk recorded, one step is expected to hide the prologue
		// object, destroy the poster and swap first for second and talk.
		GameManager.events.AddRange(new[] { "Chapter 4", "GreeceDrunk" });
		GameObject hidden = Obj("Hidden", g => g.AddComponent<HideIfPrologue>());
		GameObject poster = Obj("Poster", g => g.AddComponent<RaveMissingPoster>());
		GameObject first = Obj("First"), second = Obj("Second"), talk = Obj("Talk");
		second.SetActive(false);
		GameObject greece = Trigger("Greece");
		// Greece is inactive while GreeceEnabler is added and filled, so its fields are set before
		// the object is switched on.
		greece.SetActive(false);
		GreeceEnabler e = greece.AddComponent<GreeceEnabler>();
		(e.first, e.second, e.dTrigger) = (first, second, talk);
		greece.SetActive(true);
		Frames.Step();
		Assert.False(hidden.activeSelf);
		Assert.True(poster == null);
		Assert.True(!first.activeSelf && second.activeSelf && talk.activeSelf);
		// Once EnteredTreetops is recorded, Rick touching Greece is expected to hide second and
		// the dialogue trigger again, without a frame.
		GameManager.events.Add("EnteredTreetops");
		Touch(Character("Rick"), greece);
		Assert.False(second.activeSelf || talk.activeSelf);
	}

	[Fact]
	public void MonitorAndWalkieTalkieSwitchOnAndOff()
	{
		New();
		GameObject qpie = Obj("QPie");
		TextMeshProUGUI alert = Obj("Q-PieAlert", g => g.AddComponent<TextMeshProUGUI>()).GetComponent<TextMeshProUGUI>();
		Elevator lift = Obj("Elevator", g => g.AddComponent<Elevator>().locked = true).GetComponent<Elevator>();
		GameObject prompt = Obj("ElevatorPromptTrigger", g => g.AddComponent<BoxCollider2D>().enabled = false);
		Monitor monitor = Obj("Monitor", g =>
		{
			Monitor m = g.AddComponent<Monitor>();
			m.QPie = qpie;
			m.on = Color.red;
			Obj("screen", s => { s.AddComponent<Light2D>(); s.AddComponent<SpriteRenderer>(); s.AddComponent<SpriteMask>(); }, Obj("MonitorGFX", null, g));
		}).GetComponent<Monitor>();
		Transform screen = monitor.transform.Find("MonitorGFX/screen");
		Frames.Step();
		Assert.False(screen.GetComponent<Light2D>().enabled || qpie.activeSelf || alert.enabled);
		// On is expected to light the screen in the on colour, show QPie, unlock the lift and
		// enable its prompt collider at once.
		monitor.On();
		Assert.True(screen.GetComponent<Light2D>().enabled && screen.GetComponent<SpriteMask>().enabled && qpie.activeSelf);
		Assert.Equal(Color.red, screen.GetComponent<SpriteRenderer>().color);
		Assert.False(lift.locked);
		Assert.True(prompt.GetComponent<BoxCollider2D>().enabled);

		Sprite off = new Sprite(), on = new Sprite();
		WalkieTalkie walkie = Obj("Walkie", g => { g.AddComponent<SpriteRenderer>(); WalkieTalkie w = g.AddComponent<WalkieTalkie>(); w.offSprite = off; w.onSprite = on; }).GetComponent<WalkieTalkie>();
		walkie.On();
		Assert.True(walkie.GetComponent<SpriteRenderer>().sprite == on);
		walkie.Off();
		Assert.True(walkie.GetComponent<SpriteRenderer>().sprite == off);
	}

	[Fact]
	public void ExplosionGeneratorSpawnsSoundingExplosionsInItsRectangle()
	{
		New();
		AudioSource boom = Sound("Explosion");
		GameObject prefab = Prefab("Boom", g => g.AddComponent<Explosion>());
		ExplosionGenerator generator = Obj("Generator", g =>
		{
			ExplosionGenerator e = g.AddComponent<ExplosionGenerator>();
			e.explosionPre = prefab;
			e.topLeft = new Vector2(0, 10);
			e.bottomRight = new Vector2(10, 0);
		}).GetComponent<ExplosionGenerator>();
		// The rectangle runs from (0, 10) to (10, 0); six explosions within x 0 to 10 are expected
		// by 0.55 s, 9 to 11 a second later and none 1.1 s after generation stops.
		generator.StartCoroutine(generator.Generate());
		Frames.Run(0.55f);
		Explosion[] explosions = Object.FindObjectsOfType<Explosion>();
		Assert.Equal(6, explosions.Length);
		Assert.All(explosions, e => Assert.InRange(e.transform.position.x, 0, 10));
		Assert.True(boom.isPlaying);
		Frames.Run(1f);
		Assert.InRange(Object.FindObjectsOfType<Explosion>().Length, 9, 11);
		generator.StopAllCoroutines();
		Frames.Run(1.1f);
		Assert.Empty(Object.FindObjectsOfType<Explosion>());
	}

	[Fact]
	public void WaterfallDropsPiecesAndRipplesAndTheRockRisesAndRestarts()
	{
		New();
		GameObject fall = Obj("Fall", g =>
		{
			Waterfall w = g.AddComponent<Waterfall>();
			w.prefab = Prefab("Drop", p => p.AddComponent<WaterfallPiece>());
			w.ripple = Prefab("Ripple");
			w.pos = new Vector2(0, 20);
		});
		WaterfallRock rock = Obj("Rock", g =>
		{
			WaterfallRock r = g.AddComponent<WaterfallRock>();
			r.sp = g.AddComponent<SpriteRenderer>();
			r.c = g.AddComponent<CircleCollider2D>();
		}, null, 5, 5).GetComponent<WaterfallRock>();
		// After 1 s a drop from the fall, whose pos is at y = 20, is near y = 13 and still
		// parented to the fall, a ripple clone exists and the rock starts hidden.
		Frames.Run(1f);
		WaterfallPiece drop = Object.FindObjectOfType<WaterfallPiece>();
		Near(13, drop.transform.position.y, 0.2f);
		Assert.True(drop.transform.parent == fall.transform);
		Assert.NotNull(GameObject.Find("Ripple(Clone)"));
		Assert.False(rock.sp.enabled || rock.c.enabled);
		rock.Activate();
		// Activate raises the rock from y = 5 to about 8 in a second; Restart puts it straight
		// back at 5 with its sprite hidden.
		Frames.Run(1f);
		Near(8, rock.transform.position.y, 0.1f);
		rock.Restart();
		Assert.Equal(5, rock.transform.position.y);
		Assert.False(rock.sp.enabled);
	}

	[Fact]
	public void AreaTitleShowsOnceFoodCountsAndQuestsListTheOpenQuests()
	{
		New();
		GameManager.quests.Add("Find Bob");
		TextMeshProUGUI quests = Obj("Quests", g => { g.AddComponent<TextMeshProUGUI>(); g.AddComponent<QuestUpdater>(); }).GetComponent<TextMeshProUGUI>();
		GameObject title = Obj("Title", g => { g.AddComponent<TextMeshProUGUI>(); g.AddComponent<Animator>(); g.AddComponent<AreaTitleText>(); });
		GameObject area = Trigger("AreaTrigger");
		area.AddComponent<AreaTextTrigger>().area = "The Lab";
		Touch(Character("Rick"), area);
		Frames.Step();
		Assert.Equal("The Lab", title.GetComponent<TextMeshProUGUI>().text);
		Assert.Equal("show", title.Anim().state);
		Assert.True(area == null);

		GameObject counter = Obj("Count", g => g.AddComponent<TextMeshProUGUI>());
		counter.SetActive(false);
		FoodItems food = Obj("Food", g => g.AddComponent<FoodItems>().go = counter).GetComponent<FoodItems>();
		// Two Add calls switch the inactive counter on and show 2/3.
		food.Add();
		food.Add();
		Assert.True(counter.activeSelf);
		Assert.Equal("2/3", counter.GetComponent<TextMeshProUGUI>().text);

		// QuestUpdater lists the open quests one per line and is expected to update at once on
		// StartedQuest and CompletedQuest, with no frame between.
		Assert.Equal("Find Bob", quests.text);
		GameManager.StartedQuest("Fix the lift");
		Assert.Equal("Find Bob\nFix the lift", quests.text);
		GameManager.CompletedQuest("Find Bob");
		Assert.Equal("Fix the lift", quests.text);
	}

	[Fact]
	public void UfoSceneCutsToChapter1()
	{
		New();
		AudioSource theme = Sound("Theme", "Music"), cannon = Sound("CannonShot");
		Object.FindObjectOfType<Music>().Play("Theme");
		GameManager.lastCharacter = "Rick";
		GameObject ufo = Obj("Ufo", g => g.AddComponent<UfoScene>());
		Image screen = GameObject.Find("Canvas").GetComponent<Image>();
		// DoIt is sent as a message; lastCharacter is cleared at once, while the music stop,
		// cannon shot, black screen and load of Chapter 1 are checked after one step.
		ufo.SendMessage("DoIt");
		Assert.Null(GameManager.lastCharacter);
		Frames.Step();
		Assert.False(theme.isPlaying);
		Assert.True(cannon.isPlaying);
		Assert.Equal(Color.black, screen.color);
		Assert.Equal("Chapter 1", SceneManager.GetActiveScene().name);
	}
}

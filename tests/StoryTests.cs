/*
 * Exercises the story scripts (ability pickups, collectibles, enemies, chases and cutscene
 * triggers) in scenes put together with the Scene helpers. Each test calls New() first, then
 * advances simulated time with Frames.Run or Frames.Step, feeds input through Input, and asserts
 * on GameManager's static lists and on component state. Because those lists are static and shared
 * between tests, the assembly-wide attribute that turns off parallel runs keeps one test's saved
 * progress from leaking into another.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;
using static Scene;

// Jobs, section C: characters and story.
public class StoryTests
{
	[Fact]
	public void AbilityStationFreezesTheCharactersAndUnlocksWallJumping()
	{
		New();
		Sound("Glass Shatter");
		AudioSource theme = Sound("Theme", "Music");
		// Theme is started here so that the end of the sequence can be checked by the music coming
		// back to a volume above zero.
		Object.FindObjectOfType<Music>().Play("Theme");
		CameraRig();
		GameObject rick = Character("Rick");
		Sprite broken = new Sprite();
		// The builder is kept in a variable so the same station can be built again below, once
		// "WallJump" is already in GameManager.events, to play a reload.
		System.Action<GameObject> build = g =>
		{
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<CircleCollider2D>();
			AbilityStation s = g.AddComponent<AbilityStation>();
			s.broken = broken;
			s.abilityScreen = Prefab("AbilityScreen");
			s.light2D = g.AddComponent<Light2D>();
			s.grabbedEvent = "WallJump";
			Obj("Sparkles", p => p.AddComponent<ParticleSystem>(), g);
		};
		AbilityStation station = Obj("Station", build).GetComponent<AbilityStation>();
		// One frame runs before the touch so the station's startup has finished before the trigger
		// message arrives.
		Frames.Step();
		Touch(rick, station.gameObject);
		// The touch is expected to act within the same call: the sprite swaps to broken, the light
		// goes off, the event is saved, Rick's body turns Static so he is frozen, and the sparkles
		// play.
		Assert.True(station.GetComponent<SpriteRenderer>().sprite == broken && !station.light2D.enabled);
		Assert.Contains("WallJump", GameManager.events);
		Assert.Equal(RigidbodyType2D.Static, rick.GetComponent<Rigidbody2D>().bodyType);
		Assert.True(station.GetComponentInChildren<ParticleSystem>().isPlaying);
		// At 2.8 s the ability has been granted and Rick is Dynamic again. At 6 s in total the
		// dialogue freeze has been lifted and the theme is audible.
		Frames.Run(2.8f);
		Assert.True(rick.Player().wallJumpUnlocked);
		Assert.Equal(RigidbodyType2D.Dynamic, rick.GetComponent<Rigidbody2D>().bodyType);
		Assert.True(GameObject.Find("AbilityScreen(Clone)").transform.parent == GameObject.Find("Canvas").transform);
		Frames.Run(3.2f);
		Assert.False(GameManager.GetInstance().talkFrozen);
		Assert.True(theme.volume > 0);

		// The event is now saved, so after one frame the new station is expected to show the
		// broken sprite with its collider removed, leaving nothing to touch.
		GameObject reloaded = Obj("Station", build);
		Frames.Step();
		Assert.True(reloaded.GetComponent<SpriteRenderer>().sprite == broken);
		Assert.True(reloaded.GetComponent<CircleCollider2D>() == null);
	}

	[Fact]
	public void LifeFlowerAfterTheTestTubeBreaksUnlocksThreeHeartsAndTheZoomReturns()
	{
		New();
		// The quest is added only so the test can see it cleared once the flower is taken.
		GameManager.quests.Add("Search the Testing Quarters");
		Camera cam = CameraRig().GetComponent<Camera>();
		// A zoom of 10 is the value the camera must settle back to, within 0.06, after the
		// flower's zoom effect.
		cam.orthographicSize = 10;
		TestTube tube = Obj("Tube", g => { g.AddComponent<SpriteRenderer>(); g.AddComponent<TestTube>().ps = g.AddComponent<ParticleSystem>(); }).GetComponent<TestTube>();
		// Mike starts with his collider off; the flower sequence is expected to enable it and flip
		// his sprite.
		GameObject mike = Obj("Mike", g => { g.AddComponent<BoxCollider2D>().enabled = false; g.AddComponent<SpriteRenderer>(); });
		GameObject rick = Character("Rick");
		GameObject flower = Obj("Flower", g =>
		{
			g.AddComponent<CircleCollider2D>();
			g.AddComponent<SpriteRenderer>();
			LifeFlower f = g.AddComponent<LifeFlower>();
			f.testTube = tube;
			f.abilityScreen = Prefab("Screen");
			f.grabbedEvent = "Flower";
		});
		Frames.Step();
		// While the tube is intact, touching the flower does nothing: its collider stays enabled.
		Touch(flower, rick);
		Assert.True(flower.GetComponent<CircleCollider2D>().enabled);
		// Crush sends the tube a trigger message from a new "DestructionZone" trigger.
		Crush(tube.gameObject);
		Touch(flower, rick);
		Assert.False(flower.GetComponent<CircleCollider2D>().enabled);
		Assert.True(mike.GetComponent<BoxCollider2D>().enabled && mike.GetComponent<SpriteRenderer>().flipX);
		Frames.Run(2.8f);
		// New() set heartsUnlocked to 1; the flower raises it to 3 and fills Rick's hearts to
		// match.
		Assert.Equal(3, GameManager.heartsUnlocked);
		Assert.Equal(3, rick.Player().hearts);
		Assert.Empty(GameManager.quests);
		// At 5.4 s in total the flower object is gone and the freeze is lifted.
		Frames.Run(2.6f);
		Assert.True(flower == null);
		Assert.False(GameManager.GetInstance().talkFrozen);
		Near(10, cam.orthographicSize, 0.06f);
		Assert.True(cam.GetComponent<PixelPerfectCamera>().enabled);
	}

	[Fact]
	public void TheTwentiethRescuedAnimalCompletesTheQuestAndTheMusicComesBack()
	{
		New();
		GameManager.events.Add("RescueMissionStarted");
		// Enumerable.Range(100, 19) saves ids 100 to 118, so collecting id 7 makes the twentieth
		// animal.
		GameManager.collectedAnimals.AddRange(Enumerable.Range(100, 19));
		GameManager.quests.Add("Rescue 20 animals");
		AudioSource theme = Sound("Theme", "Music");
		Object.FindObjectOfType<Music>().Play("Theme");
		CameraRig();
		GameManager.GetInstance().collectAnimalTextPrefab = Prefab("AnimalText");
		GameManager.GetInstance().collectibleAnimalShine = Prefab("Shine", g => { g.AddComponent<Rigidbody2D>(); g.AddComponent<SpriteRenderer>(); });
		TestTube tube = Obj("Tube", g => g.AddComponent<TestTube>()).GetComponent<TestTube>();
		GameObject rick = Character("Rick");
		GameObject animal = Obj("Animal", g =>
		{
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<CircleCollider2D>();
			CollectibleAnimal a = g.AddComponent<CollectibleAnimal>();
			a.id = 7;
			a.testTube = tube;
			a.glitterPrefab = Prefab("Glitter", p => p.AddComponent<ParticleSystem>());
		});
		Frames.Run(1.1f);
		// The tube is not destroyed yet, so this touch must not collect the animal.
		Touch(animal, rick);
		Assert.DoesNotContain(7, GameManager.collectedAnimals);
		// The tube's flag is set directly rather than crushing it, which is enough to allow
		// collection.
		tube.destroyed = true;
		Touch(animal, rick);
		Assert.Contains(7, GameManager.collectedAnimals);
		// Collecting plays the "collect animal" state, freezes dialogue and spawns the animal text
		// prefab.
		Assert.Equal("collect animal", rick.Anim().state);
		Assert.True(GameManager.GetInstance().talkFrozen);
		Assert.NotNull(GameObject.Find("AnimalText(Clone)"));
		Frames.Run(1f);
		// One second later the theme has faded to near zero. After 3.2 s more the freeze ends and
		// the quest list holds only the follow-up quest.
		Near(0, theme.volume, 0.02f);
		Frames.Run(3.2f);
		Assert.False(GameManager.GetInstance().talkFrozen);
		Assert.Equal(new[] { "Get back to Groda" }, GameManager.quests);
		Frames.Run(1.1f);
		// After a further 1.1 s the theme is back at full volume and the animal has been
		// destroyed.
		Assert.Equal(1, theme.volume);
		Assert.True(animal == null);

		// Id 7 is already saved, so this animal is expected to deactivate itself after one frame.
		GameObject again = Obj("Animal", g => g.AddComponent<CollectibleAnimal>().id = 7);
		Frames.Step();
		Assert.False(again.activeSelf);

		// No test tube is assigned here, and the test expects a touch to collect id 8 straight
		// away.
		GameObject plain = Obj("Animal", g => { g.AddComponent<SpriteRenderer>(); g.AddComponent<CircleCollider2D>(); g.AddComponent<CollectibleAnimal>().id = 8; });
		Touch(plain, rick);
		Assert.Contains(8, GameManager.collectedAnimals);
	}

	[Fact]
	public void OnlyMewsGetsTheCheeseWhichRevealsTheFruitAndChangesTheScreams()
	{
		New();
		Scream scream = Obj("ScreamCanvas", g => { g.AddComponent<TextMeshProUGUI>(); g.AddComponent<Scream>().screams = new[] { "A", "B", "C", "D", "E" }; }).GetComponent<Scream>();
		// Each fruit is built active so its scripts wake with id and startHidden set, then
		// switched off, so a reveal can be seen as it turning active.
		GameObject Fruit(string id)
		{
			GameObject fruit = Obj("Fruit", g => { g.AddComponent<Animator>(); g.AddComponent<BoxCollider2D>(); SecretFruit f = g.AddComponent<SecretFruit>(); f.id = id; f.startHidden = true; });
			fruit.SetActive(false);
			return fruit;
		}
		GameObject Cheese(GameObject fruit) => Obj("Cheese", g =>
		{
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<BoxCollider2D>();
			g.AddComponent<Rigidbody2D>();
			g.AddComponent<Cheese>().secretFruit = fruit;
		});
		GameObject fruit = Fruit("F1"), cheese = Cheese(fruit);
		Frames.Step();
		// After one frame the scream text shows the first entry of the array.
		Assert.Equal("A", scream.GetComponent<TextMeshProUGUI>().text);
		// A character other than Mews touches the cheese, and the fruit stays hidden.
		Touch(cheese, Character("Rick"));
		Assert.False(fruit.activeSelf);
		GameObject mews = Character("Mews");
		Touch(cheese, mews);
		Assert.True(fruit.activeSelf);
		Assert.Equal("appearfrombelow", fruit.Anim().state);
		// Mews touching the revealed fruit saves the "Cheese" event. After 2.1 s the scream reads
		// "ACTUALLY GOT CHEESE" and the cheese is gone.
		Touch(mews, fruit);
		Assert.Contains("Cheese", GameManager.events);
		Frames.Run(2.1f);
		Assert.Equal("ACTUALLY GOT CHEESE", scream.GetComponent<TextMeshProUGUI>().text);
		Assert.True(cheese == null);

		// screams[0] is reset so the "GOT CHEESE" text below can only come from the rebuilt
		// objects reacting to the saved event.
		scream.screams[0] = "A";
		GameObject collected = Fruit("F1");
		collected.SetActive(true);
		GameObject fruit3 = Fruit("F3"), cheese3 = Cheese(fruit3);
		Frames.Step();
		// With "Cheese" saved, the already collected fruit F1 and the new cheese are both
		// destroyed after one frame, and fruit F3 is shown at once.
		Assert.True(collected == null && cheese3 == null);
		Assert.True(fruit3.activeSelf);
		Assert.Equal("GOT CHEESE", scream.screams[0]);
	}

	[Fact]
	public void FlyingRingIsSavedWhenCollectedAndStaysGoneOnReload()
	{
		New();
		AudioSource chime = Sound("Ring");
		System.Action<GameObject> build = g => { g.AddComponent<Animator>(); g.AddComponent<BoxCollider2D>(); g.AddComponent<FlyingRing>().id = "R1"; };
		GameObject ring = Obj("Ring1", build);
		// This ring has no id. Only "R1" ends up in GameManager.rings, so an id-less ring is
		// collected without being saved.
		GameObject unsaved = Obj("Ring2", g => { g.AddComponent<Animator>(); g.AddComponent<BoxCollider2D>(); g.AddComponent<FlyingRing>(); });
		GameObject rick = Character("Rick");
		Frames.Step();
		Touch(rick, ring);
		Touch(rick, unsaved);
		Frames.Step();
		Assert.Equal(new[] { "R1" }, GameManager.rings);
		// A collected ring loses its collider so it can't be taken twice, plays "destroy" with the
		// chime, and is destroyed within 2 s.
		Assert.True(ring.GetComponent<BoxCollider2D>() == null);
		Assert.Equal("destroy", ring.Anim().state);
		Assert.True(chime.isPlaying);
		Frames.Run(2f);
		Assert.True(ring == null);
		GameObject reloaded = Obj("Ring1", build);
		Frames.Step();
		// A ring whose id is saved removes itself within one frame of loading.
		Assert.True(reloaded == null);
	}

	[Fact]
	public void HorizontalInputMovesAt12AndFlipsAndAWallJumpEasesIn()
	{
		New();
		GameObject rick = Character("Rick");
		Input.SetAxis("Horizontal", -1);
		Frames.Run(0.5f);
		// An axis of -1 for 0.5 s gives about -6, that is 12 units per second, and the character
		// flips to face left.
		Near(-6, rick.transform.position.x, 0.25f);
		Assert.Equal(-1, rick.transform.localScale.x);
		Assert.False(rick.GetComponent<CharacterController2D>().FacingRight);
		Rigidbody2D body = rick.GetComponent<Rigidbody2D>();
		rick.Player().wallJumpUnlocked = true;
		Input.SetAxis("Horizontal", 0);
		Land(rick, Obj("Ground", g => g.AddComponent<BoxCollider2D>().size = new Vector2(40, 1), null, 0, -2));
		Input.Press("Jump");
		Frames.Step();
		Assert.Equal(Vector2.zero, body.velocity);
		// The wall sits at x -7, to the left of Rick. A wall jump pushes him away to the right at
		// (12, 20) and turns him to face right.
		GameObject wall = Obj("Wall", g => g.AddComponent<BoxCollider2D>().size = new Vector2(1, 10), null, -7);
		Land(rick, wall);
		Input.Press("Jump");
		Frames.Step();
		Assert.Equal(new Vector2(12, 20), body.velocity);
		Assert.True(rick.GetComponent<CharacterController2D>().FacingRight);
		Frames.Step();
		// On the next frame the horizontal speed has eased just below 12, between 11.7 and 11.99.
		Assert.InRange(body.velocity.x, 11.7f, 11.99f);
		Land(rick, wall);
		Frames.Step();
		// Touching the wall again sets the horizontal speed to zero.
		Assert.Equal(0, body.velocity.x);
	}

	[Fact]
	public void GuardPatrolsWithWaitsBouncesCharactersAttacksAndBreaks()
	{
		New();
		AudioSource kill = Sound("KillGuard");
		Guard guard = Obj("Guard", g =>
		{
			Guard d = g.AddComponent<Guard>();
			d.rb = g.AddComponent<Rigidbody2D>();
			d.animator = g.AddComponent<Animator>();
			d.spriteRenderer = g.AddComponent<SpriteRenderer>();
			d.brokenPrefab = Prefab("Broken");
			d.patrol = true;
			d.patrolSpeed = 5;
			d.patrolPointLeft = -5;
			d.patrolPointRight = 5;
			d.patrolPointWait = 1;
		}).GetComponent<Guard>();
		Guard cart = Obj("Cart", g =>
		{
			Guard d = g.AddComponent<Guard>();
			d.rb = g.AddComponent<Rigidbody2D>();
			d.oneDirection = true;
			// The test expects a dir of -2 to give the cart a velocity of -6 and to turn its
			// wheel.
			d.dir = -2;
			d.wheel = Obj("Wheel", null, g);
		}).GetComponent<Guard>();
		Frames.Run(1.05f);
		// At 1.05 s the guard is near -4.5 and its speed parameter is 0, which the test reads as
		// the wait at a patrol point.
		Near(-4.5f, guard.transform.position.x, 0.15f);
		Assert.Equal(0, guard.animator.GetFloat("speed"));
		Assert.Equal(-6, cart.rb.velocity.x);
		Assert.NotEqual(0, cart.wheel.transform.eulerAngles.z);
		Frames.Run(1f);
		// One second later the guard faces right (scale 1) and moves at its patrolSpeed of 5.
		Assert.Equal(1, guard.transform.localScale.x);
		Assert.Equal(5, guard.rb.velocity.x);

		GameObject rick = Character("Rick", 0, 3);
		// The guard is sent the collision with Rick's collider. Rick, standing above at y 3, is
		// expected to bounce up at (0, 20) with noBetterJump set.
		Land(guard.gameObject, rick);
		Assert.Equal(new Vector2(0, 20), rick.GetComponent<Rigidbody2D>().velocity);
		Assert.True(rick.Player().noBetterJump);
		guard.EmployeeAttack();
		// After an attack the guard stops and plays "smash", then returns to "idle" after 1 s.
		Frames.Step();
		Assert.Equal(0, guard.rb.velocity.x);
		Assert.Equal("smash", guard.animator.state);
		Frames.Run(1f);
		Assert.Equal("idle", guard.animator.state);

		// Crushing plays the KillGuard sound, spawns the broken prefab, and destroys the guard
		// within 0.15 s.
		Crush(guard.gameObject);
		Assert.True(kill.isPlaying);
		Assert.NotNull(GameObject.Find("Broken(Clone)"));
		Frames.Run(0.15f);
		Assert.True(guard == null);
	}

	[Fact]
	public void PatrolWalksToAnEndWaitsAndTurns()
	{
		New();
		GameObject walker = Obj("Walker", g =>
		{
			Patrol p = g.AddComponent<Patrol>();
			p.on = p.flipSprite = true;
			p.rightX = 5;
			p.waitTime = 0.5f;
			g.AddComponent<SpriteRenderer>();
			Obj("Gfx", a => a.AddComponent<Animator>(), g);
		});
		Animator legs = walker.GetComponentInChildren<Animator>();
		Frames.Run(0.6f);
		// After 0.6 s the walker has reached rightX (5) and is waiting, with speed 0. After 0.6 s
		// more its 0.5 s wait is over: it flips, its speed goes back to 1, and it walks back below
		// 4.8.
		Near(5, walker.transform.position.x, 0.2f);
		Assert.Equal(0, legs.GetFloat("speed"));
		Frames.Run(0.6f);
		Assert.True(walker.GetComponent<SpriteRenderer>().flipX);
		Assert.Equal(1, legs.GetFloat("speed"));
		Assert.True(walker.transform.position.x < 4.8f);
	}

	[Fact]
	public void MikeTakesHisChapterLookWalksToHisSpotAndHurtingThingsHurtBob()
	{
		// The "Exit Room" scene together with the "Chapter 4" event is the case in which Mike
		// takes his fired controller and walks to x 5 within 1.1 s.
		New("Exit Room");
		GameManager.events.Add("Chapter 4");
		GameManager.heartsUnlocked = 2;
		RuntimeAnimatorController normal = new RuntimeAnimatorController(), fired = new RuntimeAnimatorController();
		GameObject bob = Character("Bob");
		GameObject mike = Obj("Mike", g =>
		{
			g.AddComponent<Animator>();
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<BoxCollider2D>().enabled = false;
			g.AddComponent<NPC>();
			Mike m = g.AddComponent<Mike>();
			m.normal = normal;
			m.fired = fired;
			m.walkTo = 5;
		});
		Frames.Run(1.1f);
		Assert.True(mike.Anim().runtimeAnimatorController == fired);
		Near(5, mike.transform.position.x, 0.01f);
		Assert.True(mike.GetComponent<SpriteRenderer>().flipX && mike.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal("NPC", mike.GetComponent<SpriteRenderer>().sortingLayerName);
		GameObject spikes = Trigger("Spikes");
		spikes.tag = "Hurt";
		Touch(mike, spikes);
		// A "Hurt"-tagged trigger touching Mike costs Bob a heart, so with two hearts unlocked he
		// is expected to drop to 1.
		Assert.Equal(1, bob.Player().hearts);
	}

	[Fact]
	public void MikeShootsWhileFireIsHeldWithACooldown()
	{
		New();
		GameObject mike = Obj("Mike", g =>
		{
			g.AddComponent<Rigidbody2D>();
			g.AddComponent<MikeShooting>().bulletPrefab = Prefab("Bullet", b => b.AddComponent<Rigidbody2D>());
		}, null, 10);
		GameObject rick = Character("Rick");
		// Once Rick takes control of Mike, the horizontal axis and Fire1 steer Mike, who starts at
		// x 10.
		rick.Player().StartControllingMike();
		Input.SetAxis("Horizontal", -1);
		Input.Hold("Fire1", true);
		Frames.Run(0.5f);
		Rigidbody2D[] bullets = Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.name == "Bullet(Clone)").ToArray();
		// Holding fire for 0.5 s yields only 3 bullets, each flying left at -50. That is the
		// cooldown at work, while Mike turns left and walks below x 5.
		Assert.Equal(3, bullets.Length);
		Assert.Equal(-50, bullets[0].velocity.x);
		Assert.Equal(-1, mike.transform.localScale.x);
		Assert.True(mike.transform.position.x < 5);
	}

	[Fact]
	public void MissileHomesOnErnHurtsHimOnceAndExplodes()
	{
		New();
		GameManager.heartsUnlocked = 2;
		GameObject ern = Character("Ern", 20);
		GameObject missile = Obj("Missile", g => { g.AddComponent<SpriteRenderer>(); g.AddComponent<Missile>().explosion = Prefab("Blast"); });
		// Rotated 180 degrees, the missile starts facing away from Ern at x 20, yet after 1 s it
		// has moved to about x 10.
		missile.transform.eulerAngles = new Vector3(0, 0, 180);
		Frames.Run(1f);
		Near(10, missile.transform.position.x, 0.5f);
		Touch(missile, ern);
		// A second touch in a row still leaves Ern at 1 heart of 2, so the missile hurts only
		// once. It also spawns the blast and is gone 1.1 s later.
		Touch(missile, ern);
		Assert.Equal(1, ern.Player().hearts);
		Assert.NotNull(GameObject.Find("Blast(Clone)"));
		Frames.Run(1.1f);
		Assert.True(missile == null);
	}

	[Fact]
	public void JimmyChasesAttacksWithHisHandAndIsBeatenPastTheEnd()
	{
		New();
		AudioSource theme = Sound("Jimmy Chase", "Music");
		// The camera holder at 940, with Jimmy at 900, is the distance that gives his starting
		// speed of 28.8.
		GameObject cam = Obj("CameraHolder", null, null, 940);
		ExplosionGenerator generator = Obj("ExplosionGenerator", g => g.AddComponent<ExplosionGenerator>().explosionPre = Prefab("Boom")).GetComponent<ExplosionGenerator>();
		GameObject korp = Obj("Korp", null, null, 0, 3), tape = Obj("Tape");
		tape.SetActive(false);
		JimmyChase jimmy = Obj("Jimmy", g =>
		{
			JimmyChase j = g.AddComponent<JimmyChase>();
			j.rb = g.AddComponent<Rigidbody2D>();
			j.wheel = Obj("Wheel", null, g);
			j.hand = Obj("Hand", h => h.AddComponent<CapsuleCollider2D>(), g).transform;
			j.constructionTape = tape;
		}, null, 900).GetComponent<JimmyChase>();
		Frames.Run(0.05f);
		Assert.True(theme.isPlaying);
		Assert.Equal(28.8f, jimmy.rb.velocity.x, 2);
		// At 4.4 s in total the hand sits at one of the two attack heights and the speed has
		// halved, to 14.4.
		Frames.Run(4.35f);
		Assert.Contains(jimmy.hand.localPosition.y, new[] { -17.5f, 11.75f });
		Assert.Equal(14.4f, jimmy.rb.velocity.x, 2);

		// Putting Jimmy at 1630 sets off the ending: he is switched off, dialogue freezes, and his
		// hand's collider is disabled.
		jimmy.transform.position = new Vector3(1630, 0);
		Frames.Step();
		Assert.True(jimmy.off && GameManager.GetInstance().talkFrozen);
		Assert.False(jimmy.hand.GetComponent<CapsuleCollider2D>().enabled);
		Frames.Run(0.5f);
		Assert.NotNull(GameObject.Find("Boom(Clone)"));
		Frames.Run(1.6f);
		Assert.True(jimmy == null && tape.activeSelf);
		Assert.Contains("BeatJimmyChase", GameManager.events);
		Assert.False(GameManager.GetInstance().talkFrozen);
		// Korp ends up moved to x 1652.625 and keeps its starting y of 3. By then Jimmy is
		// destroyed, the tape is shown, and "BeatJimmyChase" is saved.
		Assert.Equal(new Vector2(1652.625f, 3), (Vector2)korp.transform.position);
		Frames.Run(1.1f);
		Assert.Null(GameObject.Find("Boom(Clone)"));
	}

	[Fact]
	public void QPieChaseKeepsUpWithTheCameraUntilTheEnd()
	{
		New();
		Obj("CameraHolder", null, null, 100);
		QPieChase qpie = Obj("Q-Pie", g => g.AddComponent<QPieChase>().rb = g.AddComponent<Rigidbody2D>(), null, 50).GetComponent<QPieChase>();
		Frames.Run(0.05f);
		// With the camera at 100 and Q-Pie at 50, the speed is 28.8. At x 80 it drops to 20.16,
		// which is 0.7 × 28.8. At x 790 it is zero.
		Assert.Equal(28.8f, qpie.rb.velocity.x, 2);
		qpie.transform.position = new Vector3(80, 0);
		Frames.Run(0.05f);
		Assert.Equal(20.16f, qpie.rb.velocity.x, 2);
		qpie.transform.position = new Vector3(790, 0);
		Frames.Run(0.05f);
		Assert.Equal(0, qpie.rb.velocity.x);
	}

	[Fact]
	public void SpaceshipFiresEveryTwoSecondsAndItsBulletsFly()
	{
		New();
		AudioSource plasma = Sound("PlasmaShot");
		Obj("Shake", g => g.AddComponent<CameraShake>());
		Obj("Ship", g =>
		{
			Spaceship s = g.AddComponent<Spaceship>();
			s.bulletPre = Prefab("Shot", b => b.AddComponent<SpaceshipBullet>());
			s.spaw = Obj("Spawn", null, g, 2).transform;
		});
		Frames.Run(1.9f);
		// No shot exists at 1.9 s. By 2.1 s one has been fired from the spawn point at x 2, has
		// flown to about x 12, and the plasma sound is playing.
		Assert.Null(Object.FindObjectOfType<SpaceshipBullet>());
		Frames.Run(0.2f);
		Near(12, Object.FindObjectOfType<SpaceshipBullet>().transform.position.x, 2);
		Assert.True(plasma.isPlaying);
	}

	[Fact]
	public void ObstaclesComeThenTheUfoCapturesErnAndRicksHomeLoads()
	{
		New();
		AudioSource cannon = Sound("CannonShot");
		GameObject ern = Character("Ern");
		GameObject ship = Obj("SpaceshipTilemap", g => g.AddComponent<Spaceship>());
		GameObject ufo = Obj("CaptureUFO", g => g.AddComponent<Animator>());
		ObstacleSpawner spawner = Obj("Spawner", g =>
		{
			ObstacleSpawner s = g.AddComponent<ObstacleSpawner>();
			s.obstaclePrefab = Prefab("Rock", r => r.AddComponent<Obstacle>().speed = 10);
			s.maxY = 5;
			s.timerDefault = 1;
			s.afterTime = 1.9f;
			s.afterFunction = "CaptureUFO";
			s.started = true;
		}, null, 50).GetComponent<ObstacleSpawner>();
		Frames.Run(1.5f);
		Obstacle[] rocks = Object.FindObjectsOfType<Obstacle>();
		// Rocks move at speed 10 from a spawner at x 50. Two rocks exist after 1.5 s, which fits
		// one spawn per second (timerDefault). The first is near 35, that is 15 units in 1.5 s,
		// and its y lies between 0 and maxY.
		Assert.Equal(2, rocks.Length);
		Near(35, rocks[0].transform.position.x, 0.2f);
		Assert.InRange(rocks[0].transform.position.y, 0, 5);
		Frames.Run(0.45f);
		// At 1.95 s, past afterTime (1.9 s), the spawner has stopped and the capture has begun:
		// Ern is frozen and can't die, the UFO plays "in", and the ship's Spaceship component is
		// removed.
		Assert.False(spawner.started);
		Assert.True(GameManager.GetInstance().talkFrozen && ern.Player().cantDie);
		Assert.True(ern.Anim().GetBool("flyScared"));
		Assert.Equal("in", ufo.Anim().state);
		Assert.True(ship.GetComponent<Spaceship>() == null);
		Frames.Run(7f);
		Assert.True(cannon.isPlaying);
		// Seven seconds on, the cannon sound plays and "Rick's Home" is the active scene.
		Assert.Equal("Rick's Home", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ErnsFlyPromptShowsUntilHeFliesAndReleaseErnFreesHim()
	{
		New();
		GameObject ern = Character("Ern");
		GameObject prompt = Obj("FlyPrompt", g =>
		{
			g.AddComponent<BoxCollider2D>().isTrigger = true;
			g.AddComponent<ButtonPromptTrigger>().prompt = Prefab("FlyKey", p => { p.AddComponent<Animator>(); p.AddComponent<ButtonPrompt>(); });
			g.AddComponent<ErnFlyPrompt>();
		});
		Touch(prompt, ern);
		// The shown key is found right after the touch and checked after one frame, so the test
		// fails if it vanishes straight away.
		GameObject shown = GameObject.Find("FlyKey(Clone)");
		Frames.Step();
		Assert.NotNull(shown);
		Input.Hold("Jump", true);
		Frames.Run(0.5f);
		// Holding jump for 0.5 s destroys the prompt and lifts Ern to about y 6. Letting go ends
		// flying, plays "disappear" on the key, and removes it after 1.1 s.
		Assert.True(prompt == null);
		Near(6, ern.transform.position.y);
		Input.Hold("Jump", false);
		Frames.Step();
		Assert.False(ern.Player().isFlying);
		Assert.Equal("disappear", shown.Anim().state);
		Frames.Run(1.1f);
		Assert.True(shown == null);

		// Ern is made Static first so that DoIt turning him Dynamic is the effect being checked.
		ern.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
		Obj("Release", g => g.AddComponent<ReleaseErn>()).GetComponent<ReleaseErn>().DoIt();
		Assert.Equal(RigidbodyType2D.Dynamic, ern.GetComponent<Rigidbody2D>().bodyType);
	}
}

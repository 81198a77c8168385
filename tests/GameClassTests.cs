/*
 * Xunit facts that each start a scene with New, build objects through the Scene helpers, advance
 * time with Frames, and assert on GameManager's static state, hearts and death, fades, sprite
 * flashes and sound lookup.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scene;

// The rules of the game's own classes that the jobs rest on.
public class GameClassTests
{
	[Fact]
	public void AddEventKeepsEachEventOnce()
	{
		New();
		GameManager.AddEvent("Met Groda");
		GameManager.AddEvent("Met Groda");
		Assert.Single(GameManager.events);
	}

	[Fact]
	public void PickTargetSkipsTheDeadAndGivesNullWhenNoneIsLeft()
	{
		New();
		GameObject rick = Character("Rick"), bob = Character("Bob");
		bob.Player().dead = true;
		Assert.True(GameManager.PickTarget() == rick);
		rick.Player().dead = true;
		Assert.Null(GameManager.PickTarget());
	}

	[Fact]
	public void HurtTakesAHeartTheLastKillsUnlessItCantDieAndTheLastDeathRestarts()
	{
		New("Lab");
		// With two hearts unlocked, a second Hurt empties a character; Rick's cantDie carries him
		// through both, so Bob's death leaves one live character and the scene is not restarted.
		GameManager.heartsUnlocked = 2;
		AudioSource theme = Sound("Theme", "Music");
		Object.FindObjectOfType<Music>().Play("Theme");
		Obj("Options", g => g.AddComponent<LevelOptions>().dyingRestartsScene = true);
		GameObject rick = Character("Rick"), bob = Character("Bob");
		rick.Player().cantDie = true;
		rick.Player().Hurt();
		rick.Player().Hurt();
		Assert.False(rick.Player().dead);
		bob.Player().Hurt();
		Assert.False(bob.Player().dead);
		bob.Player().Hurt();
		Assert.True(bob.Player().dead);
		// The playing theme fades to silence within 1.1 seconds of a death, while Rick, still
		// alive, keeps the scene from reloading.
		Frames.Run(1.1f);
		Assert.Equal(0, theme.volume);
		Assert.True(rick != null);

		rick.Player().cantDie = false;
		// Rick is now the last one alive, so Die blackens the canvas Image at once, and the next
		// frame reloads Lab and destroys the old Rick.
		rick.Player().Die();
		Assert.Equal(Color.black, GameObject.Find("Canvas").GetComponent<Image>().color);
		Frames.Step();
		Assert.Equal("Lab", SceneManager.GetActiveScene().name);
		Assert.True(rick == null);
		// The reloaded scene needs its own options; here the last death respawns everyone, and
		// Theme plays again as the default music.
		Obj("Options", g => { LevelOptions o = g.AddComponent<LevelOptions>(); o.defaultMusic = "Theme"; o.dyingRespawnsAllCharacters = true; });
		Frames.Run(0.1f);
		Assert.True(theme.isPlaying && theme.volume > 0);
		GameObject ern = Character("Ern", 5), mews = Character("Mews");
		ern.transform.position = new Vector3(40, 0);
		mews.Player().Hurt();
		mews.Player().Hurt();
		// Ern was moved from 5 to 40, and Mews's second Hurt sends Ern back to x = 5 and refills
		// Mews to 2 hearts.
		Assert.Equal(5, ern.transform.position.x);
		Assert.False(mews.Player().dead);
		Assert.Equal(2, mews.Player().hearts);
	}

	[Fact]
	public void FadeToBlackRunsItsActionWhileCoveredThenFadesBack()
	{
		New();
		FadeToBlack fade = Object.FindObjectOfType<FadeToBlack>();
		Image screen = fade.GetComponent<Image>();
		float seen = -1;
		// The action records the alpha it sees, so 1 shows it ran while the screen was fully
		// black.
		fade.StartFade(() => seen = screen.color.a);
		Frames.Run(0.6f);
		Assert.Equal(1, seen);
		Frames.Run(0.6f);
		Assert.Equal(0, screen.color.a);
	}

	[Fact]
	public void FlashWhiteShowsTheFlashMaterialForItsTimeThenTheSpritesOwn()
	{
		New();
		SpriteRenderer sprite = Character("Rick").GetComponent<SpriteRenderer>();
		Material own = sprite.material = new Material();
		GameManager.FlashWhite(sprite, 0.2f);
		Assert.True(sprite.material == GameManager.GetInstance().flashMaterial);
		Frames.Run(0.25f);
		Assert.True(sprite.material == own);
	}

	[Fact]
	public void AnUnknownSoundNameWarnsAndPlaysNothing()
	{
		New();
		AudioSource ring = Sound("Ring");
		TextWriter console = System.Console.Out;
		StringWriter log = new StringWriter();
		// The warning goes to Console.Out, so output is captured here and restored before
		// asserting, so a failing assertion can't leave it redirected.
		System.Console.SetOut(log);
		Object.FindObjectOfType<AudioManager>().Play("Rign");
		System.Console.SetOut(console);
		Assert.Contains("Rign", log.ToString());
		Assert.False(ring.isPlaying);
	}
}

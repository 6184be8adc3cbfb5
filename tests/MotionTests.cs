/*
 * Spawns chicks through GameController.CreateChick on a main scene from StartGame, runs frames,
 * and checks each motion by its visible trace: velocity, position, rotation, clones, last played
 * animations, mass, landing sounds and collider size. Each test sets the game field before Chick
 * uses it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The chicks' motions and landings (HiyokoController) on the shipped prefabs.
public class MotionTests : GameTest
{
	GameController game;

	/// <summary>
	/// The row picks the chick kind; the chick is placed at (x, 0, z) with oneAction passed
	/// straight through.
	/// </summary>
	GameObject Chick(int row, float x, bool oneAction = true, float z = 0)
	{
		return game.CreateChick(row, new Vector3(x, 0, z), oneAction);
	}

	static GameObject[] Chicks(int id)
	{
		// All live chicks carrying the "Hiyoko" tag whose controller id matches.
		return GameObject.FindGameObjectsWithTag("Hiyoko").Where(o => o.GetComponent<HiyokoController>().id == id).ToArray();
	}

	static T Of<T>(GameObject o) where T : Component { return o.GetComponent<T>(); }

	static void RunUntil(Func<bool> done, float seconds)
	{
		// Steps 1/30 s frames until done holds or the time limit passes, so the stop can come up
		// to one frame late.
		for (float t = 0; t < seconds && !done(); t += 1 / 30f) Engine.Frame(1 / 30f);
	}

	[Fact]
	public void EveryMotionRunsInTheMainScene()
	{
		game = StartGame();
		GameObject target = new GameObject("HiroTargetPoint");
		target.transform.position = new Vector3(60, 5, 0);
		// One shipped chick per motionType 1..13.
		int[] rows = { 4, 14, 29, 9, 11, 6, 10, 13, 52, 20, 21, 17, 22 };
		GameObject[] c = rows.Select((r, i) => Chick(r, 20 + 10 * i)).ToArray();
		// Errors written during the 40 s run are collected so that any logged exception fails the
		// test; stderr is restored even if the run throws.
		TextWriter stderr = Console.Error, err = new StringWriter();
		Console.SetError(err);
		try { Engine.Run(40f); } finally { Console.SetError(stderr); }

		Assert.DoesNotContain("Exception", err.ToString());
		Assert.Equal(7, Of<Rigidbody>(c[0]).velocity.y);                                 // jumping
		Assert.True(Vector3.Distance(c[1].transform.position, target.transform.position) <= 1); // jet
		Assert.NotNull(c[2].transform.Find("Explosion(Clone)"));                          // bomb
		Assert.Equal(new Vector3(0, 1, 0), Of<Rigidbody>(c[3]).velocity);                // float
		Assert.Equal(3, Chicks(11).Length);                                              // split
		Assert.InRange(c[5].transform.position.z, -40.1f, -39f);                          // dash
		Assert.NotEqual(0f, c[6].transform.localEulerAngles.y);                          // spin
		Assert.True(c[7] == null);                                                       // fake
		Assert.True(Quaternion.Angle(Quaternion.identity, c[8].transform.localRotation) < 0.01f); // tanuki:
		c[8].transform.localRotation = Quaternion.Euler(0, 90, 0);                       // one flip, then
		Of<Rigidbody>(c[8]).velocity = Vector3.zero;                                     // it lets go
		Engine.Run(0.2f);                                                                // and lands
		Assert.Equal(90f, c[8].transform.localEulerAngles.y, 2);
		// The last four chicks, rows 20, 21, 17 and 22, each last play their own second animation.
		Assert.Equal(new[] { "magic", "attack", "looping", "DragonFly" },
			c.Skip(9).Select((o, i) => Of<HiyokoController>(o).secondAnime.played.Last()).ToArray());
		Assert.All(c.Where(o => o != null), o => Assert.False(Of<TrailRenderer>(o).enabled));
	}

	[Fact]
	public void SplitHappensOnceAndOnlyWithOneActionAndFakeTurnsIntoRow52()
	{
		game = StartGame();
		// The shot chick is made with oneAction false, so it must not split.
		GameObject split = Chick(11, 20), shot = Chick(71, 40, false), fake = Chick(13, 60);
		Engine.Run(11f);
		float[] xs = Chicks(11).Select(o => o.transform.position.x).OrderBy(x => x).ToArray();
		// The split leaves the original at x = 20 with clones 1.6 to either side.
		Assert.Equal(new[] { 18.4f, 20f, 21.6f }, xs, (a, b) => Math.Abs(a - b) < 1e-4f);
		Assert.Single(Chicks(71));                           // a shot chick (IsOneAction false) stays one
		Engine.Run(26f);
		Assert.Equal(3, Chicks(11).Length);                  // neither it nor its clones split again
		Assert.True(fake == null);
		GameObject real = Assert.Single(Chicks(52));
		// The fake is replaced by a row-52 chick at its own spot, (60, 0, 0).
		Assert.Equal(new Vector3(60, 0, 0), real.transform.position);
		Assert.True(Of<HiyokoController>(real).IsOneAction);
	}

	[Fact]
	public void MagicTurnsTheChicksNearItIntoDropChicks()
	{
		game = StartGame();
		// near is 2 units from the magic chick; secret is row 52 and only 1 unit away; far is 3.5
		// units away.
		GameObject magic = Chick(20, 20), near = Chick(0, 22), secret = Chick(52, 20, true, 1), far = Chick(1, 23.5f);
		RunUntil(() => near == null, 13f);
		Assert.True(near == null);
		Engine.Run(0.2f);
		Assert.True(magic != null && secret != null && far != null);
		// The replacement appears where near stood and comes from the drop list or the magic
		// summon list.
		GameObject made = Assert.Single(GameObject.FindGameObjectsWithTag("Hiyoko"), o => o.transform.position == new Vector3(22, 0, 0));
		Assert.Contains(Of<HiyokoController>(made).id, BaseSetting.DropHoyokoList.Concat(ExternalData.summonMagicChickList));
		Assert.True(Of<HiyokoController>(made).IsOneAction);
		Assert.Equal(4, Of<Rigidbody>(made).velocity.y);
	}

	[Fact]
	public void MassByAFirstLandingAndTheBombsWideCollider()
	{
		game = StartGame();
		GameObject bomb = Chick(29, 20), small = Chick(0, 30), big = Chick(15, 40), heavy = Chick(46, 50);
		Engine.Frame();
		Assert.Equal(new[] { 10f, 15f, 300f }, new[] { small, big, heavy }.Select(o => Of<Rigidbody>(o).mass));
		Assert.True(Of<TrailRenderer>(small).enabled);	// kept until it has had time to fall

		GameObject floor = new GameObject("Floor");
		var heard = new System.Collections.Generic.List<string>();
		// Two rounds of landings: the first landing of each chick plays se_landing, and the second
		// is silent.
		for (int i = 0; i < 2; i++)
			foreach (GameObject o in new[] { small, big })
			{
				AudioSource a = Of<AudioSource>(o);
				a.lastOneShot = null;
				Engine.Collide(o, floor);
				heard.Add(a.lastOneShot?.name);
			}
		Assert.Equal(new[] { "se_landing", "se_landing", null, null }, heard);
		// Of the four landings, only one shakes the camera.
		Assert.Single(Of<Animation>(GameObject.Find("Main Camera")).played, "CameraVibration");

		SphereCollider sphere = Of<SphereCollider>(bomb);
		float radius = sphere.radius;
		// The bomb's sphere collider grows to a radius of 2, stays there for about half a second,
		// then returns to its old radius.
		RunUntil(() => sphere.radius == 2, 11f);
		Assert.Equal(2f, sphere.radius);
		float t = Time.time;
		RunUntil(() => sphere.radius != 2, 1f);
		Assert.InRange(Time.time - t, 0.49f, 0.55f);
		Assert.Equal(radius, sphere.radius);
	}
}

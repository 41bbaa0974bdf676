// The destroyed counters and the animation helpers, on objects as a level holds them.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its objects in the callback given to Load and reads the message names a
/// Recorder collects in got.
/// </summary>
public class LevelObjectTests : TestScene
{
	[Fact]
	public void DestroyedCounterFiresOnDestroyMyAtItsCount()
	{
		destroyed_counter counter = null;
		Load(() => { counter = new GameObject("tower").AddComponent<destroyed_counter>(); counter.destroyed_count = 2; counter.gameObject.AddComponent<Recorder>(); });
		Recorder rec = counter.GetComponent<Recorder>();
		// With destroyed_count 2, the first OnPathDestroy sends nothing and the second sends
		// OnDestroyMy to the same object.
		counter.gameObject.SendMessage("OnPathDestroy");
		Assert.Empty(rec.got);
		counter.gameObject.SendMessage("OnPathDestroy");
		Assert.Equal(new[] { "OnDestroyMy" }, rec.got);
	}

	[Fact]
	public void DestroyedCounter2FiresTheFirstStageHereAndTheSecondOnItsTarget()
	{
		destroyed_counter2 counter = null;
		Recorder second = null;
		Load(() =>
		{
			second = new GameObject("bridge").AddComponent<Recorder>();
			counter = new GameObject("pillar").AddComponent<destroyed_counter2>();
			counter.destroyed_count = 3;
			counter.secondary_count = 2;
			counter.secondary_object = second.gameObject;
			counter.gameObject.AddComponent<Recorder>();
		});
		Recorder first = counter.GetComponent<Recorder>();
		// After five hits, both this object and the secondary object have received OnForcedDestroy
		// exactly once.
		for (int i = 0; i < 5; i++) counter.gameObject.SendMessage("OnObjectDestroyed");
		Assert.Equal(new[] { "OnForcedDestroy" }, first.got);
		Assert.Equal(new[] { "OnForcedDestroy" }, second.got);

		// With run_events on, a further hit also sends RunEvents to the secondary object and
		// nothing more to this one.
		counter.run_events = true;
		counter.gameObject.SendMessage("OnObjectDestroyed");
		Assert.Equal(new[] { "OnForcedDestroy", "RunEvents" }, second.got);
	}

	[Fact]
	public void AnimSpeedSetHidesItsRootAtStartAndPlaysItsAnimationsOnce()
	{
		AnimSpeedSet set = null;
		Animation anim = null;
		Load(() =>
		{
			GameObject root = new GameObject("ship");
			GameObject child = new GameObject("trigger");
			child.transform.parent = root.transform;
			anim = root.AddComponent<Animation>();
			set = child.AddComponent<AnimSpeedSet>();
			set.animation_list = new[] { anim };
			set.anim_speed = 2f;
		});
		Frames(1);
		// After the first frame, both the root and the object itself are inactive.
		Assert.False(set.transform.root.gameObject.active);
		Assert.False(set.gameObject.active);

		// RunEvents plays every listed animation with all states at anim_speed. A second call
		// leaves the speed changed in between alone, so the speed is not set again.
		set.RunEvents();
		Assert.True(anim.isPlaying);
		Assert.All(anim.states, s => Assert.Equal(2f, s.speed));
		anim.states[0].speed = 1f;
		set.RunEvents();
		Assert.Equal(1f, anim.states[0].speed);
	}

	[Fact]
	public void AnimSpeedSet2PlaysAtStartOnlyWhenAsked()
	{
		AnimSpeedSet2 auto = null, delegated = null;
		Load(() =>
		{
			auto = new GameObject("a").AddComponent<AnimSpeedSet2>();
			auto.animation_list = new[] { auto.gameObject.AddComponent<Animation>() };
			delegated = new GameObject("b").AddComponent<AnimSpeedSet2>();
			delegated.animation_list = new[] { delegated.gameObject.AddComponent<Animation>() };
			delegated.on_start = false;
		});
		Frames(1);
		// By default the animation plays at Start. With on_start off, it waits for a RunEvents
		// message.
		Assert.True(auto.animation_list[0].isPlaying);
		Assert.False(delegated.animation_list[0].isPlaying);
		delegated.gameObject.SendMessage("RunEvents");
		Assert.True(delegated.animation_list[0].isPlaying);
	}

	[Fact]
	public void PositionLerpGlidesToItsOwnPlaceAndBackToTheStart()
	{
		PositionLerpCr lerp = null;
		Transform plane = null;
		Load(() =>
		{
			plane = new GameObject("plane").transform;
			lerp = new GameObject("target").AddComponent<PositionLerpCr>();
			lerp.transform.position = new Vector3(10, 0, 0);
			lerp.animated_object = plane;
			lerp.anim_length = 1f;
		});
		Frames(1);
		lerp.StartMovement();
		// After fifteen frames about half of anim_length has passed, so the plane is near halfway
		// to x 10.
		Frames(15);
		Assert.InRange(plane.position.x, 4f, 6f);
		Frames(30);
		Assert.InRange(plane.position.x, 9.5f, 10f);

		// InvertMovement runs the glide back to the plane's starting x of 0.
		lerp.InvertMovement();
		Frames(31);
		Assert.InRange(plane.position.x, 0f, 0.5f);
	}

	[Fact]
	public void ProjectorColorFadesACopyOfItsMaterialThenDeactivates()
	{
		ProjectorColor pc = null;
		Material shared = new Material { color = Color.white };
		Load(() =>
		{
			pc = new GameObject("shadow").AddComponent<ProjectorColor>();
			pc.gameObject.AddComponent<Projector>().material = shared;
			pc.dest_color = Color.black;
			pc.lerp_time = 1f;
			pc.auto_deactivate = true;
		});
		pc.StartCoroutine(pc.ProjectorLerpColor());
		Frames(15);
		Projector projector = pc.GetComponent<Projector>();
		// The projector gets its own material copy. The shared one keeps red 1 while the copy
		// fades toward black.
		Assert.NotSame(shared, projector.material);
		Assert.InRange(projector.material.color.r, 0.4f, 0.6f);
		Assert.Equal(1f, shared.color.r);
		Frames(20);
		// With auto_deactivate set, the object switches off once lerp_time is over.
		Assert.False(pc.gameObject.active);
	}

	[Fact]
	public void MeshWavesSetsEachVertexHeightFromTheSineTable()
	{
		mesh_waves waves = null;
		Mesh mesh = new Mesh { vertices = new Vector3[3] };
		Load(() =>
		{
			waves = new GameObject("sea").AddComponent<mesh_waves>();
			waves.gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
		});
		Frames(1);
		float t = Time.time;
		for (int i = 0; i < 3; i++)
		{
			// The expected height wraps speed × time + 2 × i into 0 to 2π, floors the angle to a
			// whole degree and scales its sine by waves_heightor. For example, vertex 1 runs two
			// radians ahead of vertex 0.
			float phase = Mathf.Repeat(waves.waves_speedor * t + i * 2, 2f * Mathf.PI);
			float expected = Mathf.Sin(Mathf.Deg2Rad * Mathf.Floor(Mathf.Rad2Deg * phase)) * waves.waves_heightor;
			Assert.Equal(expected, mesh.vertices[i].y, 4);
		}
	}
}

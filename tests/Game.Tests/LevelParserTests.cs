/*
 * Loads track_1, which is built from the placeholder track prefab, and checks what the level
 * parser leaves: markers turned into colliders, tags and layers; the point lists and start object
 * on GameController; the checkpoint ring; and rigid bodies, which are kept only on fast device
 * classes. RenameInTrack edits the prefab that Resources.Load returns before the scene loads, so
 * the new names show up in the race.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelParserTests : World
{
	// Renames an object of the placeholder track before the race loads, so that hierarchy order
	// and name order differ.
	static void RenameInTrack(string from, string to)
	{
		GameObject track = (GameObject)Resources.Load("Prefabs/Tracks/TRACK");
		foreach (Component t in track.GetComponentsInChildren(typeof(Transform)))
			if (t.name == from) t.gameObject.name = to;
	}

	static void AssertTagAndLayer(string name, string tag, int layer)
	{
		Assert.Equal(tag, Find(name).tag);
		Assert.Equal(layer, Find(name).layer);
	}

	[Fact]
	public void MarkersBecomeCollidersTagsLayersAndPoints()
	{
		// cam_replay_01 becomes cam_replay_03 so that hierarchy order and name order differ;
		// ReplayPointList must come out as 02 then 03, which is name order.
		RenameInTrack("cam_replay_01", "cam_replay_03");
		Run("scene track_1");
		GameController game = GameController.GetInstance();

		foreach (string cp in new string[] { "checkpoint_01", "checkpoint_02", "checkpoint_03" }) {
			// Every checkpoint must be a trigger box on layer 12 with a CheckPoint component.
			AssertTagAndLayer(cp, "CheckPoint", 12);
			Assert.True(Find<BoxCollider>(cp).isTrigger);
			Assert.NotNull(Find<CheckPoint>(cp));
		}
		foreach (string cam in new string[] { "cam_replay_02", "cam_replay_03" }) {
			AssertTagAndLayer(cam, "replayCam", 15);
			Assert.False(Find<Camera>(cam).enabled);
		}
		// Assert.Equal compares the arrays element by element, so order counts.
		Assert.Equal(new object[] { Find("cam_replay_02"), Find("cam_replay_03") }, game.ReplayPointList.ToArray());
		Assert.Equal(new object[] { Find("cam_intro_01") }, game.IntroPointList.ToArray());
		Assert.Equal(new object[] { Find("spawn_01") }, game.SpawnPointList.ToArray());
		Assert.Equal(new object[] { Find("lap_gate") }, game.LapPointList.ToArray());
		Assert.Same(Find("start_grid"), game.PlayerStartGO);

		Assert.Null(Find("road"));
		Assert.NotNull(Find<MeshCollider>("env_mesh"));
		AssertTagAndLayer("env_mesh", "collision", 8);
		AssertTagAndLayer("barrier", "switchcollision", 8);
		AssertTagAndLayer("wall", "collision", 8);
		Assert.NotNull(Find<BoxCollider>("wall"));
		// fall_guard, drift_zone and ditch share the collision tag, but each gets its own layer
		// and each is a trigger.
		AssertTagAndLayer("fall_guard", "collision", 19);
		Assert.True(Find<BoxCollider>("fall_guard").isTrigger);
		AssertTagAndLayer("drift_zone", "collision", 13);
		Assert.True(Find<MeshCollider>("drift_zone").isTrigger);
		AssertTagAndLayer("ditch", "collision", 18);
		Assert.True(Find<MeshCollider>("ditch").isTrigger);
		Assert.Equal(21, Find("lap_gate").layer);
		Assert.True(Find<BoxCollider>("lap_gate").isTrigger);

		// The markers go at the end of the frame; the mesh collider's stays.
		Assert.NotNull(Find("checkpoint_trigger"));
		Run("wait 0.1");
		foreach (string marker in new string[] { "switch_collider", "replay_camera", "preview_camera", "spawn_location",
				"checkpoint_trigger", "stopfall_trigger", "status_trigger", "box_collider", "start_position" })
			Assert.Null(Find(marker));
		Assert.NotNull(Find("mesh_collider"));
	}

	[Fact]
	public void CheckpointsFormARingInNameOrder()
	{
		// Ordinal comparison would put CHECKPOINT_04 first, since 'C' (67) sorts before 'c' (99);
		// the expected ring puts it last, so the ordering must ignore case.
		RenameInTrack("checkpoint_01", "CHECKPOINT_04");
		Run("scene track_1", "wait 0.1");
		CheckPoint[] ring = { Find<CheckPoint>("checkpoint_02"), Find<CheckPoint>("checkpoint_03"), Find<CheckPoint>("CHECKPOINT_04") };
		for (int i = 0; i < ring.Length; i++)
			Assert.Same(ring[(i + 1) % ring.Length], ring[i].nextCheckPoint);
		// The lap object is the first checkpoint in name order.
		Assert.Same(ring[0].gameObject, GameController.GetInstance().lapGo);
	}

	[Fact]
	public void DynamicObjectsStayOnlyOnFastDevices()
	{
		foreach (DeviceClass device in new DeviceClass[] { DeviceClass.FastDevice, DeviceClass.UltarDevice }) {
			// DEVICE_CLASS is static, so the value set here carries into every later scene load.
			CONST.DEVICE_CLASS = device;
			Run("scene track_1", "wait 0.1");
			Assert.NotNull(Find("dynamic"));
			// Expected mass and drag for each object, in the same order as names: cone 1 and 1,
			// barrel 100 and 0.5, crate 5 and 1; exact float equality holds because these values
			// are exactly representable.
			float[,] massDrag = { { 1, 1 }, { 100, 0.5f }, { 5, 1 } };
			string[] names = { "cone", "barrel", "crate" };
			for (int i = 0; i < names.Length; i++) {
				Rigidbody rb = Find<Rigidbody>(names[i]);
				Assert.Equal(massDrag[i, 0], rb.mass);
				Assert.Equal(massDrag[i, 1], rb.drag);
				AssertTagAndLayer(names[i], "collision", 20);
				Assert.NotNull(Find<BoxCollider>(names[i]));
			}
			Assert.Null(Find("rigidbody_light"));
		}
		// A point marker under "dynamic" is not registered where "dynamic" goes.
		RenameInTrack("rigidbody_heavy", "replay_camera");
		foreach (DeviceClass device in new DeviceClass[] { DeviceClass.MediumDevice, DeviceClass.SlowDevice }) {
			CONST.DEVICE_CLASS = device;
			Run("scene track_1", "wait 0.1");
			Assert.Null(Find("dynamic"));
			Assert.Null(Find("cone"));
			Assert.NotNull(Find("checkpoint_01"));
			Assert.Equal(2, GameController.GetInstance().ReplayPointList.Count);
		}
	}
}

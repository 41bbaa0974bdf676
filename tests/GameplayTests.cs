// Jobs 6-10: flying, weapons, special weapons, damage and lives, bonuses, in a mission scene
// started directly (StartAt(5) with the menu not initialised: the world runs at once).
using UnityEngine;
using Xunit;

public class GameplayTests : TestScene
{
	static player_controller P { get { return player_controller.s_instance; } }
	static GameObject Go(string name) { return GameObject.Find(name); }
	static int Particles(string name) { return Go(name).particleEmitter.particleCount; }
	static GUIQuadObj Quad(string name) { return Go(name).GetComponent<GUIQuadObj>(); }
	static Vector3 Pos { get { return player_controller.s_player_transform.position; } }

	static void Fly(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, int controls = 0)
	{
		gui_main_menu.s_initialized = false;
		globals.s_load_check_point = false;
		gui_pause_menu.s_tutorial_state = TutorialState.TS_NONE;
		PlayerSpecialWeapon.s_special_weapons_flags = 0;
		player_controller.s_controlls_type = controls;
		player_controller.s_plane_model_ix = 0;
		StartAt(5, platform);
	}

	[Fact]
	public void KeysAndMouseSteerThePlaneWhileTheCameraScrollsForwardAndSideways()
	{
		Fly();
		float cam_z = camera_movement.s_camera_pos.z;
		Driver.Hold(KeyCode.RightArrow, 2);
		Assert.Equal(4, player_controller.s_controlls_type);
		float right = Pos.x;
		Assert.True(right > 30 && player_controller.s_cam_rel_pos_x > 30, "right " + right);
		Driver.Hold(KeyCode.LeftArrow, 3);
		Assert.True(Pos.x < right - 40 && player_controller.s_cam_rel_pos_x < -30, "back left " + Pos.x);
		Assert.True(camera_movement.s_camera_pos.z > cam_z + 45);

		// The mouse takes over once it moves; the plane flies to the point under it.
		float left = Pos.x;
		Driver.Mouse(300, 240);
		Driver.Wait(1.5f);
		Assert.Equal(5, player_controller.s_controlls_type);
		Assert.True(Pos.x > left + 10, "mouse " + Pos.x);
	}

	[Fact]
	public void TouchSteeringTypesFlyTowardsTheFinger()
	{
		// 0 absolute, 2 relative, 3 joystick: a finger right of the start moves the plane right.
		foreach (int type in new[] { 0, 2, 3 })
		{
			Fly(RuntimePlatform.Android, type);
			Rect stick = P.joystick_scr.guiTexture.GetScreenRect();
			Vector3 at = type == 3 ? new Vector3(stick.x + stick.width / 2, stick.y + stick.height / 2, 0) : new Vector3(200, 100, 0);
			Input.SetMousePosition(at);
			Input.SetKey(KeyCode.Mouse0, true);
			Driver.Frames(1);
			Input.SetMousePosition(at + new Vector3(40, 0, 0));
			Driver.Wait(1);
			Input.SetKey(KeyCode.Mouse0, false);
			Assert.True(Pos.x > 5, "type " + type + ": " + Pos.x);
		}
		// 1 tilt: the device tipped to the left.
		Fly(RuntimePlatform.Android, 1);
		Input.SetAcceleration(new Vector3(-0.5f, -0.5f, -0.7f));
		Driver.Wait(1);
		Assert.True(Pos.x < -5, "tilt " + Pos.x);
	}

	[Fact]
	public void CannonFiresAtItsRateAndTheBombKeyDropsOneBombPerReload()
	{
		Fly();
		Driver.Wait(2);
		Assert.InRange(Particles("Cannon_0_bullets"), 5, 7);	// 6 a second, each lives 1 s
		Assert.Equal(0, Particles("Cannon_1_bullets"));

		Driver.Key(KeyCode.Space);
		Assert.Equal(1, Particles("Bombs_0_bullets"));
		Assert.Equal(0.3f, Quad("bomb_btn").Alpha);
		int bar = Quad("bomb_reload_bar").Width;
		Driver.Wait(0.5f);
		Assert.True(Quad("bomb_reload_bar").Width < bar);
		Driver.Key(KeyCode.Space);
		Assert.Equal(1, Particles("Bombs_0_bullets"));
		Driver.Wait(1.5f);	// the reload is 1 / 0.5 s
		Assert.Equal(1f, Quad("bomb_btn").Alpha);
		Driver.Key(KeyCode.Space);
		Assert.Equal(1, Particles("Bombs_0_bullets"));
		Assert.Equal(0.3f, Quad("bomb_btn").Alpha);
	}
}

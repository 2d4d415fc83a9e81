/*
 * Tests of the running level. Each test builds the level through the Scene helpers and runs a
 * number of frames with some keys held. It then checks positions, velocities, health, fire,
 * materials and the end-of-game text. The frames come from Scene.Run(frames, keys), and the
 * objects under test come from Scene.Player, Scene.Find and Scene.Holding.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class LevelTests {

	[Fact]
	public void PlayersTakeTheMenuDevicesInOrder() {
		Scene.Level(split: true);
		// Twenty frames of the right arrow must move player one below x 4.5 while player two stays
		// at x 7 to three decimal places, so the arrows reach only player one. Player two is then
		// driven by D.
		Scene.Run(20, KeyCode.RightArrow);
		Assert.True(Scene.Player(1).transform.position.x < 4.5f);
		Assert.Equal(7, Scene.Player(2).transform.position.x, 3);
		Scene.Run(20, KeyCode.D);
		Assert.True(Scene.Player(2).transform.position.x < 6.5f);
	}

	[Fact]
	public void TheStickDrivesThePlayerFlipsItAndFallsAreCapped() {
		Scene.Level();
		var player = Scene.Player(1);
		// Fifty frames give the player time to reach a steady run. The asserted range also needs
		// moveSpeed to be at least 4.
		Scene.Run(50, KeyCode.RightArrow);
		Assert.InRange(player.physics.velocity.x, -player.moveSpeed, -4);
		Assert.Equal(1, player.transform.localScale.x);
		Scene.Run(5, KeyCode.LeftArrow);
		Assert.Equal(-1, player.transform.localScale.x);
		Assert.Equal(7, Scene.Player(2).transform.position.x, 3);
		// If each Run frame is one 0.02 s step, 100 frames are 2 s. Uncapped gravity of 9.81 would
		// then drop the player about 19.8 units, from y 30 to near 10. Staying above 18 therefore
		// shows the fall speed is capped.
		Scene.Place(player, 0, 30);
		Scene.Run(100);
		Assert.True(player.transform.position.y > 18);
	}

	[Fact]
	public void JumpsFromTheGroundAndOffAWall() {
		Scene.Level();
		var player = Scene.Player(1);
		// The two idle frames let the player settle on the ground before Z is pressed. The jump
		// then sets the vertical velocity to exactly jumpPower.
		Scene.Run(2);
		Scene.Run(1, KeyCode.Z);
		Assert.Equal(player.jumpPower, player.physics.velocity.y, 3);
		// At x -11.3 the player stands against a wall. The jump must give exactly wallJumpPower
		// across and jumpPower up, with no other velocity left over.
		Scene.Place(player, -11.3f, 5);
		Scene.Run(2);
		Scene.Run(1, KeyCode.Z);
		Assert.Equal(new Vector3(player.wallJumpPower, player.jumpPower, 0), player.physics.velocity);
	}

	[Fact]
	public void GrabsTheNearestFreeToolOnceAndThrowsIt() {
		Scene.Level();
		var player = Scene.Player(1);
		var axe = Scene.Find<Tool>("Axe");
		Scene.Place(player, 2.4f);
		// X is held for four frames, but the player should grab only once. The axe is held on
		// layer 9 and goes back to Scenes.ToolLayer when thrown.
		Scene.Run(4, KeyCode.X);
		Assert.Same(axe, player.heldTool);
		Assert.Equal(9, axe.gameObject.layer);
		// The frame without X makes the next X a fresh press, and that press throws the tool
		// upward.
		Scene.Run(1);
		Scene.Run(1, KeyCode.X);
		Assert.Null(player.heldTool);
		Assert.Equal(Scenes.ToolLayer, axe.gameObject.layer);
		Assert.True(axe.GetComponent<Rigidbody>().velocity.y > 0);
	}

	[Fact]
	public void ToolsNearAPlayerFlashAndABrokenToolShowsRed() {
		Scene.Level();
		var axe = Scene.Find<Tool>("Axe");
		var oxygen = Scene.Find<Tool>("Oxygen Tank");
		Scene.Place(Scene.Player(1), 2.4f);
		// The player stands beside the axe, so only the axe takes its highlight material. The
		// oxygen tank is farther away and keeps its own material.
		Scene.Run(2);
		Assert.Same(axe.highlightMaterial, axe.highlightRenderer.material);
		Assert.NotSame(oxygen.highlightMaterial, oxygen.highlightRenderer.material);
		// After Kill, one frame is enough for the broken tank to show deathColor.
		oxygen.Kill();
		Scene.Run(1);
		Assert.Equal(oxygen.deathColor, oxygen.highlightRenderer.material.color);
	}

	[Fact]
	public void TheAxeDamagesKnocksBackCoolsDownAndDestroys() {
		Scene.Holding<Tool>("Axe");
		var player = Scene.Player(1);
		var table = Scene.Find<RoomObject>("Table");
		// Three frames of C at this spot land a single hit, which leaves the table at 10 health
		// and pushes it toward negative x. The 60 idle frames must outlast the axe's cooldown.
		// Only then can the next hit destroy the table.
		Scene.Place(player, -3.4f);
		Scene.Run(3, KeyCode.C);
		Assert.Equal(10, table.health);
		Assert.True(table.GetComponent<Rigidbody>().velocity.x < 0);
		Assert.Equal("Highlighted", table.GetComponent<Renderer>().material.name);
		Scene.Run(60);
		Scene.Place(table, -5);
		Scene.Run(3, KeyCode.C);
		Assert.True(table == null);
	}

	[Fact]
	public void HoseDropsPutOutABurningObjectAndLeaveSteam() {
		Scene.Holding<Tool>("Hose");
		var player = Scene.Player(1);
		var table = Scene.Find<RoomObject>("Table");
		Scene.Place(player, -3.4f);
		// Ten frames of spraying are followed by five idle frames that let the drops reach the
		// table. The drops must leave the table's fire at 0 and leave at least one burst particle
		// behind as steam.
		Scene.Run(10, KeyCode.C);
		Scene.Run(5);
		Assert.Equal(0, table.fire);
		Assert.NotEmpty(Object.FindObjectsOfType<OneOffBurstParticle>());
	}

	[Fact]
	public void OxygenInflatesASphereThatHealsRevivesDeflatesAndDiesWithTheTool() {
		var oxygen = Scene.Holding<OxygenTool>("Oxygen Tank");
		var player = Scene.Player(1);
		var downed = Scene.Player(2);
		// Player one starts at 50 health, below full, and 200 damage downs player two. Both must
		// then be helped by the sphere that five frames of C inflate.
		player.health = 50;
		downed.Damage(200);
		Scene.Run(5, KeyCode.C);
		var sphere = Object.FindObjectsOfType<HealingSphere>().Single();
		Assert.True(player.health > 50);
		Assert.False(downed.downed);
		var radius = sphere.healingRadius;
		// Once use stops, the sphere's radius shrinks by exactly 1 per frame. The sphere outlives
		// the killed tank by one frame and is gone within ten more.
		Scene.Run(1);
		Assert.Equal(radius - 1, sphere.healingRadius, 3);
		oxygen.Kill();
		Scene.Run(1);
		Assert.True(sphere);
		Scene.Run(10);
		Assert.True(sphere == null);
	}

	[Fact]
	public void AToolWearsOutOnItsLastUseAndIsThrownBrokenAndDestroyed() {
		var hose = Scene.Holding<HoseTool>("Hose");
		var player = Scene.Player(1);
		// With durability 3, two uses leave the hose whole and the third breaks it. The broken
		// hose is thrown from the player's hand and destroyed within 151 frames.
		hose.durability = 3;
		Scene.Run(2, KeyCode.C);
		Assert.False(hose.isBroken);
		Scene.Run(1, KeyCode.C);
		Assert.True(hose.isBroken);
		Assert.Null(player.heldTool);
		Scene.Run(151);
		Assert.True(hose == null);
	}

	[Fact]
	public void RoomsRegisterObjectsBurnTheLeastBurningAndShowTheirBand() {
		Scene.Level();
		Scene.Run(1);
		var kitchen = Scene.Find<Room>("Kitchen");
		var stove = Scene.Find<RoomObject>("Stove");
		var table = Scene.Find<RoomObject>("Table");
		// The kitchen lists its objects in the order stove, then table.
		Assert.Equal(new[] { stove.gameObject, table.gameObject }, kitchen.roomObjects);
		// The stove is already burning at 1, so the room ignites the less burning table to above
		// 0.5 in one frame, and the stove stays at 1.
		stove.fire = 1;
		Scene.Run(1);
		Assert.Equal(1, stove.fire);
		Assert.True(table.fire > 0.5f);
		// When the room fire reaches fireTolerance, the kitchen light turns dangerColor and the
		// roof fire above the kitchen starts emitting.
		kitchen.fire = kitchen.fireTolerance;
		Scene.Run(1);
		Assert.Equal(kitchen.dangerColor, kitchen.GetComponentInChildren<Light>().color);
		var roofFire = Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name == "SquareRoofFire" && p.transform.position.x == kitchen.transform.position.x);
		Assert.True(roofFire.enableEmission);
	}

	[Fact]
	public void BurningRoomsHurtPlayersAndCitizensWhoShowHealthBars() {
		Scene.Level();
		var player = Scene.Player(1);
		var citizen = Scene.Find<Citizen>("Citizen");
		Scene.Place(player, -2);
		Scene.Run(1);
		Scene.Find<Room>("Kitchen").fire = 50;
		Scene.Run(2);
		// With fire at 50, two frames cost the player 2 × 33 × 0.02 = 1.32 health, leaving 98.68.
		// The citizen must drop below 10.
		Assert.Equal(100 - 2 * 33 * 0.02f, player.health, 3);
		Assert.True(citizen.health < 10);
		Assert.Equal(8, Engine.Drawn.Count);
	}

	[Fact]
	public void ADownedPlayerDropsItsToolIsCarriedAndRevivedOrDiesOnTheGround() {
		Scene.Level();
		var rescuer = Scene.Player(1);
		var downed = Scene.Player(2);
		var axe = Scene.Find<Tool>("Axe");
		Scene.Run(1);
		// The downed player drops the axe it was handed. The rescuer at x 7 then picks up the
		// downed player's DownedPlayerTool with X.
		axe.SetPickedUp(downed);
		downed.Damage(200);
		Assert.True(downed.downed);
		Assert.False(axe.isHeld);
		Scene.Place(rescuer, 7);
		Scene.Run(1, KeyCode.X);
		Assert.Same(downed.downedPlayer, rescuer.heldTool);
		// After 600 frames X is pressed again. The carried player must then be back on
		// Scenes.PlayerLayer.
		Scene.Run(600);
		Scene.Run(1, KeyCode.X);
		Assert.Equal(Scenes.PlayerLayer, downed.gameObject.layer);
		// At x 10.5, the same spot where a carried citizen counts as saved, the downed player is
		// revived to full health. A second downing followed by 501 frames on the ground destroys
		// the player.
		Scene.Place(downed, 10.5f);
		Scene.Run(2);
		Assert.False(downed.downed);
		Assert.Equal(100, downed.health);
		downed.Damage(200);
		Scene.Run(501);
		Assert.True(downed == null);
	}

	[Fact]
	public void ACitizenCarriedIntoTheDropOffZoneIsSaved() {
		Scene.Level();
		var player = Scene.Player(1);
		var citizen = Scene.Find<Citizen>("Citizen");
		Scene.Run(1);
		citizen.GetComponent<Tool>().SetPickedUp(player);
		// Carrying the citizen to x 10.5 removes it and empties the player's hands. Because this
		// is the only citizen, the win text is shown.
		Scene.Place(player, 10.5f);
		Scene.Run(2);
		Assert.True(citizen == null);
		Assert.Null(player.heldTool);
		Assert.Equal("YOU ARE AMAZING!\nPress Back to Restart", Scene.StateText());
	}

	[Fact]
	public void ABurntCitizenLosesThePutsRoomsOutAndMenuRestarts() {
		Scene.Level();
		Scene.Run(1);
		// Losing the only citizen ends the game and puts every room's fire to 0. Escape then
		// restarts the level, where the arrows again move player one, so the devices carry over.
		Scene.Find<Citizen>("Citizen").Damage(100);
		Assert.Equal("Game Over!\nPress Back to Restart", Scene.StateText());
		Assert.All(Object.FindObjectsOfType<Room>(), room => Assert.Equal(0, room.Fire));
		Scene.Run(1, KeyCode.Escape);
		Scene.Run(1);
		Assert.Null(Scene.StateText());
		Assert.True(Scene.Find<Citizen>("Citizen"));
		Scene.Run(20, KeyCode.RightArrow);
		Assert.True(Scene.Player(1).transform.position.x < 4.5f);
	}

	[Fact]
	public void TheCameraFollowsPlayersThatMovedShakesInPlaceAndFlashes() {
		Scene.Level();
		var camera = Camera.main.GetComponent<GameCamera>();
		var start = camera.transform.position;
		// The shake starts while no player has moved, and after 20 frames the camera must be back
		// exactly at its start. Only movement makes the camera follow.
		camera.Shake(1);
		Scene.Run(20);
		Assert.Equal(start, camera.transform.position);
		Scene.Run(20, KeyCode.RightArrow);
		Assert.True(camera.transform.position.x > start.x);
		camera.Flash(1);
		Scene.Run(1);
		// The flash is drawn as one rectangle the size of the whole screen.
		Assert.Contains(Engine.Drawn, drawn => drawn.Item1.width == Screen.width && drawn.Item1.height == Screen.height);
	}

	[Fact]
	public void HoseSoundFadesInWhileWaterExistsAndOutAfter() {
		Scene.Level();
		var hoseSource = Object.FindObjectsOfType<GameMusicManager>().Single().hoseSource;
		// Placed at y 50, the drop exists for the ten frames and brings the hose volume to 0.1.
		var drop = Object.Instantiate(Resources.Load("WaterDrop"), new Vector3(0, 50, 0), Quaternion.identity);
		Scene.Run(10);
		Assert.Equal(0.1f, hoseSource.volume, 3);
		Object.Destroy(drop);
		// Four frames after the drop is destroyed the volume is 0.06, which is a fall of 0.01 per
		// frame.
		Scene.Run(4);
		Assert.Equal(0.06f, hoseSource.volume, 3);
	}

	[Fact]
	public void ASteamPuffRemovesItselfOnceItsParticlesAreGone() {
		Scene.Level();
		var steam = Object.Instantiate(Resources.Load("ParticleEffects/Steam"), Vector3.zero, Quaternion.identity);
		// The steam is still present after 30 frames and removes itself by frame 60.
		Scene.Run(30);
		Assert.True(steam);
		Scene.Run(30);
		Assert.True(steam == null);
	}

	[Fact]
	public void FloorsTileTheirTextureAndSpritesCastShadows() {
		Scene.Level();
		Scene.Run(1);
		// The floor's texture is tiled 13 times along x, and player sprites both cast and receive
		// shadows.
		Assert.Equal(13, Scene.Find<GridSnap>("Floor").GetComponent<Renderer>().material.mainTextureScale.x);
		var sprite = Scene.Player(1).GetComponent<Renderer>();
		Assert.Equal(ShadowCastingMode.On, sprite.shadowCastingMode);
		Assert.True(sprite.receiveShadows);
	}
}

/*
 * Tests of game rules. They cover room damage bands, how fire spreads, truncates and is put out,
 * tool pickup and wear, healing and death, and the win and loss rules. Most tests start from
 * Kitchen, which builds the level, runs one frame and sets the kitchen's burnRate to 0 so room
 * fire changes only when a test sets it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests {

	static Room Kitchen() {
		Scene.Level();
		Scene.Run(1);
		var kitchen = Scene.Find<Room>("Kitchen");
		kitchen.burnRate = 0;
		return kitchen;
	}

	[Fact]
	public void RoomDamageBandsAreStrict() {
		var kitchen = Kitchen();
		var player = Scene.Player(1);
		var citizen = Scene.Find<Citizen>("Citizen");
		Scene.Place(player, -2);
		Scene.Find<RoomObject>("Stove").fire = Scene.Find<RoomObject>("Table").fire = 0;
		// The capacity counts 4 for the two objects plus fireTolerance.
		float capacity = 4 + kitchen.fireTolerance;
		// Each tuple gives a fire percent and the damage a player and a citizen take in one frame.
		// Setting the fire to (percent + 0.5)% of capacity makes Fire truncate back to the
		// percent; for example, 70.5% reads as 70. Players are hurt by 0.1 at 70, by nothing at 90
		// and by 0.66 at 92. Citizens take 0.66 from 70 on.
		foreach (var (fire, playerDamage, citizenDamage) in new[] { (50, 0, 0), (70, 0.1f, 0.66f), (90, 0, 0.66f), (92, 0.66f, 0.66f) }) {
			float playerBefore = player.health, citizenBefore = citizen.health;
			kitchen.fire = (fire + 0.5f) / 100 * capacity;
			Scene.Run(1);
			Assert.Equal(fire, kitchen.Fire);
			Assert.Equal(playerBefore - playerDamage, player.health, 3);
			Assert.Equal(citizenBefore - citizenDamage, citizen.health, 3);
		}
	}

	[Fact]
	public void RoomsIgniteTheFirstUnlitObjectThenGrowTheirOwnFireAndTruncateFire() {
		var kitchen = Kitchen();
		var stove = Scene.Find<RoomObject>("Stove");
		var table = Scene.Find<RoomObject>("Table");
		kitchen.burnRate = 1;
		stove.fire = table.fire = 0;
		Scene.Run(1);
		// At burnRate 1, one frame ignites only the first unlit object, the stove, to 0.02. Once
		// both objects burn, the room's own fire grows instead.
		Assert.Equal(0.02f, stove.fire, 4);
		Assert.Equal(0, table.fire);
		stove.fire = table.fire = 2;
		Scene.Run(1);
		Assert.Equal(0.02f, kitchen.fire, 4);
		// With both objects at 2, the total is (0.999 × 54 − 4) + 4 = 53.946 of a capacity of 54.
		// FirePercent is therefore 0.999, and Fire truncates 99.9 to 99.
		kitchen.fire = 0.999f * 54 - 4;
		Assert.Equal(0.999f, kitchen.FirePercent, 4);
		Assert.Equal(99, kitchen.Fire);
	}

	[Fact]
	public void WaterLowersTheRoomBeforeAnyObjectWithoutCarryingOver() {
		var kitchen = Kitchen();
		var stove = Scene.Find<RoomObject>("Stove");
		var table = Scene.Find<RoomObject>("Table");
		stove.fire = table.fire = 1;
		kitchen.fire = 1;
		// Water lowers the room's own fire first, from 1 to 0.9, and leaves the stove alone.
		kitchen.Extinguish(0.1f);
		Assert.Equal(0.9f, kitchen.fire, 4);
		Assert.Equal(1, stove.fire);
		// A room at 0.05 is zeroed. The stove still loses the full 0.1, down to 0.9, and the table
		// is untouched.
		kitchen.fire = 0.05f;
		kitchen.Extinguish(0.1f);
		Assert.Equal(0, kitchen.fire);
		Assert.Equal(0.9f, stove.fire, 4);
		Assert.Equal(1, table.fire);
	}

	[Fact]
	public void RoomObjectsPassWaterOnToTheirRoomClampFireAndLeaveTheRoomOnDeath() {
		var kitchen = Kitchen();
		var stove = Scene.Find<RoomObject>("Stove");
		var table = Scene.Find<RoomObject>("Table");
		kitchen.fire = 1;
		table.fire = 0;
		// The table has no fire, so it passes the 0.1 of water on to the room, which drops from 1
		// to 0.9.
		table.Extinguish(0.1f);
		Assert.Equal(0.9f, kitchen.fire, 4);
		// A stove fire of 5 is clamped to flamableMass within one frame.
		stove.fire = 5;
		Scene.Run(1);
		Assert.Equal(stove.flamableMass, stove.fire);
		// Damage equal to the table's health destroys it, and the kitchen then lists only the
		// stove.
		table.Damage(table.health);
		Assert.True(table == null);
		Assert.Equal(new[] { stove.gameObject }, kitchen.roomObjects);
	}

	[Fact]
	public void BrokenOrHeldToolsAreNotPickedUp() {
		Scene.Level();
		Scene.Run(1);
		var picker = Scene.Player(1);
		var holder = Scene.Player(2);
		var axe = Scene.Find<Tool>("Axe");
		// Player two stands at x 7 holding the axe, so player one's grab there finds nothing.
		// After the axe is released and killed, the broken axe still can't be picked up.
		axe.SetPickedUp(holder);
		Scene.Place(picker, 7);
		Scene.Run(1, KeyCode.X);
		Assert.Null(picker.heldTool);
		Assert.Same(holder, axe.holder);
		axe.SetReleased();
		axe.Kill();
		Scene.Run(1);
		Scene.Run(1, KeyCode.X);
		Assert.Null(picker.heldTool);
	}

	[Fact]
	public void AnAxeWithoutDurabilityNeverWearsOutAndCoolsDownOnlyAfterAHit() {
		var axe = Scene.Holding<Tool>("Axe");
		var player = Scene.Player(1);
		var table = Scene.Find<RoomObject>("Table");
		Scene.Place(player, -2);
		// Fifty frames of use with nothing in reach neither wear out nor drop the axe. A hit one
		// frame later still lands, so no cooldown was running.
		Scene.Run(50, KeyCode.C);
		Assert.False(axe.isBroken);
		Assert.Same(axe, player.heldTool);
		Scene.Place(player, -3.4f);
		Scene.Run(1, KeyCode.C);
		Assert.Equal(10, table.health);
	}

	[Fact]
	public void HealClampsAndADownedPlayerIgnoresFurtherDeath() {
		Scene.Level();
		Scene.Run(1);
		var player = Scene.Player(1);
		// Healing clamps health to the range 0 to 100. Calling Die twice keeps the first
		// DownedPlayerTool and makes no second one.
		player.Heal(50);
		Assert.Equal(100, player.health);
		player.Heal(-150);
		Assert.Equal(0, player.health);
		player.Die();
		var downedTool = player.downedPlayer;
		player.Die();
		Assert.Same(downedTool, player.downedPlayer);
		Assert.Single(Object.FindObjectsOfType<DownedPlayerTool>());
	}

	[Fact]
	public void TheLevelIsWonOnlyOnceEveryCitizenIsSavedAndEndsOnce() {
		Scene.Level();
		var citizen = Scene.Find<Citizen>("Citizen");
		// Rescuing one of the two citizens doesn't win. Losing the other shows Game Over, and a
		// later save report leaves that text unchanged.
		var second = Object.Instantiate(citizen);
		Scene.Run(1);
		citizen.Rescue();
		Assert.Null(Scene.StateText());
		second.Damage(100);
		Assert.Equal("Game Over!\nPress Back to Restart", Scene.StateText());
		LevelController.instance.ReportCitizenSave();
		Assert.Equal("Game Over!\nPress Back to Restart", Scene.StateText());
	}
}

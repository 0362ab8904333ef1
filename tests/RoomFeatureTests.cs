/*
 * Runs the built level's room features through keys and frames and checks their effects. The tests
 * rely on fixed x positions: the shop near 15, the hole near 25, the trap room from 30, the throne
 * at 45, the valve at 53 and the train from 62. Walk moves the player by the move keys, while Put
 * and Step move a creature through Dungeon.TryMoveCreatureAt the way the game does. Answer and
 * Interact pick dialog answers, and Alive counts living creatures by type. LogWall writes one
 * letter per wall hook, so a string shows the order in which a room calls them.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// The dungeon's room features, run through the level, its rooms and frames.
public class RoomFeatureTests
{
	static Creature P { get { return Player.creature; } }

	/// <summary>
	/// Holds the given keys down for each of the n frames.
	/// </summary>
	static void Frames(int n, params KeyCode[] keys) { for (int i = 0; i < n; i++) Host.Frame(keys); }

	// Walks the player along x with the move keys until it stands at x.
	internal static void Walk(float x)
	{
		// The 200-frame cap ends a blocked walk instead of looping forever, and 0.3 is the
		// tolerance. From x 2 to 15, D is pressed every frame until x is within 0.3 of 15.
		for (int i = 0; i < 200 && Mathf.Abs(P.transform.position.x - x) > 0.3f; i++)
			Host.Frame(P.transform.position.x < x ? KeyCode.D : KeyCode.A);
	}

	// Moves the player the game's way, then runs a frame so it enters the room and wall there.
	static void Put(float x)
	{
		// Going through TryMoveCreatureAt rather than setting the transform keeps the dungeon's
		// collision and room bookkeeping in step.
		Dungeon.instance.TryMoveCreatureAt(P.transform.position, new Vector3(x, 0, 0), P);
		Host.Frame();
	}

	// Picks answer i of the open dialog (Tab moves the focus, Return pressed and released picks);
	// the waiting coroutine goes on in the frame after.
	internal static void Answer(int answer)
	{
		for (int i = 0; i < answer; i++) Host.Frame(KeyCode.Tab);
		// Return is held for exactly one frame; the two empty frames release it and let the
		// dialog's coroutine finish.
		Frames(1, KeyCode.Return);
		Frames(2);
	}

	static void Interact(int answer)
	{
		Host.Frame(KeyCode.F);
		Answer(answer);
	}

	static string LastMessage { get { return UI.messages[UI.messages.Count - 1]; } }

	static int Alive(string type)
	{
		// A range of 1000 around the origin covers the whole level.
		return Creature.AllInRange(Vector3.zero, 1000, c => c.IsAlive() && c.monsterType.name == type).Length;
	}

	[Fact]
	public void SpawningWallSpawnsOnEnteringThenOnInteractGivesLootOnceThenItsMessage()
	{
		Level.Build();
		var wall = (SpawningWall)Level.rooms[2].walls[0];
		// Makes the hole drinkable, so that Q at the end has something to quaff.
		wall.quaffable = true;
		Walk(25);
		Frames(25);
		// Entering the hole and waiting 25 frames lets out two jackals.
		Assert.Equal(2, Alive("jackal"));
		Assert.Contains("Jackals come out of the hole!", UI.messages);
		// The second answer stirs the hole again: two more jackals, then the apple, then nothing.
		Interact(1);
		Frames(25);
		Assert.Equal(4, Alive("jackal"));
		Interact(1);
		Assert.Equal("You find an apple!", LastMessage);
		Interact(1);
		Assert.Equal("The hole is empty.", LastMessage);
		// Quaffing from the hole leaves the player both confused and sick.
		Host.Frame(KeyCode.Q);
		Assert.True(P.confusion.On() && P.sickness.On());
	}

	[Fact]
	public void ThroneRulerSleepsOnTheSeatWakesOnAskingAndOnceGoneTheThroneIsClaimed()
	{
		Level.Build();
		var throne = Level.throne;
		var banner = throne.destroyOnClaim[0];
		var ruler = throne.creature;
		Assert.True(ruler.sleep.On() && throne.UsesCreature(ruler));
		// z 3 is the seat of the throne, off the player's row.
		Assert.Equal(3f, ruler.transform.position.z);
		Put(45);
		Interact(1);
		Assert.False(ruler.sleep.On());
		// The ruler has to be dead before the next interaction claims the throne.
		ruler.LoseHP(1000, "a test");
		Interact(1);
		Assert.True(Dungeon.BranchInfoFor(Branch.FortLudios).ruledByPlayer);
		// Claiming destroys the banner, and Unity's bool test on a destroyed object is false.
		Assert.False(banner);
	}

	[Fact]
	public void TrapWallIsDetectedOnScreenAndGoesOffOnceWhenACreatureMovesIn()
	{
		Level.Build();
		var wall = (TrapWall)Level.rooms[3].walls[0];
		// Gives the trap type an icon, so that the wall showing no icon before detection and this
		// icon after firing are both visible.
		wall.type.mapIcon = new Texture2D();
		var trap = wall.GetComponentsInChildren<Trap>(true)[0];
		Assert.Null(wall.MapIcon());
		Player.detectTraps = true;
		Put(30);
		Assert.True(trap.isDetected);
		Assert.Equal("You detect a dart trap", LastMessage);
		Assert.Contains(Minimap.instance.marks, m => m.label == "dart trap");
		// Offset 2 in room 3 is x 32, short of the trap at 35.
		var newt = Level.Monster("newt", Level.rooms[3], 2);
		float hp = newt.hp;
		Step(newt, 35);
		Step(newt, 35.2f);
		// activations counts down from 3: moving in at 35 fires once, and the step to 35.2, still
		// inside, does not fire again.
		Assert.Equal(2, trap.activations);
		Assert.True(newt.hp < hp);
		Assert.Equal(Color.red, wall.MapColor());
		Assert.Equal(wall.type.mapIcon, wall.MapIcon());
	}

	// The train's driver, the level's one gnome.
	static Creature Driver()
	{
		// Takes the first gnome found, since the level has only one.
		return Creature.AllInRange(Vector3.zero, 1000, c => c.monsterType.name == "gnome")[0];
	}

	[Fact]
	public void TrainIsBuiltFromItsResourcesRunsOnTheClockCarriesThePlayerAndSlowsWithADeadDriver()
	{
		Level.Build();
		// The mine face's extra item has chance 1, so the pickaxe always appears.
		Assert.Equal(1f, Level.rooms[5].extras[0].initialItems.items[0].chance);
		// Arriving at 62 builds the train, its tunnels and its track at the positions checked
		// below.
		Put(62);
		Assert.Equal(85f, GameObject.Find("RightTunnel(Clone)").transform.position.x);
		Assert.Equal(69f, GameObject.Find("Track(Clone)").transform.position.x);
		var driver = Driver();
		Assert.Equal(new Vector3(66, 0.5f, 0), driver.transform.position);
		var tc = GameObject.Find("LeftTunnel(Clone)/TrainController").transform;
		Walk(65);
		Assert.Equal(tc.Find("Train/CabinBase").gameObject, P.standingOnObject);
		// Waits up to 100 frames for the train to leave x 65.
		for (int i = 0; i < 100 && tc.position.x == 65; i++) Host.Frame();
		float x = tc.position.x;
		Host.Frame();
		// step is the distance the train moves in one frame at full speed.
		float step = tc.position.x - x;
		// The player keeps his offset from the train, so he rides with it.
		Assert.Equal(tc.position.x - 65, P.transform.position.x - 65, 3);
		driver.LoseHP(1000, "a test");
		Host.Frame();
		x = tc.position.x;
		Host.Frame();
		// With the driver dead, the train moves a quarter as far per frame; a step of 0.4 becomes
		// 0.1.
		Assert.Equal(step / 4, tc.position.x - x, 3);
	}

	// The travel clip takes the cabin on into the right tunnel; near its end the rider is made to jump
	// off, into the exit's room even from the cabin's back facing back.
	[Fact]
	public void TheTrainCarriesItsRiderIntoTheExitsRoomWhereHeStepsOff()
	{
		Level.Build();
		Put(62);
		Walk(63.5f);
		// One A frame turns the rider to face backwards on the cabin.
		Host.Frame(KeyCode.A);
		// Up to 600 frames, until the player is past x 70 and no longer standing on the cabin.
		for (int i = 0; i < 600 && (P.transform.position.x < 70 || P.standingOnObject); i++) Host.Frame();
		// The jump off the train has ended.
		Assert.False(P.controlJump);
		Assert.Same(Level.rooms[8], P.CurrentRoom());
	}

	[Fact]
	public void ValveTurnsOnAndOffRunningTheMineShaftAndSwitchingItsObjects()
	{
		Level.Build();
		var on = Level.valve.onObject[0];
		var off = Level.valve.offObject[0];
		// The valve starts turned off.
		Assert.False(on.activeSelf);
		Put(53);
		Host.Frame(KeyCode.F);
		// The first F turns the valve on at once, runs the mine shaft and swaps the active
		// objects.
		Assert.True(Dungeon.instance.gnomishMines.mineShaftOperational && on.activeSelf && !off.activeSelf);
		Answer(0);
		Host.Frame(KeyCode.F);
		Assert.False(Dungeon.instance.gnomishMines.mineShaftOperational || on.activeSelf);
	}

	[Fact]
	public void TheWheelsVoltsFollowTheValve()
	{
		Level.Build();
		Put(53);
		Frames(30);
		// The drive stays below 0.1 volts while the valve is off, and goes above 0.9 once the
		// valve is turned.
		Assert.True(Level.drive.Voltage() < 0.1f);
		Interact(0);
		Frames(30);
		Assert.True(Level.drive.Voltage() > 0.9f);
	}

	[Fact]
	public void TheMineFaceHoldsThePickaxeThatTheTrainMakesSure()
	{
		Level.Build();
		Put(53);
		var items = Level.rooms[5].GetComponentsInChildren<Item>();
		// The mine face holds exactly one item, the pickaxe, and it lies inside room 5.
		Assert.Equal("pickaxe", Assert.Single(items).type.identifiedName);
		Assert.True(Level.rooms[5].Contains(items[0].transform.position));
	}

	[Fact]
	public void TheDriverLivesThroughAWalkFromTheMineFaceToTheThroneAndBack()
	{
		Level.Build();
		Put(55);
		Walk(45);
		Walk(55);
		// The walk from the mine face to the throne and back must not kill the driver.
		Assert.True(Driver().IsAlive());
	}

	[Fact]
	public void GoodsSoldToTheShopAreStillForSaleAfterAWalkToRoom3AndBack()
	{
		Level.Build();
		var helmet = Level.Give(P, "helmet", 1);
		Walk(15);
		// Sell: the helmet's toggle, then the Sell button.
		Interact(1);
		Answer(0);
		Answer(1);
		// Walks out to room 3 at x 31 and back to the shop before checking its goods.
		Walk(31);
		Walk(15);
		// The first answer opens the list of goods for sale, where the sold helmet must appear.
		Interact(0);
		Assert.Contains(Host.screen, l => l.Contains(helmet.LabelX()));
	}

	[Fact]
	public void TheLevelsUnloadRunsItsWallsUnbuild()
	{
		Level.Build();
		var room = Level.AddRoom();
		var wall = Level.Wall<LogWall>(room, "Log");
		// Enabling the room runs Init, FirstEnabled and Build. The new start then unloads the
		// level, which adds U.
		room.gameObject.SetActive(true);
		// As the start does when Continue in the menu loads the level.
		Level.Build(true);
		Assert.Equal("IFBU", wall.log);
	}

	[Fact]
	public void KillerColliderKillsThePlayerOnContactUnlessExcluded()
	{
		Level.Build();
		Put(62);
		var killer = GameObject.Find("LeftTunnel(Clone)/TrainController/Train/CabinBase/KillerCollider").GetComponent<KillerCollider>();
		// Kill is called with the driver, and the newt placed next in the train's way dies while
		// the driver lives.
		killer.Kill(Driver());
		// The kill box takes what stands in the train's way, the driver left out.
		var newt = Level.Monster("newt", Level.rooms[6], 5);
		Frames(2);
		Assert.True(Driver().IsAlive() && newt.IsDead());
		killer.Exclude(P);
		// The excluded player survives a collision.
		killer.SendMessage("OnCollisionEnter", new Collision { gameObject = P.gameObject });
		Assert.True(P.IsAlive());
		// A fresh collider excludes no one, and a collider with no creature on it hurts nothing.
		killer = new GameObject("Blade").AddComponent<KillerCollider>();
		killer.SendMessage("OnTriggerEnter", new GameObject("Stone").AddComponent<Collider>());
		Assert.True(P.IsAlive());
		// The player's own collider entering the trigger kills him, with the "Something hits you"
		// message.
		killer.SendMessage("OnTriggerEnter", P.gameObject.AddComponent<Collider>());
		Assert.True(P.IsDead());
		Assert.Contains("Something hits you", UI.messages);
	}

	[Fact]
	public void GeneratorsGiveVoltageAndUnparentFromRoomLeavesItsRoomOnAwake()
	{
		Level.Build();
		Level.generator.rotor.angularVelocity = new Vector3(0, 3, 4);
		Level.drive.driveFrom["spin"].speed = 1.5f;
		// The angular velocity (0, 3, 4) has magnitude 5, and the generator gives 10 volts.
		Assert.Equal(10f, Level.generator.Voltage(), 3);
		// The drive's voltage equals the speed of its "spin" source.
		Assert.Equal(1.5f, Level.drive.Voltage(), 3);
		// The lamp was built under the mine face room; waking with the room took it out.
		Assert.Null(Level.lamp.transform.parent);
		Assert.Equal(55f, Level.lamp.transform.position.x);
	}

	/// <summary>
	/// Records which lifecycle hooks a room calls, and in what order, one letter per hook, and
	/// counts monster moves.
	/// </summary>
	class LogWall : SpecialWalls
	{
		public string log = "";
		public int moves;
		public override void Init() { log += "I"; }
		public override void FirstEnabled() { log += "F"; }
		public override void Build() { log += "B"; }
		public override void Unbuild() { log += "U"; }
		public override void PlayerEnter() { log += "E"; }
		public override IEnumerator PlayerExit() { log += "X"; yield break; }
		public override void PlayerEnterRoom() { log += "R"; }
		public override void PlayerExitRoom() { log += "r"; }
		public override void OnMonsterMoving(Creature c) { moves++; }
	}

	[Fact]
	public void RoomStartsItsWallsOnceBuildsOnEachEnableAndPassesOnThePlayersComings()
	{
		Level.Build();
		var room = Level.AddRoom();
		var wall = Level.Wall<LogWall>(room, "Log");
		// Enable, disable, enable: Init and FirstEnabled run once, Build runs on each enable and
		// Unbuild on the disable, giving IFBUB.
		room.gameObject.SetActive(true);
		room.gameObject.SetActive(false);
		room.gameObject.SetActive(true);
		// Entering the room adds R, walking onto the wall adds E, leaving it adds X, and leaving
		// the room adds r.
		Put(91);
		Walk(95);
		Walk(98);
		Put(85);
		Assert.Equal("IFBUBREXr", wall.log);
		Assert.Equal(15, wall.moves);
	}

	[Fact]
	public void DungeonFindsTypesByNameKeepsMovesInsideAndConnectsRoomsAlongTheRow()
	{
		Level.Build();
		var rooms = Level.rooms;
		// Unknown names give null rather than throwing.
		Assert.Null(Dungeon.MonsterTypeNamed("dragon"));
		Assert.Null(Dungeon.ItemTypesNamed("ruby"));
		Assert.Equal(ItemCategory.Food, Dungeon.ItemTypeNamed("apple", null).category);
		// A move to x -1 is stopped at the level's edge, leaving the player at x 2.
		Assert.True(Dungeon.instance.TryMoveCreatureAt(P.transform.position, new Vector3(-1, 0, 0), P).hit);
		Assert.Equal(2f, P.transform.position.x);
		// A creature generated at height 3 is asleep and comes down to the floor at y 0.
		var newt = Dungeon.instance.GenerateCreature(new Vector3(5, 3, 0), Dungeon.MonsterTypeNamed("newt"), new RandomStream(3), false, true, true);
		Assert.True(newt.sleep.On() && newt.transform.position.y == 0);
		Assert.Null(rooms[0].PathLeft());
		Assert.True(rooms[1].IsDirectlyXConnectedTo(rooms[2]) && !rooms[0].IsDirectlyConnectedTo(rooms[2]));
		// Rooms 0 and 2 are linked through room 1, and they count as visibly connected only once
		// room 1 is a passage.
		Assert.False(rooms[0].IsVisiblyXConnectedTo(rooms[2]));
		rooms[1].isPassage = true;
		Assert.True(rooms[0].IsVisiblyXConnectedTo(rooms[2]));
	}

	static CreatureSpawn Spawn(string type, int depth)
	{
		// Three creatures at most per entry, with no added inventory.
		return new CreatureSpawn { creature = type, depth = depth, count = 3, max = 3, addInventory = new InventorySpec[0] };
	}

	static void Attempt()
	{
		// Spends 1.2 time units and runs a frame, so the wall, with spawnRate 1, gets a chance to
		// spawn.
		P.UseTime(1.2f);
		Host.Frame();
	}

	[Fact]
	public void SpawningWallTakesItsEntryByDepthAndSkipsSpawnsThatItsChecksStop()
	{
		Level.Build();
		var room = Level.AddRoom();
		room.depth = 3;
		Dungeon.BranchInfoFor(Branch.Main).top = 1;
		var wall = Level.Wall<SpawningWall>(room, "Nest");
		// With room depth 3 and the branch top at 1, only the depth-2 jackal entry is used; no
		// newts or dwarves appear.
		wall.spawns = new[] { Spawn("newt", 0), Spawn("jackal", 2), Spawn("dwarf", 3) };
		wall.spawnPoint = wall.transform;
		wall.spawnMode = SpawningWall.SpawnMode.Always;
		wall.spawnRate = 1;
		wall.unkinematicWhenSpawned = new Rigidbody[0];
		wall.noSpawnIfBranchRuledByPlayer = Branch.FortLudios;
		wall.noSpawnIfClosestIsPlayerWithin = 3;
		wall.noSpawnUnlessFriends = new[] { "gnome" };
		Dungeon.BranchInfoFor(Branch.FortLudios).ruledByPlayer = true;
		room.gameObject.SetActive(true);
		// The first three attempts each meet a stopping check: the branch ruled by the player, the
		// player close by, and no gnome nearby.
		Attempt();
		Dungeon.BranchInfoFor(Branch.FortLudios).ruledByPlayer = false;
		Put(94);
		Attempt();
		Put(91);
		Attempt();
		Assert.Equal(0, Alive("jackal"));
		Level.Monster("gnome", room, 2);
		// Once a gnome is in the room, the attempt spawns one jackal.
		Attempt();
		Assert.Equal(1, Alive("jackal"));
		Assert.Equal(0, Alive("newt") + Alive("dwarf"));
	}

	[Fact]
	public void TrapSparesTheStealthyAndUnseenFiresAgainOnReentryAndEndsSpent()
	{
		Level.Build();
		var wall = (TrapWall)Level.rooms[3].walls[0];
		var trap = wall.GetComponentsInChildren<Trap>(true)[0];
		// With a hit chance of 0 while the trap is off screen, creatures there are spared.
		trap.offScreenHitChance = 0;
		var newt = Level.Monster("newt", Level.rooms[3], 1);
		newt.hp = 100;
		newt.stealth = 0.5f;
		// The stealthy newt does not set off the trap. The unseen re-entry spares it too, so all 3
		// activations remain.
		Step(newt, 35);
		newt.stealth = 0;
		Step(newt, 38);
		Step(newt, 35);
		Assert.Equal(3, trap.activations);
		Put(30);
		// With the player in the room, the re-entries use up the three activations, and the trap
		// is then drawn in the unimportant colour.
		for (int i = 0; i < 4; i++) {
			Step(newt, 38);
			Step(newt, 35);
		}
		Assert.Equal(0, trap.activations);
		Assert.Equal(UI.instance.unimportantMapIconColor, wall.MapColor());
	}

	static void Step(Creature c, float x)
	{
		// Moves the creature the game's way, so the trap wall hears about the move.
		Dungeon.instance.TryMoveCreatureAt(c.transform.position, new Vector3(x, 0, 0), c);
	}
}

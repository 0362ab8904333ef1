/*
 * Runs a looping train between two tunnels. Build loads the tunnel and track prefabs, fills the
 * gap up to the next room's special walls with 4-unit track pieces, and spawns or reuses a driver.
 * Advance then maps a cyclic trainPosition onto the TrainTravel clip plus a sideways offset,
 * carrying along a player standing on the train. The train's clock follows Player.creature.time,
 * so it moves only as the player's clock advances. Deserialize restores time, position and driver
 * state and calls Advance(0), and Unbuild destroys the built objects and unloads the prefabs.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class TrainController : SpecialWalls {
	[ResourceName(typeof(GameObject), "Gnomish/Train")]
	public string leftTunnelResource;
	private GameObject leftTunnelPrefab;
	private GameObject leftTunnel = null;

	[ResourceName(typeof(GameObject), "Gnomish/Train")]
	public string rightTunnelResource;
	private GameObject rightTunnelPrefab;
	private GameObject rightTunnel = null;

	[ResourceName(typeof(GameObject), "Gnomish/Train")]
	public string extraTrackResource;
	private GameObject extraTrackPrefab;
	private GameObject[] extraTracks = null;

	private Animation trainAnim;
	private Transform driverPosition;

	public string driverMonsterType = "gnome";
	public InventorySpec[] driverInventory;
	private float trainPosition = 0;
	private float time = 0;

	private Creature driver;
	private bool driverDead = false;

	private float trainSpeed = 0.5f;
	private float wheelSpeed = -2f;
	private float straightSpeed = 4f;

	private float trainWaitTime = 1f;

	public override void  SerializeTo ( TextTree t  ){
		t.Add("time", time);
		t.Add("trainPosition", trainPosition);
		// A driver that has died by save time is stored as driverDead rather than saved, so Build
		// will not spawn another one.
		if ( driver )
			if ( driver.IsAlive() )
				t.Add( "driver", driver );
			else
				driverDead = true;
		t.Add("driverDead", driverDead);
	}

	public override void  Deserialize ( TextTree t  ){
		time = t.GetFloat("time");
		trainPosition = t.GetFloat("trainPosition");
		driver = t.GetCreature("driver");
		if ( driver )
			ConfigDriver();
		driverDead = t.GetBoolean("driverDead");

		Advance(0);
	}

	public override void  Init (){
		// Speed comes from the room's random stream and falls in [0.25, 0.75).
		trainSpeed = (float)(room.rnd.NextDouble() * 0.5f + 0.25f);
		// Guarantee the pickaxe at the mine face
		for ( Room mr = room.PathLeft() ; mr ; mr = mr.PathLeft() )
			if ( mr.gameObject.name.StartsWith("MineFace") ) {
				// The loop stops at the first MineFace room whether or not its first item entry is
				// the pickaxe.
				if ( mr.extras.Length > 0 && mr.extras[0].initialItems != null && mr.extras[0].initialItems.items != null && mr.extras[0].initialItems.items.Length > 0 && mr.extras[0].initialItems.items[0].items == "pickaxe" )
					mr.extras[0].initialItems.items[0].chance = 1;
				break;
			}
	}

	public override void  Build (){
		if ( !leftTunnel && room ) {
			// A passage right of this room is skipped, so the track reaches the special walls of
			// the room beyond it.
			Room rr = room.PathRight();
			if ( rr.isPassage )
				rr = rr.PathRight();
			SpecialWalls t = rr.SpecialWallsAtIndex(0);
			// This is the number of 4-unit track pieces between the tunnels. A distance of 40
			// gives 40/4 - 2 = 8 pieces, which places the right tunnel at 8*4 + 8 = 40.
			int extraLength = Mathf.RoundToInt( t.transform.position.x-transform.position.x )/4 - 2;
			leftTunnelPrefab = Resources.Load( leftTunnelResource ) as GameObject;
			rightTunnelPrefab = Resources.Load( rightTunnelResource ) as GameObject;
			extraTrackPrefab = Resources.Load( extraTrackResource ) as GameObject;

			leftTunnel = (GameObject)Instantiate( leftTunnelPrefab, transform.position, transform.rotation );
			rightTunnel = (GameObject)Instantiate( rightTunnelPrefab, transform.position+new Vector3(extraLength*4 + 8, 0, 0), transform.rotation );
			extraTracks = new GameObject[extraLength];
			for ( int i = 0 ; i < extraLength ; i++ )
				extraTracks[i] = (GameObject)Instantiate( extraTrackPrefab, transform.position+new Vector3(i*4+4, 0, 0), transform.rotation );

			Light[] lights = leftTunnel.GetComponentsInChildren<Light>().Concat( rightTunnel.GetComponentsInChildren<Light>() ).ToArray();
			foreach ( Light l in lights ) {
				l.gameObject.SendMessage("Dim", 1f);
			}

			Transform train = leftTunnel.transform.Find("TrainController/Train");
			trainAnim = train.animation;
			driverPosition = train.Find("CabinBase/DriverPosition");

			if ( !driver && !driverDead ) {
				driver =
					Dungeon.MonsterTypeNamed( driverMonsterType ).Generate( driverPosition.position, new RandomStream(123), false );
				driver.AddInventory( driverInventory, true );
			}
			ConfigDriver();

			trainAnim["TrainTravel"].weight = 1;
			trainAnim["WheelsTurn"].weight = 1;
			// WheelsTurn gets its own layer so that Advance can sample both clips together.
			trainAnim["WheelsTurn"].layer = 1;

			Advance(0);
		}
	}

	/// <summary>
	/// Fixes the driver to the train: it stops its animations, plays its mount animation facing +x,
	/// has its MonsterAI component removed, and is excluded from the cabin's KillerCollider. When
	/// leftTunnel is not built yet, as can happen during Deserialize, the exclusion is skipped
	/// until Build calls this again.
	/// </summary>
	private void  ConfigDriver (){
		if ( driver ) {
			driver.ForceStopAnims();
			driver.ForcePlayAnim( driver.mountAnim );
			driver.speciallyAnimated = true;
			driver.FaceDirection( new Vector3(1,0,0) );
			driver.shielding = Shielding.Front;
			MonsterAI mai = driver.GetComponent<MonsterAI>();
			if ( mai )
				Destroy( mai );
			if ( leftTunnel ) {
				KillerCollider kc = leftTunnel.transform.Find("TrainController/Train/CabinBase/KillerCollider").GetComponent<KillerCollider>();
				kc.Exclude( driver );
			}
		}
	}

	public override void  Unbuild (){
		if ( leftTunnel ) {
			Destroy( leftTunnel );
			Destroy( rightTunnel );
			foreach ( GameObject g in extraTracks )
				Destroy( g );
			leftTunnel = null;
			rightTunnel = null;
			extraTracks = new GameObject[0];
			Resources.UnloadAsset( leftTunnelPrefab );
			Resources.UnloadAsset( rightTunnelPrefab );
			Resources.UnloadAsset( extraTrackPrefab );
			leftTunnelPrefab = null;
			rightTunnelPrefab = null;
			extraTrackPrefab = null;
		}
	}

	public override void  Update (){
		if ( !Player.creature )
			return;
		// The train advances only by how far the player's clock has moved past the last recorded
		// time.
		double dt = Player.creature.time - time;
		if ( dt > 0 )
			Advance( (float)dt );
	}

	public override void  Advance ( float dt  ){
		if ( !Player.creature )
			return;
		if ( !leftTunnel )
			return;
		// Each cycle has four phases. From 0 to 1 the first part of TrainTravel plays. Until
		// 1+fullStopTime the train slides along the track at straightSpeed pieces per unit. The
		// next unit plays the rest of the clip at the far end, and the train stays hidden for
		// trainWaitTime. With 8 pieces, fullStopTime is 7/4 = 1.75 and the cycle is 2 + 1.75 + 1 =
		// 4.75.
		float fullStopTime = (extraTracks.Length-1)/straightSpeed;
		time = (float)Player.creature.time;
		// Take into account driver's speed
		trainPosition += dt*( !driverDead ? trainSpeed : trainSpeed*0.25f );
		// Wrap trainPosition around a timer
		float fullCycleTime = 2 + fullStopTime + trainWaitTime;
		// Wrapping keeps trainPosition at most fullCycleTime; for example, 10 with a 4.75 cycle
		// becomes 10 - 4.75*2 = 0.5.
		if ( trainPosition > fullCycleTime )
			trainPosition -= fullCycleTime * Mathf.FloorToInt(trainPosition/fullCycleTime);
		Room mineroom = room.PathRight();
		// The train and driver are posed only when the player can see this room, the room to its
		// right, or the room beyond that passage. Otherwise the train is hidden and the driver is
		// deactivated or cleared.
		if ( Player.CanSee( room ) || Player.CanSee( mineroom ) || (mineroom.isPassage && Player.CanSee( mineroom.PathRight() ) ) ) {
			// Recording the x of whatever the player stands on before sampling lets the player be
			// shifted by however far that object then moves.
			float oldOffs = !Player.creature.standingOnObject ? 0 : Player.creature.standingOnObject.transform.position.x;
			// Set all the train animations from trainPosition
			AnimationState train = trainAnim["TrainTravel"];
			AnimationState wheels = trainAnim["WheelsTurn"];
			float trainOffs;
			if ( trainPosition <= 1 ) {
				train.time = trainPosition;
				trainOffs = 0;
			} else if ( trainPosition > 1 && trainPosition < 1+fullStopTime ) {
				train.time = 1;
				// For example, halfway through the slide with 8 pieces, the offset is 0.5 * 7 * 4
				// = 14.
				trainOffs = (trainPosition-1)/fullStopTime * (extraTracks.Length-1)*4;
			} else if ( trainPosition < 2+fullStopTime ) {
				train.time = trainPosition-fullStopTime;
				trainOffs = (extraTracks.Length-1)*4;
			} else {
				train.time = 0;
				trainOffs = 0;
			}
			trainAnim.transform.parent.position = transform.position + new Vector3(trainOffs, 0, 0);
			wheels.time = trainPosition*wheelSpeed;
			train.enabled = true;
			wheels.enabled = true;
			// Both states are enabled only around Sample, so the pose comes only from the times
			// set here.
			trainAnim.Sample();
			wheels.enabled = false;
			train.enabled = false;
			trainAnim.gameObject.SetActive( trainPosition < 2+fullStopTime );

			// Check for player offset
			if ( Player.creature.standingOnObject && train.time != 0 ) {
				float newOffs = Player.creature.standingOnObject.transform.position.x;
				float diffOffs = newOffs-oldOffs;
				if ( diffOffs != 0 ) {
					float x = Player.creature.transform.position.x+diffOffs;
					Vector3 v = Player.creature.transform.position;
					v.x = x;
					Player.creature.transform.position = v;
					if ( trainPosition > 1.4f + fullStopTime )
						Player.creature.controlJump = true;
				}
			}

			// Place the driver
			if ( driver )
				if ( driver.IsAlive() ) {
					driver.transform.position = driverPosition.position;
					driver.transform.rotation = driverPosition.rotation;
					if ( !driver.gameObject.activeSelf ) {
						driver.SetActive( true );
						driver.ForceStopAnims();
						driver.ForcePlayAnim( driver.mountAnim );
					}
				} else {
					driverDead = true;
				}
		} else {
			trainAnim.gameObject.SetActive( false );
			if ( driver )
				if ( driver.IsAlive() ) {
					driver.SetActive( false );
				} else {
					// Destroy here removes the dead driver's Creature component, and driverDead is
					// set. When there is no driver at all, driverDead is also set.
					Destroy( driver );
					driverDead = true;
				}
			else
				driverDead = true;
		}
	}
}

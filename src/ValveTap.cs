/*
 * A valve the player toggles. Each toggle flips on, shows a message, and UpdateEnablements syncs
 * the mine shaft flag, particle emitters and objects with it. Every frame, Update eases the handle
 * toward onAngle or offAngle, drives the toggle force or animation speed, and turns an optional
 * gauge needle. Live steam particles drain both the gauge reading and the spin.
 */
using UnityEngine;

[System.Serializable]
public class ValveTap : Interactive {
	public float range = 0.5f;
	public Material onMaterial;
	private Material offMaterial;
	public Animation clickToToggle;
	public ConstantForce clickToToggleForce;
	public ParticleSystem steamRelease = null;
	public float steamReleasePowerLossPerParticle = 0.01f;
	public GameObject pressureGaugeNeedle = null;
	public float pressureGaugeNeedleMaxZ = 220f;
	private Quaternion pressureGaugeNeedleMax;
	private Quaternion pressureGaugeNeedleMin;
	public Vector3 onAngle;
	public Vector3 offAngle;
	public float turnSpeed = 0.01f;

	private bool on = false;
	private Vector3 angle;
	private bool hovered = false;

	public float basePower = 1f;

	public ParticleSystem[] onParticles;
	public ParticleSystem[] offParticles;
	public GameObject[] onObject;
	public GameObject[] offObject;


	public override void  SerializeTo ( TextTree t  ){ t.Add("on", on); }

	public override void  Deserialize ( TextTree t  ){
		on = t.GetBoolean("on");
		UpdateEnablements();
	}

	public override bool  Interact ( Creature c  ){
		// Only the player can toggle the valve; any other creature gets false and changes nothing.
		if ( c.IsPlayer() ) {
			on = !on;
			UpdateEnablements();
			if ( on )
				UI.DoMessage("Valve", "You turn the valve on.");
			else
				UI.DoMessage("Valve", "You turn the valve off.");
			return true;
		}
		return false;
	}

	public override void  Awake (){
		base.Awake();
		angle = offAngle;
		offMaterial = renderer.sharedMaterial;
		if ( pressureGaugeNeedle ) {
			// Max is the resting rotation turned pressureGaugeNeedleMaxZ degrees about z. Power 0
			// leaves the needle at rest, and power 1 swings it fully.
			pressureGaugeNeedleMax = Quaternion.Euler( new Vector3(0,0,pressureGaugeNeedleMaxZ) )*pressureGaugeNeedle.transform.localRotation;
			pressureGaugeNeedleMin = pressureGaugeNeedle.transform.localRotation;
		}
		UpdateEnablements();
	}

	public override void  Update (){
		angle = Vector3.Lerp( angle, on ? onAngle : offAngle, turnSpeed );
		float power = 1, spinSpeed = (on ? basePower : 0);
		if ( steamRelease ) {
			// Each live steam particle removes a share of power. For example, 30 particles at 0.01
			// leave 0.7, and 100 or more leave 0 because Lerp clamps.
			power = Mathf.Lerp( power, 0, steamRelease.particleCount*steamReleasePowerLossPerParticle );
			spinSpeed = Mathf.Lerp( spinSpeed, 0, steamRelease.particleCount*steamReleasePowerLossPerParticle );
		}
		// When the valve is on, the gauge reading is also scaled to 80 percent.
		if ( on )
			power *= 0.8f;

		if ( clickToToggleForce )
			clickToToggleForce.enabled = on;
		else if ( clickToToggle ) {
			AnimationState state = clickToToggle[clickToToggle.clip.name];
			// Animation speed eases toward the spin target by deltaTime each frame instead of
			// jumping.
			state.speed = Mathf.Lerp( state.speed, spinSpeed, Time.deltaTime );
		}
		if ( pressureGaugeNeedle )
			pressureGaugeNeedle.transform.localRotation = Quaternion.Slerp( pressureGaugeNeedle.transform.localRotation, Quaternion.Slerp( pressureGaugeNeedleMin, pressureGaugeNeedleMax, power ), Time.deltaTime*2f );
		transform.localRotation = Quaternion.Euler(angle);
	}

	public override void  UpdateEnablements (){
		if ( Dungeon.instance )
			Dungeon.instance.gnomishMines.mineShaftOperational = on;
		foreach ( ParticleSystem ps in onParticles )
			ps.enableEmission = on;
		foreach ( ParticleSystem ps in offParticles )
			ps.enableEmission = !on;
		foreach ( GameObject obj in onObject )
			if ( obj.activeSelf != on )
				obj.SetActive(on);
		foreach ( GameObject obj in offObject )
			if ( obj.activeSelf != !on )
				obj.SetActive(!on);
	}
}

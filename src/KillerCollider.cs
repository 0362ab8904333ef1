/*
 * Kills creatures that meet this object. The player dies when a collision or trigger involves an
 * object on layer 10. Other creatures die when they are found inside a box around the object,
 * which is polled every 0.1 seconds while the component is enabled. Excluded creatures are always
 * spared, and vortices are spared by the box check when excludeAmorphous is set.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable]
public class KillerCollider : MonoBehaviour {
	public string deathDescription = "something hits %c";
	public string causeOfDeath = "a collision with something";


		// Monster kill goodness
	public Vector3 monsterKillBox = Vector3.zero;

	public Vector3 killForce = Vector3.forward;

	public bool excludeAmorphous = true;

	private Creature[] exclude = null;

	public virtual void  Exclude ( Creature c  ){
		if ( exclude != null )
			exclude = exclude.Concat( new Creature[] { c } ).ToArray();
		else
			exclude = new Creature[] { c };
	}

	public virtual void  OnEnable (){
		// Polling starts only when a kill box is set; a zero box leaves only the layer 10
		// collision kills.
		if ( monsterKillBox != Vector3.zero )
			StartCoroutine( MonitorMonsterCollisions () );
	}

	public virtual bool  InKillZone ( Creature c  ){
		if ( c.IsDead() )
			return false;
		if ( excludeAmorphous && c.monsterType.race == Race.Vortex )
			return false;
		if ( exclude != null && System.Array.IndexOf( exclude, c ) >= 0 )
			return false;

		float d = c.DistanceTo( transform.position, monsterKillBox.x, monsterKillBox.y, monsterKillBox.z );
		// A distance of zero or less counts as being inside the box.
		return d <= 0;
	}

	public virtual IEnumerator  MonitorMonsterCollisions (){
		while ( enabled )  {
			// The radius of 1.7 times the box vector's length is a coarse filter ahead of
			// InKillZone. The player is skipped here and is killed only through the collision
			// handlers.
			Creature[] toKill = Creature.AllInRange( transform.position, (monsterKillBox.magnitude * 1.7f), InKillZone);
			foreach ( Creature c in toKill )  {
				if ( !c.IsPlayer() )
					Kill( c );
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	public virtual void  OnCollisionEnter ( Collision col  ){
		if ( col.gameObject.layer == 10 )
			Kill( Player.creature );
	}

	public virtual void  OnTriggerEnter ( Collider col  ){
		if ( col.gameObject.layer == 10 )
			Kill( Player.creature );
	}

	public virtual void  Kill ( Creature c  ){
		if ( c.IsAlive() ) {
			if ( exclude != null && System.Array.IndexOf( exclude, c ) >= 0 )
				return;
			if ( Player.CanSee( c ) )
				UI.DoQuickMessage( deathDescription.Replace("%c", c.Me()) );
			StartCoroutine( c.Die( causeOfDeath, null, null, transform.TransformDirection( killForce ) ) );
		}
	}

}

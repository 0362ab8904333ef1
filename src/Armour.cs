/*
 * Armour that can be resized to fit a creature. A size index picks entries from the parallel
 * sizeScale, weightScale and sizeLabel tables, and these drive weight, visual scale, fit checks
 * and labels. Shields and eyewear ignore creature size. Helms follow the creature's helmet size
 * unless that is Same; everything else follows its armour size. Size is written before the base
 * fields and read back before the base deserializes.
 */
using UnityEngine;
using System;
using System.Linq;

[System.Serializable]
public class Armour : Equipment {
	/// <summary>
	/// All three tables are indexed by (int)ArmourSize and must stay aligned; index 1 is labelled
	/// small, with scale 0.6 and weight 0.25.
	/// </summary>
	public static float[] sizeScale = new float[] {1f, 0.6f, 1.4f, 0.3f, 2f};
	public static float[] weightScale = new float[] {1f, 0.25f, 2f, 0.1f, 4f};
	public static string[] sizeLabel = new string[] {"regular", "small", "large", "tiny", "huge"};
	public ArmourSize size = ArmourSize.Regular;

	public override bool  IsAdjustable (){
		return !( type.category == ItemCategory.Shield || type.category == ItemCategory.EyeWear );
	}

	public static float WeightScaleForCreature ( ItemCategory category , MonsterType mt  ){
		if ( category == ItemCategory.Shield || category == ItemCategory.EyeWear )
			return 1f;
		else if ( category == ItemCategory.Helm && mt.helmetSize != ArmourSize.Same )
			return weightScale[(int)(mt.helmetSize)];
		else
			return weightScale[(int)(mt.armourSize)];
	}

	public override void  ResizeForCreature ( MonsterType mt  ){
		if ( type.category == ItemCategory.Shield || type.category == ItemCategory.EyeWear )
			return;
		else if ( type.category == ItemCategory.Helm && mt.helmetSize != ArmourSize.Same )
			size = mt.helmetSize;
		else
			size = mt.armourSize;
	}

	public override float  Weight (){
		return base.Weight() * weightScale[(int)(size)];
	}

	public override bool  WillFit ( MonsterType mt  ){
		if ( type.category == ItemCategory.Shield || type.category == ItemCategory.EyeWear )
			return true;
		else if ( type.category == ItemCategory.Helm && mt.helmetSize != ArmourSize.Same )
			return size == mt.helmetSize;
		else
			return size == mt.armourSize;
	}

	public override int  RelativeCount ( MonsterType mt  ){
		float rel = RelativeScale( mt );
		// This is how many of these items one creature needs. A small piece on a regular creature
		// gives 0.6, and CeilToInt(1/0.6) = 2; any ratio above 0.99 counts as 1.
		return rel <= 0.99f ? Mathf.CeilToInt(1/rel) : 1;
	}

	public override float  RelativeScale ( MonsterType mt  ){
		if ( type.category == ItemCategory.Shield || type.category == ItemCategory.EyeWear )
			return 1;
		float creatureSize;
		if ( type.category == ItemCategory.Helm && mt.helmetSize != ArmourSize.Same )
			creatureSize = sizeScale[(int)(mt.helmetSize)];
		else
			creatureSize = sizeScale[(int)(mt.armourSize)];
		// The result is item scale over creature scale. For example, a large piece (1.4) on a
		// small creature (0.6) gives about 2.33, which FitProblem reports as much too big.
		return sizeScale[(int)(size)]/creatureSize;
	}

	public override string  FitProblem ( MonsterType mt  ){
		float rel = RelativeScale(mt);
		// These thresholds are checked in order, so any ratio from 0.35 up to 1.3 falls through to
		// the last branch.
		if ( rel > 1.75f )
			return "much too big";
		else if ( rel > 1.3f )
			return "too big";
		else if ( rel < 0.35f )
			return "much too small";
		else
			return "too small";
	}

	public int  CompareSize ( Armour other  ){
		return sizeScale[(int)(size)].CompareTo( sizeScale[(int)(other.size)] );
	}

	public override void  SerializeTo ( TextTree r , int n , bool equip  ){
		r.Add( "size", (int)(size), (int)(ArmourSize.Regular) );
		base.SerializeTo( r, n, equip );
	}

	public override void  Deserialize ( TextTree t  ){
		size = (ArmourSize)t.GetInt( "size", (int)(ArmourSize.Regular) );
		base.Deserialize( t );
	}

	public override void  Awake (){
		base.Awake();
		equipVerb = "wear";
		unequipVerb = "take off";
	}

	public override void  Start (){
		// Scaling is skipped only when the item is equipped and its category is flagged in
		// Dungeon.categoryScaleWhenEquipped.
		if ( !equipped || !Dungeon.categoryScaleWhenEquipped[(int)(type.category)] )
			ScaleToSize();
	}

	public override void  ScaleToSize (){
		// This multiplies the current scale, so each extra call compounds the size.
		transform.localScale *= sizeScale[(int)(size)];
	}

	public override string  SecondLineDetails (){
		string other = base.SecondLineDetails();
		return size == ArmourSize.Regular ? other : ( string.IsNullOrEmpty( other ) ? sizeLabel[(int)(size)] + " size" : sizeLabel[(int)(size)] + " size, " + other );
	}

	public override string  CompoundLabel ( string lab  ){
		// For a suit whose label does not begin with "suit of ", any "suit of " is rewritten to
		// put the compounded item's name after "suit". In every other case the name, without
		// "amulet(s) ", is appended. Either branch needs compoundedItem to be set.
		if ( type.category == ItemCategory.Suit && lab.IndexOf( "suit of " ) != 0 ) {
			string ring = compoundedItem.type.identifiedName.Replace("amulet(s) ", string.Empty);
			return lab.Replace( "suit of ", "suit " + ring + ", " );
		} else
			return lab + " " + compoundedItem.type.identifiedName.Replace("amulet(s) ", string.Empty);
	}

	public override string[] GetValidInventoryActions ( bool userActionsOnly  ){
		return base.GetValidInventoryActions( userActionsOnly ).Concat( new string[] { !equipped ? "Wear" : "Take off" } ).ToArray();
	}

	public override bool  DoAction ( string action, bool giveNegativeFeedback  ){
		// Only Wear and Take off cost 0.5 time, and only after the base action succeeds; all other
		// actions pass through free.
		float cost = 0;
		if ( action == "Wear" ) {
			cost = 0.5f;
			action = "Equip";
		} else if ( action == "Take off" ) {
			cost = 0.5f;
			action = "Unequip";
		}
		bool success = base.DoAction( action, giveNegativeFeedback );
		if ( success && cost > 0 )
			owner.UseTime( cost );
		return success;
	}

}

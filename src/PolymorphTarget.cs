/*
 * Polymorphs creatures, or turns a pile of loose items into a creature using material recipes. On
 * a creature target it identifies the used item and then polymorphs or unpolymorphs the target. On
 * an item target it gathers the qualifying items within range of that item and tries each recipe
 * in order. A recipe matches when there are enough items and enough weight of each material. The
 * first match that spawns a creature sets its temper from the item's blessing or the caster's
 * skill, consumes the items used and hands the leftovers to the new creature.
 */
using UnityEngine;

/// <summary>
/// A recipe names the creature to create, the weight needed of each material and the minimum number
/// of items in range.
/// </summary>
[System.Serializable]
public class ItemPolymorphRecipe
{
	[System.Serializable]
	public class Ingredient
	{
		public ItemMaterialType material;
		public float weight = 1;
	}
	public string creature;
	public GameObject visualEffect;
	public Ingredient[]materials = new Ingredient[1];
	public int minimumItems = 3;
}

public class PolymorphTarget : EffectFunctions
{
	public bool unpolymorph;
	public float itemPolymorphRange = 2;
	public ItemPolymorphRecipe[] itemPolymorphRecipes;
	
	public override void ActivateEffect( EffectInput input )
	{
		if(input.item)
			input.item.IdentifyAfterUse();
		if(input.target)
		{
			if(unpolymorph)
				input.target.Unpolymorph();
			else
				input.target.Polymorph();
		}
	}
	
	
	public bool IsPolymorphableItem(Item it)
	{
		// An item qualifies only if it has no owner or a dead one, has no shop owner, is not a
		// container and is not unique.
		var succeed = it.owner == null;
		if(!succeed)
		{
			succeed = it.owner.IsDead();
		}
		if(succeed)
		{
			succeed = it.shopOwner == null;
		}
		if(succeed)
		{
			succeed = it.type.category != ItemCategory.Container;
		}
		if(succeed)
		{
			succeed = !it.type.unique;
		}
		return succeed;
	}

	public override void ActivateEffectOnItem( EffectInput input )
	{
		var spot = input.targetItem.HotSpot();
		var inv = Inventory.FilteredInRange( spot, itemPolymorphRange, IsPolymorphableItem);
		
		var see = Player.CanSee(input.targetItem);
		
		foreach(var recipe in itemPolymorphRecipes)
		{
			var itemCount = 0;
			// recipeWeights sums item weight per material entry, and each item counts toward only
			// the first entry matching its main material. itemCount counts every item in range,
			// matching or not, including stack sizes.
			float[]recipeWeights = new float[recipe.materials.Length];
			foreach(var item in inv.items)
			{
				itemCount += item.count;
				for(int i=0; i<recipe.materials.Length; i++)
				{
					var mr = recipe.materials[i];
					if(mr.material == item.type.mainMaterial)
					{
						recipeWeights[i]+= item.Weight();
						break;
					}
				}
			}
			
			if(itemCount >= recipe.minimumItems)
			{
				var match = true;
				// Every material's total must reach its required weight. Once it does, the total
				// is clamped to exactly that weight, which limits how much the consumption pass
				// below takes.
				for(int i=0; i<recipe.materials.Length && match; i++)
				{
					var mr = recipe.materials[i];
					if(mr.weight > recipeWeights[i])
						match = false;
					else // extra items not used
						recipeWeights[i] = mr.weight;
				}
				
				if(match)
				{
					var mt = Dungeon.MonsterTypeNamed(recipe.creature);
					var cr = Dungeon.instance.GenerateMonster(spot, mt, false);
					if(cr)
					{
						if(see)
							UI.DoQuickMessage("The items turn into " + cr.LabelA()+"!");
						else if(Player.CanSee(cr))
							UI.DoQuickMessage(cr.LabelA() + " suddenly appears!");
						
						if(recipe.visualEffect)
							Instantiate(recipe.visualEffect, cr.HotSpot(), Quaternion.identity);
						
						// 2 is neutral. A blessed item (4) tames the creature, and a cursed one
						// (0) makes it hostile and faster. With no item, the caster's skill power
						// times 4 is truncated: 0.75 gives 3, which tames, while 0.4 gives 1,
						// which makes it target the activator.
						var power = 2;
						if(input.item)
						{
							 if(input.item.buc == BUC.Blessed)
								power = 4;
							 else if(input.item.buc == BUC.Cursed)
								power = 0;
						}
						else if(input.itemType != null)
						{
							power = (int) (input.activator.SkillPower(input.itemType) * 4);
						}
						if(power > 2)
							cr.tame.Set(true);
						else if(power < 2)
						{
							cr.sleep.Set(false);
							cr.alert.Set(true);
							cr.targetCreature = input.activator;
							if(power < 1)
								cr.speed.AddTime( 4);
						}

						
						Item[] registeredItems = new Item[0];
						Item[] purgeableItems = new Item[0];
						foreach(var item in inv.items)
						{
							var forconsume = false;
							for(int i=0; i<recipe.materials.Length; i++)
							{
								var mr = recipe.materials[i];
								if(mr.material == item.type.mainMaterial)
								{
									// Items of a material are taken while its remaining weight is
									// positive, so the last one can overshoot. For example, if 5
									// is needed and two items weigh 3 each, both are consumed.
									if(recipeWeights[i]>0)
									{
										registeredItems = (Item[]) Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof(Item), registeredItems, new Item[]{item} );
										forconsume = true;
										recipeWeights[i] -= item.Weight();
									}
									break;
								}
							}
							// Items not consumed, including ones whose material fills no recipe
							// slot, go to the new creature's inventory.
							if(!forconsume)
								purgeableItems = (Item[]) Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof(Item), purgeableItems, new Item[]{item} );
						}
						
						foreach(var item in registeredItems)
							item.UseUp();
						
						cr.AddToInventory( purgeableItems, true, true );
						// Stops after the first recipe that spawns a creature; if spawning fails,
						// the next recipe is tried.
						return;
					}
				}
			}
		}
	}
}

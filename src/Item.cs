using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
	public ItemType type;
	public Creature owner;
	public Shop shopOwner;
	public int count;
	public int enchantment;
	public bool enchantmentKnown;
	public BUC buc;
	public bool bucKnown;
	public bool equipped;
	public Item compoundedItem;
	public virtual void Awake() { throw new System.NotImplementedException(); }
	public virtual void Start() { throw new System.NotImplementedException(); }
	public virtual float Weight() { throw new System.NotImplementedException(); }
	public virtual void SerializeTo(TextTree t, int n, bool equip) { throw new System.NotImplementedException(); }
	public virtual void Deserialize(TextTree t) { throw new System.NotImplementedException(); }
	public virtual Texture Icon() { throw new System.NotImplementedException(); }
	public virtual string CompareLabel() { throw new System.NotImplementedException(); }
	public virtual string TypeLabel(Possessive possession, bool plural) { throw new System.NotImplementedException(); }
	public virtual string SecondLineDetails() { throw new System.NotImplementedException(); }
	public virtual string CompoundLabel(string lab) { throw new System.NotImplementedException(); }
	public virtual string[] GetValidInventoryActions(bool userActionsOnly) { throw new System.NotImplementedException(); }
	public virtual bool DoAction(string action, bool giveNegativeFeedback = true) { throw new System.NotImplementedException(); }
	public Texture SpecificIcon() { throw new System.NotImplementedException(); }
	public string LabelX() { throw new System.NotImplementedException(); }
	public string LabelA() { throw new System.NotImplementedException(); }
	public string LabelThe() { throw new System.NotImplementedException(); }
	public string LabelYour() { throw new System.NotImplementedException(); }
	public string LabelYourNoBuc() { throw new System.NotImplementedException(); }
	public void IdentifyAfterUse() { throw new System.NotImplementedException(); }
	public void IdentifyType() { throw new System.NotImplementedException(); }
	public void IdentifySilently() { throw new System.NotImplementedException(); }
	public void IdentifyTypeAndEnchantment() { throw new System.NotImplementedException(); }
	public string Appraisal() { throw new System.NotImplementedException(); }
	public string AppraisalOfWeapon() { throw new System.NotImplementedException(); }
	public void Uncurse() { throw new System.NotImplementedException(); }
	public bool Bless() { throw new System.NotImplementedException(); }
	public Item Unmerge(int count) { throw new System.NotImplementedException(); }
	public void RemoveFromInventories() { throw new System.NotImplementedException(); }
	public void UseUp() { throw new System.NotImplementedException(); }
	public Vector3 HotSpot() { throw new System.NotImplementedException(); }
	public bool IsProjectile() { throw new System.NotImplementedException(); }
	public bool CanRust() { throw new System.NotImplementedException(); }
	public bool CanBurn() { throw new System.NotImplementedException(); }
	public void MakeRustproof() { throw new System.NotImplementedException(); }
	public void MakeFireproof() { throw new System.NotImplementedException(); }
	public void MakeErosionProof() { throw new System.NotImplementedException(); }
	public void MakeDecayProof() { throw new System.NotImplementedException(); }
	public void CompoundWith(Item other, int n) { throw new System.NotImplementedException(); }
	public void SetShopForm(bool on) { throw new System.NotImplementedException(); }
	public void SetActive(bool on) { throw new System.NotImplementedException(); }
	public int ShopCost() { throw new System.NotImplementedException(); }
	public void DropNear(Creature c) { throw new System.NotImplementedException(); }
	public bool IsSameItemType(Item other) { throw new System.NotImplementedException(); }

	public enum Possessive
	{
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Creature : MonoBehaviour
{
	public static Creature[] AllInRange(Vector3 center, float range, Func<Creature, bool> filter) { throw new System.NotImplementedException(); }
	public MonsterType monsterType;
	public string characterName;
	public bool IsPlayer() { throw new System.NotImplementedException(); }
	public bool IsAlive() { throw new System.NotImplementedException(); }
	public bool IsDead() { throw new System.NotImplementedException(); }
	public void GenerateCharacterName() { throw new System.NotImplementedException(); }
	public string I() { throw new System.NotImplementedException(); }
	public string I(string verb) { throw new System.NotImplementedException(); }
	public string Me() { throw new System.NotImplementedException(); }
	public string My() { throw new System.NotImplementedException(); }
	public string MyP() { throw new System.NotImplementedException(); }
	public string LabelA() { throw new System.NotImplementedException(); }
	public string LabelThe() { throw new System.NotImplementedException(); }
	public string PluralVerb(string verb) { throw new System.NotImplementedException(); }
	public string PluralVerb(string singular, string plural) { throw new System.NotImplementedException(); }
	public string IFeel(string what) { throw new System.NotImplementedException(); }
	public string ProbeInfo() { throw new System.NotImplementedException(); }
	public float hp;
	public float mana;
	public float manaMax;
	public int nutrition;
	public int xpLevel;
	public int xpLevelBest;
	public double time;
	public RandomStream rnd;
	public Stat STR;
	public Stat CON;
	public Stat INT;
	public Stat CHA;
	public Stat[] stats;
	public Status tame;
	public Status peace;
	public Status alert;
	public Status sleep;
	public Status flee;
	public Status protection;
	public Status poisonResistance;
	public Status sickness;
	public Status blindness;
	public Status hallucination;
	public Status confusion;
	public Status paralysis;
	public Status petrification;
	public Status invisibility;
	public Status seeInvisible;
	public Status speed;
	public Status levitation;
	public Inventory inventory;
	public Item targetItem;
	public Creature targetCreature;
	public Vector3 targetLocation;
	public SpecialWalls specialWalls;
	public int specialWallTriggerState;
	public GameObject standingOnObject;
	public bool controlJump;
	public bool speciallyAnimated;
	public Shielding shielding;
	public string mountAnim;
	public string idlePeacefulAnim;
	public void UseTime(float time) { throw new System.NotImplementedException(); }
	public void LoseHP(float amount, string cause, Creature killer = null, Item weapon = null, Vector3 direction = default) { throw new System.NotImplementedException(); }
	public void AddHP(float amount) { throw new System.NotImplementedException(); }
	public void GainLevel() { throw new System.NotImplementedException(); }
	public void GainXP(int xp) { throw new System.NotImplementedException(); }
	public bool RestoreStat(int stat) { throw new System.NotImplementedException(); }
	public bool TryResistMagic(Item source, Creature caster) { throw new System.NotImplementedException(); }
	public void Teleport(int depthChangeMin, int depthChangeMax, bool outsideSection) { throw new System.NotImplementedException(); }
	public void TeleportTo(Room room) { throw new System.NotImplementedException(); }
	public Creature[] OthersInRange(float range, Func<Creature, bool> filter) { throw new System.NotImplementedException(); }
	public Room CurrentRoom() { throw new System.NotImplementedException(); }
	public bool Stuck() { throw new System.NotImplementedException(); }
	public void StickTo(Creature target, int time, string verbStuck, string verbRelease) { throw new System.NotImplementedException(); }
	public SkillLevel SkillLevelOf(Skill skill) { throw new System.NotImplementedException(); }
	public float SkillPower(ItemType itemType) { throw new System.NotImplementedException(); }
	public void BeAttacked(Attack attack, Creature attacker, Item weapon, object extra) { throw new System.NotImplementedException(); }
	public float DistanceTo(Vector3 pos) { throw new System.NotImplementedException(); }
	public float DistanceTo(Vector3 pos, float boxX, float boxY, float boxZ) { throw new System.NotImplementedException(); }
	public IEnumerator Die(string cause, Creature killer, Item weapon, Vector3 force) { throw new System.NotImplementedException(); }
	public void FaceDirection(Vector3 dir) { throw new System.NotImplementedException(); }
	public void ForcePlaySleepAnim() { throw new System.NotImplementedException(); }
	public void ForceStopAnims() { throw new System.NotImplementedException(); }
	public void ForcePlayAnim(string anim) { throw new System.NotImplementedException(); }
	public void SetActive(bool on) { throw new System.NotImplementedException(); }
	public bool OnScreen() { throw new System.NotImplementedException(); }
	public float StealthRate() { throw new System.NotImplementedException(); }
	public Vector3 HotSpot() { throw new System.NotImplementedException(); }
	public void AddToInventory(Item item) { throw new System.NotImplementedException(); }
	public void AddToInventory(Item[] items, bool a, bool b) { throw new System.NotImplementedException(); }
	public void AddInventory(InventorySpec[] spec, bool flag) { throw new System.NotImplementedException(); }
	public Item FirstEquipped(ItemCategory category) { throw new System.NotImplementedException(); }
	public void Unequip(Item item) { throw new System.NotImplementedException(); }
	public void AlertFriends(float range) { throw new System.NotImplementedException(); }
	public void Polymorph() { throw new System.NotImplementedException(); }
	public void Unpolymorph() { throw new System.NotImplementedException(); }
	public MonsterType LycanthropyType() { throw new System.NotImplementedException(); }
	public void SetLycanthropy(MonsterType mt) { throw new System.NotImplementedException(); }
	public void Vomit() { throw new System.NotImplementedException(); }
}

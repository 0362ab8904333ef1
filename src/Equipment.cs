using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Equipment : Item
{
	public string equipVerb;
	public string unequipVerb;
	public virtual bool IsAdjustable() { throw new System.NotImplementedException(); }
	public virtual void ResizeForCreature(MonsterType mt) { throw new System.NotImplementedException(); }
	public virtual bool WillFit(MonsterType mt) { throw new System.NotImplementedException(); }
	public virtual int RelativeCount(MonsterType mt) { throw new System.NotImplementedException(); }
	public virtual float RelativeScale(MonsterType mt) { throw new System.NotImplementedException(); }
	public virtual string FitProblem(MonsterType mt) { throw new System.NotImplementedException(); }
	public virtual void ScaleToSize() { throw new System.NotImplementedException(); }
}

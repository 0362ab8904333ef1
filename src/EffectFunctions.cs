using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectFunctions : MonoBehaviour
{
	public virtual void Awake() { throw new System.NotImplementedException(); }
	public virtual void ActivateEffect(EffectInput input) { throw new System.NotImplementedException(); }
	public virtual void ActivateEffectOnItem(EffectInput input) { throw new System.NotImplementedException(); }
	public virtual bool ShouldCast(EffectInput input) { throw new System.NotImplementedException(); }
	public virtual bool ShouldAttack(EffectInput input) { throw new System.NotImplementedException(); }
	public virtual CastSty CastStyle() { throw new System.NotImplementedException(); }
}

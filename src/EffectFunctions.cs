using System;
using UnityEngine;

/// <summary>
/// The base of the effect scripts. ActivateEffect is an effect's entry point: an item used or an
/// attack that hits runs it. The other hooks let monsters choose whether and how to use it.
/// </summary>
public class EffectFunctions : MonoBehaviour
{
	public virtual void Awake() {}
	public virtual void ActivateEffect(EffectInput input) {}
	public virtual void ActivateEffectOnItem(EffectInput input) {}

	/// <summary>Worth casting at a living creature other than the caster.</summary>
	public virtual bool ShouldCast(EffectInput input)
	{
		return input.target && input.target != input.activator && input.target.IsAlive();
	}

	public virtual bool ShouldAttack(EffectInput input) { return true; }
	public virtual CastSty CastStyle() { return CastSty.Self; }
}

/*
 * An armour item that stands for an achievement. It keeps an id, group, level, title and
 * description, and writes and reads them after the base armour fields. Whenever SetAchievement or
 * Deserialize sets those values, it retextures its Visual child with the icon AchievementProgress
 * returns for that id, group and level.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AchievementShield : Armour {
	private string id;
	private int group;
	private int level;
	private string title;
	private string description;

	/// <summary>
	/// These are defaults for a fresh item. Awake sets no texture; the Visual texture is applied
	/// only once SetAchievement or Deserialize runs.
	/// </summary>
	public override void  Awake (){
	id = "locked";
	group = 0;
	level = 0;
	title = string.Empty;
	description = "a strange item";
	}
	
	public override void SerializeTo ( TextTree t , int n , bool equip  ){
		base.SerializeTo(t, n, equip);
		t.Add("id", id); 
		t.Add("group", group);
		t.Add("level", level);
		t.Add("title", title);
		t.Add("description", description);
	}

	public override void  Deserialize ( TextTree t  ){
		base.Deserialize( t );
		id = t.GetString( "id", string.Empty );
		group = t.GetInt( "group" );
		level = t.GetInt( "level" );
		title = t.GetString( "title", string.Empty );
		description = t.GetString( "description", string.Empty );
		SetupMaterial();
	}

	public override Texture  Icon (){
		return SpecificIcon();
	}

	public override string  CompareLabel (){
		return id;
	}

	public override string  TypeLabel ( Item.Possessive possession , bool plural  ){
		// An empty or null title falls back to the base label; a title such as Valour gives
		// "shield named Valour".
		return string.IsNullOrEmpty( title ) ? base.TypeLabel( possession, plural ) : "shield named " + title;
	}

	public override string  SecondLineDetails (){
		return description;
	}

	public void  SetAchievement ( string id , int group , int level , string ttl , string desc  ){
		this.id = id;
		this.group = group;
		this.level = level;
		this.title = ttl;
		this.description = Util.TextAlt( desc, 1 );
		SetupMaterial();
	}

	private void  SetupMaterial (){
		transform.Find("Visual").GetComponent<Renderer>().material.mainTexture = AchievementProgress.Achievement.Icon( id, group, level );
	}
}

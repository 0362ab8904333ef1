/// <summary>
/// The game's enumerations keep the default numbering from 0 with no gaps, because several are
/// array indices or saved as numbers, so reordering members changes what saved games and tables
/// mean; BUC goes into a save as its number, and Uncursed, being 0, is the default.
/// </summary>
public enum BUC
{
	Uncursed,
	Blessed,
	Cursed,
}

/// <summary>
/// Dungeon's category tables hold one entry per member, found by its number, so a new member takes
/// its entry by its position.
/// </summary>
public enum ItemCategory
{
	Potion,
	Scroll,
	Spellbook,
	Wand,
	Ring,
	Amulet,
	Helm,
	Cloak,
	Boots,
	Gauntlets,
	Suit,
	Shield,
	Weapon,
	Robe,
	Container,
	Tool,
	Food,
	Clothes,
	EyeWear,
	Coin,
	Gem,
}

public enum ItemMaterialType
{
	Unknown,
	Cloth,
	Leather,
	Wood,
	Paper,
	Iron,
	Copper,
	Silver,
	Gold,
	Mithril,
	Glass,
	Mineral,
	Gemstone,
}

public enum ArmourSize
{
	Regular,
	Small,
	Large,
	Tiny,
	Huge,
	Same,
}

public enum StatType
{
	Strength,
	Dexterity,
	Constitution,
	Intelligence,
	Wisdom,
	Charisma,
	Any,
	All,
	None,
}

public enum Skill
{
	None,
	Dagger,
	Bow,
}

public enum SkillLevel
{
	Unskilled,
	Basic,
	Skilled,
	Expert,
	Master,
	GrandMaster,
}

public enum Race
{
	Human,
	Vortex,
}

/// <summary>
/// Dungeon.branches holds one BranchInfo per member, and a save keys each branch's ruledByPlayer by
/// its number.
/// </summary>
public enum Branch
{
	None,
	Main,
	FortLudios,
}

public enum Shielding
{
	None,
	Front,
}

public enum CastSty
{
	Self,
	Target,
}

public enum CustomerStatus
{
	Unmet,
	Neutral,
	Good,
	Bad,
}

public enum ShopBuyType
{
	Anything,
	Nothing,
	SameTypes,
}

public enum ShopMode
{
	Services,
	Buy,
	Sell,
}

public enum UIMode
{
	None,
	Message,
	Dialog,
	List,
	InventoryOne,
	InventoryMultiple,
	Menu,
}

public enum Menu
{
	None,
	Store,
	Main,
	Controls,
	Help,
}

public enum FocusMode
{
	AutoOn,
	AutoOnThenStayOn,
	AlwaysOn,
}


public enum BUC
{
	Uncursed,
	Blessed,
	Cursed,
}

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
	Vortex,
}

public enum Branch
{
	None,
	Main,
	FortLudios,
}

public enum Shielding
{
	Front,
}

public enum CastSty
{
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
}

public enum UIMode
{
	None,
}

public enum Menu
{
	Store,
}

public enum FocusMode
{
	AutoOn,
	AutoOnThenStayOn,
	AlwaysOn,
}

